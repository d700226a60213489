using System;

namespace Calculator202x.Calculator
{
    public enum PlanetEnu
    {
        Sun
    }

    public enum AyanamshName
    {
        Chitrapaksha
    }

    /// <summary>
    /// Rise and set of the Sun's upper limb, with refraction, at a place: latitude north positive,
    /// longitude east positive, timezone as the app's "hh.mm" number (5.3 is +5 h 30 min).
    /// </summary>
    public static class Calculation
    {
        const double Zenith = 90.833;

        public static DateTime GetPlanetRiseTime(DateTime date, double latitude, double longitude, double timezone, PlanetEnu planet)
        {
            return SunEvent(date, latitude, longitude, timezone, true);
        }

        public static DateTime GetPlanetSetTime(DateTime date, double latitude, double longitude, double timezone, PlanetEnu planet)
        {
            return SunEvent(date, latitude, longitude, timezone, false);
        }

        /// <summary>
        /// Turns "hh.mm" read as a number into hours: 5.3 gives 5.5 and -3.3 gives -3.5.
        /// </summary>
        static double TimezoneHours(double timezone)
        {
            double whole = Math.Truncate(timezone);
            double minutes = Math.Round((timezone - whole) * 100);
            return whole + minutes / 60;
        }

        /// <summary>
        /// The local clock time of the event on that date, to the minute. Where the Sun does not
        /// rise or set that day, the hour angle is held at its limit.
        /// </summary>
        static DateTime SunEvent(DateTime date, double latitude, double longitude, double timezone, bool rise)
        {
            double lngHour = longitude / 15;
            double t = date.DayOfYear + ((rise ? 6 : 18) - lngHour) / 24;
            double meanAnomaly = 0.9856 * t - 3.289;
            double trueLongitude = Normalize(meanAnomaly + 1.916 * Sin(meanAnomaly) + 0.020 * Sin(2 * meanAnomaly) + 282.634, 360);
            double rightAscension = Normalize(Degrees(Math.Atan(0.91764 * Math.Tan(Radians(trueLongitude)))), 360);
            rightAscension += Math.Floor(trueLongitude / 90) * 90 - Math.Floor(rightAscension / 90) * 90;
            rightAscension /= 15;
            double sinDeclination = 0.39782 * Sin(trueLongitude);
            double cosDeclination = Math.Cos(Math.Asin(sinDeclination));
            double cosHourAngle = (Math.Cos(Radians(Zenith)) - sinDeclination * Sin(latitude)) / (cosDeclination * Math.Cos(Radians(latitude)));
            double hourAngle = Degrees(Math.Acos(Math.Max(-1, Math.Min(1, cosHourAngle))));
            if (rise)
                hourAngle = 360 - hourAngle;
            double localMeanTime = hourAngle / 15 + rightAscension - 0.06571 * t - 6.622;
            double local = Normalize(localMeanTime - lngHour + TimezoneHours(timezone), 24);
            return date.Date.AddMinutes(Math.Round(local * 60));
        }

        static double Sin(double degrees) => Math.Sin(Radians(degrees));

        static double Radians(double degrees) => degrees * Math.PI / 180;

        static double Degrees(double radians) => radians * 180 / Math.PI;

        static double Normalize(double value, double range) => ((value % range) + range) % range;
    }
}
