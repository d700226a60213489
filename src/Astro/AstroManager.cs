using System;
using System.Collections.Generic;
using Calculator202x.Calculator;
using Chogadia.Models;
using static Chogadia.Models.GetData;

namespace AstrobixDat
{
    public static class AstroManager
    {
        // First kind of the day's and of the night's first period, by DayOfWeek (Sunday first).
        static readonly ChogadiaNames[] FirstOfDay = { ChogadiaNames.Udveg, ChogadiaNames.Amrit, ChogadiaNames.Rog, ChogadiaNames.Laabh, ChogadiaNames.Shubh, ChogadiaNames.Chara, ChogadiaNames.Kaal };
        static readonly ChogadiaNames[] FirstOfNight = { ChogadiaNames.Shubh, ChogadiaNames.Chara, ChogadiaNames.Kaal, ChogadiaNames.Udveg, ChogadiaNames.Amrit, ChogadiaNames.Rog, ChogadiaNames.Laabh };

        /// <summary>
        /// The 16 periods of the date in time order: sunrise to sunset in 8 equal parts, then
        /// sunset to the next sunrise in 8. Times are 24-hour "HH:mm" clock times.
        /// </summary>
        public static List<ChogadiaData> GetChogadiaForDay(DateTime date, double timezone, string longitude, string latitude, string city, AyanamshName ayanamsha)
        {
            double lat = double.Parse(latitude), lng = double.Parse(longitude);
            DateTime sunrise = Calculation.GetPlanetRiseTime(date, lat, lng, timezone, PlanetEnu.Sun);
            DateTime sunset = Calculation.GetPlanetSetTime(date, lat, lng, timezone, PlanetEnu.Sun);
            DateTime nextSunrise = Calculation.GetPlanetRiseTime(date.AddDays(1), lat, lng, timezone, PlanetEnu.Sun);

            var periods = new List<ChogadiaData>();
            int day = (int)date.DayOfWeek;
            // By day each period is the next kind in the cycle; by night it steps two kinds back.
            AddPeriods(periods, sunrise, sunset, FirstOfDay[day], 1);
            AddPeriods(periods, sunset, nextSunrise, FirstOfNight[day], -2);
            return periods;
        }

        static void AddPeriods(List<ChogadiaData> periods, DateTime from, DateTime to, ChogadiaNames first, int step)
        {
            TimeSpan length = TimeSpan.FromTicks((to - from).Ticks / 8);
            for (int i = 0; i < 8; i++)
            {
                int kind = (((int)first - 1 + step * i) % 7 + 7) % 7 + 1;
                periods.Add(new ChogadiaData
                {
                    ChogadiaName = ((ChogadiaNames)kind).ToString(),
                    StartTime = (from + TimeSpan.FromTicks(length.Ticks * i)).ToString("HH:mm"),
                    EndTime = (from + TimeSpan.FromTicks(length.Ticks * (i + 1))).ToString("HH:mm")
                });
            }
        }
    }
}
