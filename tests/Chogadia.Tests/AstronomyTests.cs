using System;
using System.Linq;
using AstrobixDat;
using Calculator202x.Calculator;
using Xunit;

namespace Chogadia.Tests
{
    public class AstronomyTests
    {
        static void AssertNear(string expected, DateTime actual)
        {
            var want = actual.Date + TimeSpan.Parse(expected);
            Assert.True(Math.Abs((actual - want).TotalMinutes) <= 2, $"expected {expected}, got {actual:HH:mm}");
        }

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
    }
}
