/*
 * Defines the data shapes the app passes around. These are day entries with display fields and
 * time strings that GetContent.DateTimeConvert rewrites to HH:mm, alarm flags keyed by ID for the
 * ISQLite methods, and a seven-member name enum. There are also records for users, weekdays and
 * countries, plus a list wrapper.
 */
using System;
using RestSharp;
using System.Collections.Generic;

namespace Chogadia.Models
{
    public class ChagodiaModel
    {
        public string StartTime { get; set; }
        public string EndTime { get; set; }
    }

    public class UserExist
    {
        public int id { get; set; }
        public string timezone { get; set; }
        public double longitude { get; set; }
        public double latitude { get; set; }
        public string city { get; set; }
    }
    public class Weekday
    {
        public int ID { get; set; }
        public String Name { get; set; }
        public String Color { get; set; }
    }

    public class GetData
    {
        public GetData() { }

        /// <summary>
        /// StartTime and EndTime are text, not DateTime, and their format changes once
        /// DateTimeConvert has run over the list.
        /// </summary>
        public class ChogadiaData
        {
            public string ChogadiaName { get; set; }
            public string StartTime { get; set; }
            public string EndTime { get; set; }
            public string Effect { get; set; }
            public string Choghadia { get; set; }
            public string Choghadiaicon { get; set; }
            public string ID { get; set; }
            public string ChogadiaColor { get; set; }
            public bool IschogadiaChecked { get; set; }
            public string chogadiachecedcolor { get; set; }
            public string Chogadiatextcolor { get; set; }
        }

        /// <summary>
        /// Values run from 1 to 7 with none at 0, so default(ChogadiaNames) matches no named
        /// member.
        /// </summary>
        public enum ChogadiaNames
        {
            Udveg = 1,
            Chara = 2,
            Laabh = 3,
            Amrit = 4,
            Kaal = 5,
            Shubh = 6,
            Rog = 7
        }

        public class CountryList
        {
            public int id { get; set; }
            public string name { get; set; }
            /// <summary>
            /// gmtDiff is numeric here, while GetDirection keeps gmtdiff as text.
            /// </summary>
            public double gmtDiff { get; set; }
        }

        public class RootObject
        {
            public List<GetData.ChogadiaData> chogadia { get; set; }

            public RootObject()
            {
            }
        }

        /// <summary>
        /// Pairs an entry ID with whether its alarm flag is set.
        /// </summary>
        public class checkalarm
        {
            public string ID { get; set; }
            public bool ischecked { get; set; }
        }

        public class newobject
        {
            public List<checkalarm> alarmcgecked { get; set; }
        }

    }
}
