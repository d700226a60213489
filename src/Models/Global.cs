/*
 * Holds the app-wide state: the SQLite connection every model class uses, and one mutable Chogadia
 * object that the location, date and API code write into. It also owns the schema upgrade path and
 * a store version check. SQLiteConnection has to be assigned before UpgradeDB or any model call,
 * since none of them opens a connection itself. UpgradeDB reads the stored version, and when it is
 * 0 runs DBUpgrader.Upg0To1 to record version 1 and to create and seed the applike and appUpdate
 * tables.
 */
using System;
using System.Linq;
using SQLite;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using Chogadia.Models;

using Rg.Plugins.Popup.Services;
using Chogadia.Views.PopupPages;

namespace Chogadia.Models
{
    public static class Global
    {
        /// <summary>
        /// The schema level that Upg0To1 records in the version table.
        /// </summary>
        public const int DATABASE_VERSION = 1;

        public static SQLiteConnection SQLiteConnection { get; internal set; }

        /// <summary>
        /// Returns 0 when the version table has no row or any SQLiteException is caught; other
        /// exceptions propagate. On a fresh database the checked exception also creates the table,
        /// so the result is 0 and UpgradeDB then runs Upg0To1.
        /// </summary>
        public static double GetDatabaseVersion()
        {
            double localAppVersion = 0;
            try
            {
                VersionInfoModel.VersionInfo versionInfo = VersionInfoModel.GetVersionInfo();
                if (versionInfo != null)
                {
                    localAppVersion = versionInfo.Version;
                }
            }
            catch (SQLiteException e)
            {
                if (e.HResult == -2146233088)
                {
                    // table doesn't exist yet
                    string sqlCmd = $"CREATE TABLE version (version INTEGER)";
                    SQLiteConnection.Execute(sqlCmd);
                }
            }
            return localAppVersion;
        }

        public static void UpgradeDB()
        {
            // Any stored version other than 0 skips the upgrade.
            if (GetDatabaseVersion() == 0) Global.DBUpgrader.Upg0To1();
        }

        /// <summary>
        /// Because this is async void, the try covers the request too, so a failed SendAsync (no
        /// working internet) is swallowed like a failed parse and never reaches the
        /// synchronization context.
        /// </summary>
        public static async void GetAndroidStoreAppVersion()
        {
            string appVersion = Xamarin.Essentials.AppInfo.VersionString;

            var current = Xamarin.Essentials.Connectivity.NetworkAccess;
            var profiles = Xamarin.Essentials.Connectivity.ConnectionProfiles;

            // Proceeds when the device reports internet access or merely has a Wi-Fi profile;
            // otherwise nothing is requested.
            if (current == Xamarin.Essentials.NetworkAccess.Internet || profiles.Contains(Xamarin.Essentials.ConnectionProfile.WiFi))
            {
                var packagename = Xamarin.Essentials.AppInfo.PackageName;

                // Builds the store details page address from the app's package name.
                var url = new Uri("https://play.google.com/store/apps/details?id=" + packagename + "&hl=en");

                using (var client = new HttpClient())
                {
                    using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        request.Headers.TryAddWithoutValidation("Accept", "text/html");
                        request.Headers.TryAddWithoutValidation("User-Agent", "Mozilla/5.0 (Windows NT 6.2; WOW64; rv:19.0) Gecko/20100101 Firefox/19.0");
                        request.Headers.TryAddWithoutValidation("Accept-Charset", "ISO-8859-1");

                        try
                        {
                            using (var response = await client.SendAsync(request).ConfigureAwait(false))
                            {
                                response.EnsureSuccessStatusCode();
                                var html = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                // Captures the first text made of one to three digits, a dot, up
                                // to three digits and an optional third part, lying directly after
                                // "htlgb"> and directly before </span>, for example 2.1.4 or 2.1.
                                System.Text.RegularExpressions.Regex _textRegex = new System.Text.RegularExpressions.Regex(@"(?<=""htlgb"">)(\d{1,3}\.\d{1,3}\.{0,1}\d{0,3})(?=<\/span>)", System.Text.RegularExpressions.RegexOptions.Compiled);

                                var _textMatches = _textRegex.Matches(html);
                                var newestVersion = (_textMatches.Count > 0) ? (_textMatches[0].Value) : "Unknown";

                                // For example, store version 2.10 against installed 2.9 shows the
                                // popup because 10 is greater than 9; an installed version that
                                // Version.Parse cannot read throws and lands in the empty catch.
                                if (newestVersion != "Unknown")
                                {
                                    // Compares the numbers, so only a newer store version shows the
                                    // popup.
                                    if (Version.Parse(newestVersion) > Version.Parse(appVersion))
                                    {
                                        await PopupNavigation.Instance.PushAsync(new UpdateAppPopUp());
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // do nothing.
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Created once with Global; every reader and writer shares this one object.
        /// </summary>
        public static Chogadia chogadia = new Chogadia();

        /// <summary>
        /// Day, Month and Year copy DateTimenow's parts, Timezone holds text such as 05.30 or
        /// -03.00, and Sunriretime holds the string that checksunrisetime stored.
        /// </summary>
        public class Chogadia
        {
            public int Day { get; set; }
            public int Month { get; set; }
            public int Year { get; set; }
            public string Timezone { get; set; }
            public double Latitude { get; set; }
            public double Logitude { get; set; }
            public DateTime DateTimenow { get; set; }
            public int TotalSecond { get; set; }
            public string CurrentChogadia { get; set; }
            public string chogadiacurrenttime { get; set; }
            public string color { get; set; }
            public string TodaysColor { get; set; }
            public string Sunriretime { get; set; }
            public string RunningColor { get; set; }
            public string city { get; set; }
            public bool IsChogadiachecked { get; set; }
            public string Ischeckedcolor { get; set; }
            /// <summary>
            /// SetUseralarm returns this list as it stands, which is null until something assigns
            /// it.
            /// </summary>
            public List<GetData.ChogadiaData> Enteries { get; set; }
            public List<GetData.ChogadiaData> DisplayList { get; set; }
        }

        public static class DBUpgrader
        {
            /// <summary>
            /// Every step has its own empty catch, so an existing table or a failed insert is
            /// skipped and the next step still runs. The version row is written first, before the
            /// other tables exist.
            /// </summary>
            public static void Upg0To1()
            {
                try
                {
                    VersionInfoModel.InsertVersionInfo(new VersionInfoModel.VersionInfo()
                    {
                        Version = 1
                    });
                }
                catch { }

                // Version 1 - table of applike
                try
                {
                    string sqlCmd = $"CREATE TABLE applike (likeCount INTEGER, isNeverShow Boolean)";
                    Global.SQLiteConnection.Execute(sqlCmd);
                }
                catch { }

                try
                {
                    ApplikeModel.Insert(new ApplikeModel.Applike()
                    {
                        LikeCount = 0,
                        IsNeverShow = false
                    });
                }
                catch { }

                // Version 1 - table of appUpdate
                try
                {
                    string sqlCmd = $"CREATE TABLE appUpdate (showDate TEXT)";
                    Global.SQLiteConnection.Execute(sqlCmd);
                }
                catch { }

                try
                {
                    AppUpdateModel.Insert(new AppUpdateModel.AppUpdate()
                    {
                        ShowDate = DateTime.Now.ToString("dd/MM/yyyy")
                    });
                }
                catch { }
            }
        }
    }
}
