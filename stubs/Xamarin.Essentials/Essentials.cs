// Stand-in for the phone's Xamarin.Essentials: the device the app runs on, played from the
// environment (DEVICE_NETWORK=wifi, DEVICE_LOCATION=lat,lon). Only the members the app calls,
// with the package's own signatures.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public enum ConnectionProfile { Unknown, Bluetooth, Cellular, Ethernet, WiFi }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public static class AppInfo
    {
        /// <summary>
        /// These are fixed values, while the real AppInfo reads them from the installed package.
        /// </summary>
        public static string PackageName => "com.obralin.chogadia";

        public static string VersionString => "1.0";
    }

    public static class Connectivity
    {
        static bool OnWifi => Environment.GetEnvironmentVariable("DEVICE_NETWORK") == "wifi";

        public static NetworkAccess NetworkAccess => OnWifi ? NetworkAccess.Internet : NetworkAccess.None;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles =>
            OnWifi ? new[] { ConnectionProfile.WiFi } : new ConnectionProfile[0];
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("[browser] " + uri);
            return Task.CompletedTask;
        }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public class Location
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>The device's fix from DEVICE_LOCATION ("lat,lon"); null when it has none.</summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            // The request's accuracy is ignored here, unlike the real library. Two parts that are
            // not numbers throw FormatException instead of giving a fix.
            string[] parts = (Environment.GetEnvironmentVariable("DEVICE_LOCATION") ?? "").Split(',');
            if (parts.Length != 2)
                return Task.FromResult<Location>(null);
            return Task.FromResult(new Location
            {
                Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture)
            });
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }
}
