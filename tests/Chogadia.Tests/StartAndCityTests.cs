/*
 * Checks the first start on a fresh data folder, city search and the daily store check, reading
 * the app's SQLite file in the phone's data folder between runs. A fresh Phone holds no city, so
 * the app opens on the city screen; once a city or position is saved, the next start goes to the
 * main screen.
 */
using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace Chogadia.Tests
{
    public class StartAndCityTests
    {
        [Fact]
        public void StartShowsCityScreenOnFreshDataAndMainScreenOnceACityIsSaved()
        {
            var phone = new Phone();
            var screens = phone.Run();
            Assert.Contains("Search City", screens.Last());
            Assert.Contains("search:", screens.Last());
            using (var db = new SQLiteConnection(Path.Combine(phone.Data, "Chogadia.db3")))
            {
                // A first start creates the database with version 1, likeCount 1 and today's date
                // as showDate, in dd/MM/yyyy.
                Assert.Equal(1, db.ExecuteScalar<int>("SELECT version FROM version"));
                Assert.Equal(1, db.ExecuteScalar<int>("SELECT likeCount FROM applike"));
                Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), db.ExecuteScalar<string>("SELECT showDate FROM appUpdate"));
            }

            phone.AtNoon();
            phone.Run(Phone.SaveLocation);
            screens = phone.Run();
            Assert.Contains("Sunrise", screens.Last());
            using (var db = new SQLiteConnection(Path.Combine(phone.Data, "Chogadia.db3")))
                Assert.Equal(3, db.ExecuteScalar<int>("SELECT likeCount FROM applike"));
        }

        [Fact]
        public void CitySearchShowsCountryAndDetailsAndSubmitOpensMainScreen()
        {
            var phone = new Phone();
            phone.Device["TZ"] = "Asia/Kolkata";
            // Types Del, then only spaces, which must leave the list from [2] on unchanged, then
            // taps the field, picks New Delhi with 2 and submits with 2.
            var screens = phone.Run("1 Del", "1   ", "1", "2", "2");
            Assert.Contains("New Delhi India", screens[1]);
            Assert.Equal(screens[1].Substring(screens[1].IndexOf("[2]")), screens[2].Substring(screens[2].IndexOf("[2]")));
            Assert.Contains("New Delhi India", screens[3]);
            Assert.Contains("28.6139 N", screens[4]);
            Assert.Contains("77.2090 E", screens[4]);
            // The zone appears as hh.mm, here +05:30 for Asia/Kolkata.
            Assert.Contains("5.30", screens[4]);
            Assert.Equal(16, Phone.Periods(screens[5]).Count);

            // Back from the details returns to an empty search with no coordinates.
            screens = new Phone().Run("1 Mum", "2", "back");
            Assert.Contains("19.0760 N", screens[2]);
            Assert.Contains("search:  (", screens[3]);
            Assert.DoesNotContain("19.0760", screens[3]);
        }

        [Fact]
        public void StoreCheckIsSkippedOfflineAndAFailedOneLeavesTheAppRunning()
        {
            var phone = new Phone();
            var screens = phone.Run();
            Assert.Contains("Search City", screens.Last());
            // With no DEVICE_NETWORK the check does not run, so no update prompt appears.
            Assert.DoesNotContain("Update Available", string.Concat(screens));

            // A new day on a wifi without internet: the check runs, its request fails (Run asserts
            // that no error reached the phone) and the app goes on.
            using (var db = new SQLiteConnection(Path.Combine(phone.Data, "Chogadia.db3")))
                db.Execute("UPDATE appUpdate SET showDate = ?", "01/01/2000");
            phone.Device["DEVICE_NETWORK"] = "wifi";
            Assert.Contains("Search City", phone.Run("1 Del").Last());
            // The failed check still records today as showDate.
            using (var db = new SQLiteConnection(Path.Combine(phone.Data, "Chogadia.db3")))
                Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), db.ExecuteScalar<string>("SELECT showDate FROM appUpdate"));
        }
    }
}
