using System;
using Chogadia.Models;
using Chogadia.Classes;
using RestSharp;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Collections.Generic;
using Chogadia.Interfaces;
using Rg.Plugins.Popup.Services;
using Chogadia.Views.PopupPages;

namespace Chogadia.Classes
{
    public class SetAlarm
    {
        public static List<GetData.ChogadiaData> SetUseralarm()
        {
            // The time zone is set first and then the date, and the list returned is whatever
            // Enteries already holds.
            GetTimeZone();
            GetTodayDate();
            return Global.chogadia.Enteries;
        }

        public static void GetTodayDate()
        {
            DateTime sdate = DateTime.Now;

            Global.chogadia.DateTimenow = sdate;

            // The round trip through a string makes no difference to the value.
            int day = Convert.ToInt32(sdate.Day.ToString());

            Global.chogadia.Day = day;

            int monthnew = Convert.ToInt32(sdate.Month.ToString());

            Global.chogadia.Month = monthnew;

            int year = Convert.ToInt32(sdate.Year.ToString());

            Global.chogadia.Year = year;

        }

        public static void GetTimeZone()
        {
            // The offset formats as "hh:mm:ss", or "-hh:mm:ss" when negative; for example 05:30:00
            // becomes "05.30" and -03:00:00 becomes "-03.00".
            string parsedTimeDiff = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).ToString().ToString();
            string sign = parsedTimeDiff.StartsWith("-") ? "-" : "";
            parsedTimeDiff = parsedTimeDiff.TrimStart('-');
            // Depends on two-digit hours, which TimeSpan formatting always gives for offsets under
            // a day.
            String firsttwotimeholder = parsedTimeDiff.Substring(0, 2);
            String lasttwotimeholder = parsedTimeDiff.Substring(3, 2);
            string Timezone = sign + firsttwotimeholder + "." + lasttwotimeholder;

            Global.chogadia.Timezone = Timezone;
        }
    }
}
