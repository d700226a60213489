/*
 * Tests SQLiteService on a new database in each test. It covers city search and lookups, the
 * single saved place that is kept in Global.chogadia, and the seven alarm switches. FreshDatabase
 * points XDG_DATA_HOME at a new temporary folder before it builds the service and creates its
 * database.
 */
using System;
using System.IO;
using System.Linq;
using Chogadia.Models;
using Chogadia.Services;
using Xunit;

namespace Chogadia.Tests
{
    public class DataServiceTests
    {
        static SQLiteService FreshDatabase()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            var service = new SQLiteService();
            service.GetConnectionWithCreateDatabase();
            return service;
        }

        [Fact]
        public void CitySearchMatchesNameOrWordStartsAndNamesTheCountry()
        {
            var service = FreshDatabase();
            // The search matches at the start of the name.
            Assert.Equal(new[] { "Mumbai" }, service.FindDirection("Mum").Select(c => c.name));
            // It also matches at the start of a later word, case-insensitively, and results come
            // in this order.
            Assert.Equal(new[] { "New Delhi", "Delhi Cantonment" }, service.FindDirection("del").Select(c => c.name));
            // Text from the middle of a word matches nothing.
            Assert.Empty(service.FindDirection("umbai"));
            var sydney = service.FindDirection("Sydney").Single();
            // Coordinates, direction letters and the GMT difference are all stored as strings.
            Assert.Equal(("-33.8688", "S", "151.2093", "E", "10.00"), (sydney.latitude, sydney.latDir, sydney.longitude, sydney.longDir, sydney.gmtdiff));
            // CountryID is a string, so it is parsed before the country lookup.
            Assert.Equal("Australia", service.GetCountryName(int.Parse(sydney.CountryID)));
            Assert.Equal("W", service.GetDirectionById(service.FindDirection("New York").Single().id).Single().longDir);
        }

        [Fact]
        public void SavedPlaceIsPutBackUntilDeleted()
        {
            var service = FreshDatabase();
            Assert.False(service.IsUserexist());
            Global.chogadia.city = "Pune";
            Global.chogadia.Latitude = 18.5204;
            Global.chogadia.Logitude = 73.8567;
            Global.chogadia.Timezone = "05.30";
            // SaveDelete stores the current Global.chogadia; calling it again replaces the saved
            // place.
            service.SaveDelete();
            Global.chogadia.city = "London";
            // Only the city changed here, so the stored row ends up with London and Pune's other
            // values.
            service.SaveDelete();
            // Clearing the global means the values asserted below can only come from IsUserexist
            // reading the row back.
            Global.chogadia = new Global.Chogadia();

            // IsUserexist reports the saved row and also fills Global.chogadia from it.
            Assert.True(service.IsUserexist());
            Assert.Equal(("London", 18.5204, 73.8567, "05.30"), (Global.chogadia.city, Global.chogadia.Latitude, Global.chogadia.Logitude, Global.chogadia.Timezone));
            service.Deletedata();
            Assert.False(service.IsUserexist());
        }

        [Fact]
        public void AlarmKeysStartOffAndKeepWhatIsStored()
        {
            var service = FreshDatabase();
            foreach (var key in new[] { "Amrit", "Kaal", "Shubh", "Rog", "Udveg", "Chara", "Laabh" })
                Assert.False(service.checkchogadiaalarm(key).Single().ischecked);
            Assert.Empty(service.GetAllchecked());
            service.setchogadiaalarm("Kaal", true);
            service.setchogadiaalarm("Laabh", true);
            // Setting a key to false turns it off again, so only Kaal stays checked.
            service.setchogadiaalarm("Laabh", false);
            Assert.Equal(new[] { "Kaal" }, service.GetAllchecked().Select(a => a.ID));
            // Creating the database a second time keeps the stored switches and adds no rows, so
            // there are still seven.
            service.GetConnectionWithCreateDatabase();
            Assert.True(service.checkchogadiaalarm("Kaal").Single().ischecked);
            Assert.Equal(7, service.GetConnectionWithCreateDatabase().Table<GetData.checkalarm>().Count());
        }
    }
}
