// Stand-in for the device plug-ins Plugin.Connectivity, Plugin.Permissions and Plugin.Share:
// the device is played from the environment (DEVICE_NETWORK=wifi, DEVICE_LOCATION_PERMISSION=denied),
// and the share sheet prints one line.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using Plugin.Share.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public class Connectivity
    {
        public bool IsConnected => Environment.GetEnvironmentVariable("DEVICE_NETWORK") == "wifi";
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Abstractions.Connectivity Current { get; } = new Abstractions.Connectivity();
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Location }

    public enum PermissionStatus { Denied, Granted }

    public class Permissions
    {
        /// <summary>
        /// The real plug-in may show the system prompt and answers each permission separately; here
        /// no prompt is shown and every requested permission gets the same status, which is Granted
        /// unless the variable is exactly "denied".
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var status = Environment.GetEnvironmentVariable("DEVICE_LOCATION_PERMISSION") == "denied"
                ? PermissionStatus.Denied : PermissionStatus.Granted;
            var result = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
                result[permission] = status;
            return Task.FromResult(result);
        }
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static Abstractions.Permissions Current { get; } = new Abstractions.Permissions();
    }
}

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public class ShareImplementation
    {
        public Task<bool> Share(ShareMessage message)
        {
            Console.WriteLine("[share] " + message.Title + ": " + message.Text + " " + message.Url);
            return Task.FromResult(true);
        }
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static Abstractions.ShareImplementation Current { get; } = new Abstractions.ShareImplementation();
    }
}
