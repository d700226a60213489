/*
 * Normalizes the time strings of a day's chogadia entries and fetches the day's sunrise time from
 * a remote API. DateTimeConvert edits each entry in place, maps hour prefixes 24, 25 and 26 to 00,
 * 01 and 02, and reformats both times as hours and minutes. checksunrisetime takes its date from
 * the shared Global.chogadia.DateTimenow, so SetAlarm.GetTodayDate or another writer of that field
 * should run first. On success it stores the answer in Global.chogadia.Sunriretime rather than
 * returning it, and the returned ApiProperty only reports success or the error text.
 */
using System;
using Chogadia.Models;
using RestSharp;
using Newtonsoft.Json;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using static Chogadia.Models.GetData;
using System.Threading.Tasks;

namespace Chogadia.Api
{
    public class GetContent
    {
        public static string color;
        public static bool ischecked = false;

        public GetContent()
        {
        }

        /// <summary>
        /// Returns the same list object it was given. Each StartTime and EndTime must be non-null
        /// and still be at least two characters long after the AM or PM suffix is removed, since
        /// the hour check reads Substring(0, 2).
        /// </summary>
        public static List<GetData.ChogadiaData> DateTimeConvert(List<GetData.ChogadiaData> chogadiaList)
        {
            foreach (GetData.ChogadiaData chogadia in chogadiaList)
            {
                chogadia.StartTime = chogadia.StartTime.Replace(" AM", "");
                chogadia.StartTime = chogadia.StartTime.Replace(" PM", "");
                chogadia.EndTime = chogadia.EndTime.Replace(" AM", "");
                chogadia.EndTime = chogadia.EndTime.Replace(" PM", "");

                // Each check tests both times, but the anchored Regex only rewrites a time that
                // really starts with that hour: start 23:10 and end 25:30 become 23:10 and 01:30.
                if (chogadia.StartTime.Substring(0, 2) == "24" || chogadia.EndTime.Substring(0, 2) == "24")
                {
                    chogadia.StartTime = Regex.Replace(chogadia.StartTime, "^24", "00");
                    chogadia.EndTime = Regex.Replace(chogadia.EndTime, "^24", "00");
                }
                if (chogadia.StartTime.Substring(0, 2) == "25" || chogadia.EndTime.Substring(0, 2) == "25")
                {
                    chogadia.StartTime = Regex.Replace(chogadia.StartTime, "^25", "01");
                    chogadia.EndTime = Regex.Replace(chogadia.EndTime, "^25", "01");
                }
                if (chogadia.StartTime.Substring(0, 2) == "26" || chogadia.EndTime.Substring(0, 2) == "26")
                {
                    chogadia.StartTime = Regex.Replace(chogadia.StartTime, "^26", "02");
                    chogadia.EndTime = Regex.Replace(chogadia.EndTime, "^26", "02");
                }

                chogadia.StartTime = Convert.ToDateTime(chogadia.StartTime).ToString("HH:mm");
                chogadia.EndTime = Convert.ToDateTime(chogadia.EndTime).ToString("HH:mm ");
            }

            return chogadiaList;
        }

        public static async Task<ApiProperty> checksunrisetime()
        {

            var Client = new RestClient("https://obralin.example/api/GetSunriseTime");
            // Formats the shared date as year-month-day; if nothing has set DateTimenow, the
            // default DateTime gives 0001-01-01.
            string sdate = Global.chogadia.DateTimenow.ToString("yyyy-MM-dd");
            var request = new RestRequest();

            request.Method = global::RestSharp.Method.GET;
            // These ServicePointManager settings apply to the whole process, not only to this
            // request.
            System.Net.ServicePointManager.MaxServicePointIdleTime = 1000;
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            request.AddParameter("partnercode", "YOUR_PARTNER_CODE");
            request.AddParameter("partnerpass", "YOUR_PARTNER_PASSWORD");
            request.AddParameter("dtst", sdate);

            var response = await Client.ExecuteTaskAsync(request);

            // Transport errors and HTTP error statuses both return a failed result, so only a
            // successful answer reaches the JSON parsing below.
            if (!string.IsNullOrEmpty(response.ErrorMessage) || !response.IsSuccessful)
            {
                return new ApiProperty
                {
                    Posted = false,
                    Error = response.ErrorMessage ?? response.StatusDescription

                };
            }
            else
            {
                JObject json = (JObject)JsonConvert.DeserializeObject(response.Content);
                // A missing sunrise key yields null here, which is still stored and reported as
                // success.
                String sunrise = (string)json["sunrise"];

                var responsedata = new ApiProperty
                {
                    Posted = true,
                    Error = null
                };

                Global.chogadia.Sunriretime = sunrise;
                return responsedata;
            }
        }

        /// <summary>
        /// Posted is true only after a successful response, and Error then stays null; on failure,
        /// Error holds the transport message or the HTTP status text.
        /// </summary>
        public class ApiProperty
        {
            public bool Posted { get; set; }
            public string Error { get; set; }
        }
    }
}
