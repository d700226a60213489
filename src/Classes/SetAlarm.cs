/*
 * Refreshes the shared date and UTC-offset fields in Global.chogadia, then hands back the list
 * already stored in Global.chogadia.Enteries without changing it.
 */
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
            GetTimeZone();
            GetTodayDate();
            return Global.chogadia.Enteries;
        }

        public static void GetTodayDate()
        {
            // Local time, which checksunrisetime later formats as its request date.
            DateTime sdate = DateTime.Now;

            Global.chogadia.DateTimenow = sdate;

            Global.chogadia.Day = sdate.Day;

            Global.chogadia.Month = sdate.Month;

            Global.chogadia.Year = sdate.Year;

        }

        public static void GetTimeZone()
        {
            // TimeSpan text is hh:mm:ss, with a leading minus for negative offsets, so UTC+05:30
            // gives 05.30 and UTC-03:00 gives -03.00.
            string parsedTimeDiff = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).ToString();
            string sign = parsedTimeDiff.StartsWith("-") ? "-" : "";
            parsedTimeDiff = parsedTimeDiff.TrimStart('-');
            String hours = parsedTimeDiff.Substring(0, 2);
            String minutes = parsedTimeDiff.Substring(3, 2);

            Global.chogadia.Timezone = sign + hours + "." + minutes;
        }
    }
}
