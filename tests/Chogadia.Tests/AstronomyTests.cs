/*
 * Checks the astronomy code against fixed reference numbers. It checks sunrise and sunset for six
 * places and dates to within two minutes, the order of the seven period kinds across a week, how
 * the timezone argument is read, and that a day's sixteen periods join end to start through the
 * night. Calculation gives the rise and set times. AstroManager.GetChogadiaForDay builds the
 * periods, with the eight day periods at indices 0 to 7 and the eight night ones at 8 to 15.
 */
using System;
using System.Linq;
using AstrobixDat;
using Calculator202x.Calculator;
using Xunit;

namespace Chogadia.Tests
{
    public class AstronomyTests
    {
        /// <summary>
        /// The expected "HH:mm" is put on the result's own date, and the result passes if it lies
        /// within two minutes on either side of it.
        /// </summary>
        static void AssertNear(string expected, DateTime actual)
        {
            var want = actual.Date + TimeSpan.Parse(expected);
            Assert.True(Math.Abs((actual - want).TotalMinutes) <= 2, $"expected {expected}, got {actual:HH:mm}");
        }

        /// <summary>
        /// The timezone is written as hours dot minutes, so 5.3 means UTC+5:30 (see
        /// TimezoneIsHoursDotMinutes), and Sydney's 11.0 is its December summer offset.
        /// </summary>
        [Theory]
        [InlineData("2026-12-13", 28.6139, 77.2090, 5.3, "07:06", "17:26")]
        [InlineData("2026-06-21", 28.6139, 77.2090, 5.3, "05:25", "19:23")]
        [InlineData("2026-12-13", 19.0760, 72.8777, 5.3, "07:03", "18:03")]
        [InlineData("2026-06-21", 51.5074, -0.1278, 1.0, "04:44", "21:22")]
        [InlineData("2026-01-15", 40.7128, -74.0060, -5.0, "07:19", "16:53")]
        [InlineData("2026-12-13", -33.8688, 151.2093, 11.0, "05:39", "20:01")]
        public void SunriseAndSunsetMatchReferenceValues(string date, double latitude, double longitude, double timezone, string rise, string set)
        {
            var day = DateTime.Parse(date);
            AssertNear(rise, Calculation.GetPlanetRiseTime(day, latitude, longitude, timezone, PlanetEnu.Sun));
            AssertNear(set, Calculation.GetPlanetSetTime(day, latitude, longitude, timezone, PlanetEnu.Sun));
        }
    

        // 2026-12-13 is a Sunday; the days after it run to Saturday.
        [Theory]
        [InlineData(0, "Udveg", "Shubh")]
        [InlineData(1, "Amrit", "Chara")]
        [InlineData(2, "Rog", "Kaal")]
        [InlineData(3, "Laabh", "Udveg")]
        [InlineData(4, "Shubh", "Amrit")]
        [InlineData(5, "Chara", "Rog")]
        [InlineData(6, "Kaal", "Laabh")]
        public void PeriodsFollowTheWeekdaysOrderOfKinds(int days, string firstOfDay, string firstOfNight)
        {
            string[] cycle = { "Udveg", "Chara", "Laabh", "Amrit", "Kaal", "Shubh", "Rog" };
            var periods = AstroManager.GetChogadiaForDay(new DateTime(2026, 12, 13).AddDays(days), 5.3, "77.2090", "28.6139", "New Delhi", AyanamshName.Chitrapaksha);
            // There are eight day periods followed by eight night periods.
            Assert.Equal(16, periods.Count);
            Assert.Equal(firstOfDay, periods[0].ChogadiaName);
            Assert.Equal(firstOfNight, periods[8].ChogadiaName);
            for (int i = 1; i < 8; i++)
            {
                // Within the day, each period is the next kind in the cycle; for example, Udveg at
                // index 0 is followed by Chara at index 1.
                Assert.Equal(cycle[(Array.IndexOf(cycle, periods[i - 1].ChogadiaName) + 1) % 7], periods[i].ChogadiaName);
                // Within the night, each period is five steps on in the cycle; for example, Shubh
                // at index 5 gives (5 + 5) % 7 = 3, which is Amrit.
                Assert.Equal(cycle[(Array.IndexOf(cycle, periods[i + 7].ChogadiaName) + 5) % 7], periods[i + 8].ChogadiaName);
            }
        }

        [Fact]
        public void TimezoneIsHoursDotMinutes()
        {
            var day = new DateTime(2026, 12, 13);
            var whole = Calculation.GetPlanetRiseTime(day, 28.6139, 77.2090, 5.0, PlanetEnu.Sun);
            // Raising the timezone from 5.0 to 5.3 must move sunrise by exactly 30 minutes,
            // because 5.3 means 5 h 30 min and not 5.3 hours, which would be 18 minutes.
            Assert.Equal(30, (Calculation.GetPlanetRiseTime(day, 28.6139, 77.2090, 5.3, PlanetEnu.Sun) - whole).TotalMinutes);
            var west = Calculation.GetPlanetRiseTime(day, -15.7939, -47.8828, -3.0, PlanetEnu.Sun);
            // Negative offsets work the same way: -3.3 is 3 h 30 min west of UTC, which puts the
            // clock 30 minutes earlier than -3.0 does.
            Assert.Equal(-30, (Calculation.GetPlanetRiseTime(day, -15.7939, -47.8828, -3.3, PlanetEnu.Sun) - west).TotalMinutes);
        }

        [Fact]
        public void NightPeriodsRunPastMidnightIntoTheNextSunrise()
        {
            var periods = AstroManager.GetChogadiaForDay(new DateTime(2026, 12, 13), 5.3, "77.2090", "28.6139", "New Delhi", AyanamshName.Chitrapaksha);
            // Start and end times are "HH:mm" strings, so the chain is compared as text, one
            // period's end against the next period's start.
            for (int i = 1; i < 16; i++)
                Assert.Equal(periods[i - 1].EndTime, periods[i].StartTime);
            var sunset = Calculation.GetPlanetSetTime(new DateTime(2026, 12, 13), 28.6139, 77.2090, 5.3, PlanetEnu.Sun);
            Assert.Equal(sunset.ToString("HH:mm"), periods[8].StartTime);
            // Sunset is at 17:26 and the next sunrise is about 07:07. That night of about 821
            // minutes splits into eight parts of about 102.6 minutes, which puts the fifth night
            // period's start at about 00:16.
            Assert.StartsWith("00:", periods[12].StartTime);
            var nextSunrise = Calculation.GetPlanetRiseTime(new DateTime(2026, 12, 14), 28.6139, 77.2090, 5.3, PlanetEnu.Sun);
            Assert.Equal(nextSunrise.ToString("HH:mm"), periods[15].EndTime);
        }
    }
}
