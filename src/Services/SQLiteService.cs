/*
 * Keeps the app's data in a local SQLite file: cities and countries seeded from an embedded CSV,
 * the seven alarm switches, and one saved place. GetConnectionWithCreateDatabase opens the file
 * into a static connection that every instance shares, so it must run before any other method.
 * SetAlarmService reads the switches through GetAllchecked. SaveDelete and IsUserexist move the
 * saved place between the UserExist table and Global.chogadia.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Chogadia.Interfaces;
using Chogadia.Models;
using Chogadia.Services;
using SQLite;
using Xamarin.Forms;
using static Chogadia.Models.GetData;

[assembly: Dependency(typeof(SQLiteService))]
namespace Chogadia.Services
{
    public class SQLiteService : ISQLite
    {
        /// <summary>
        /// These must be spelled like the period names AstroManager makes, because SetAlarmService
        /// matches the switched-on IDs against those names.
        /// </summary>
        static readonly string[] AlarmKeys = { "Amrit", "Kaal", "Shubh", "Rog", "Udveg", "Chara", "Laabh" };

        /// <summary>
        /// Only GetConnectionWithCreateDatabase sets this, and each call to it opens a new
        /// connection and stores it here.
        /// </summary>
        static SQLiteConnection connection;

        /// <summary>
        /// Opens the app's database file, creating it with its tables, the city and country data
        /// and the alarm keys (all off) when they are missing.
        /// </summary>
        public SQLiteConnection GetConnectionWithCreateDatabase()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            Directory.CreateDirectory(folder);
            connection = new SQLiteConnection(Path.Combine(folder, "Chogadia.db3"));
            connection.CreateTable<GetDirection>();
            connection.CreateTable<CountryList>();
            connection.CreateTable<UserExist>();
            connection.CreateTable<checkalarm>();
            // Cities and countries are seeded together but checked by the city table alone.
            if (connection.Table<GetDirection>().Count() == 0)
                SeedCities();
            // The switches are seeded only into an empty table, so the user's choices last across
            // starts.
            if (connection.Table<checkalarm>().Count() == 0)
                connection.InsertAll(AlarmKeys.Select(key => new checkalarm { ID = key, ischecked = false }));
            return connection;
        }

        /// <summary>
        /// Each line of Resources/Cities.csv is "name,latitude,longitude,gmtdiff,country"; a
        /// country is stored the first time it is named.
        /// </summary>
        static void SeedCities()
        {
            // Both lists are filled before anything is written. A line that fails to parse throws
            // before InsertAll, so both tables stay empty and the next start seeds again.
            var countries = new List<CountryList>();
            var cities = new List<GetDirection>();
            using (var reader = new StreamReader(typeof(SQLiteService).Assembly.GetManifestResourceStream("Chogadia.Resources.Cities.csv")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] fields = line.Split(',');
                    // A blank line or a name holding a comma gives a field count other than five,
                    // so the line is skipped.
                    if (fields.Length != 5)
                        continue;
                    // Country ids count up from 1 in order of first appearance, and gmtDiff comes
                    // from that first city alone. Example: countries A, A, B give A id 1 and B id
                    // 2.
                    var country = countries.FirstOrDefault(c => c.name == fields[4]);
                    if (country == null)
                    {
                        country = new CountryList { id = countries.Count + 1, name = fields[4], gmtDiff = double.Parse(fields[3], CultureInfo.InvariantCulture) };
                        countries.Add(country);
                    }
                    // Coordinates stay as the CSV strings. The direction letters come only from a
                    // leading minus, so -33.9 gives S and 151.2 gives E.
                    cities.Add(new GetDirection
                    {
                        id = cities.Count + 1,
                        name = fields[0],
                        latitude = fields[1],
                        longitude = fields[2],
                        latDir = fields[1].StartsWith("-") ? "S" : "N",
                        longDir = fields[2].StartsWith("-") ? "W" : "E",
                        gmtdiff = fields[3],
                        CountryID = country.id.ToString()
                    });
                }
            }
            connection.InsertAll(countries);
            connection.InsertAll(cities);
        }

        public List<checkalarm> checkchogadiaalarm(string chogadia)
        {
            return connection.Table<checkalarm>().Where(a => a.ID == chogadia).ToList();
        }

        public void setchogadiaalarm(string value, bool ischecked)
        {
            // A kind with no row updates nothing and raises no error.
            connection.Execute("UPDATE checkalarm SET ischecked = ? WHERE ID = ?", ischecked, value);
        }

        /// <summary>
        /// Cities whose name, or a word of it, starts with the text, in any case ("del" finds New Delhi).
        /// </summary>
        public List<GetDirection> FindDirection(string str)
        {
            // SQLite's LIKE ignores case only for ASCII letters. A % or _ in the text acts as a
            // wildcard, and empty text matches every city.
            return connection.Query<GetDirection>("SELECT * FROM GetDirection WHERE name LIKE ? OR name LIKE ?", str + "%", "% " + str + "%");
        }

        public List<GetDirection> GetDirectionById(int Id)
        {
            return connection.Table<GetDirection>().Where(c => c.id == Id).ToList();
        }

        public string GetCountryName(int id)
        {
            return connection.Table<CountryList>().Where(c => c.id == id).FirstOrDefault()?.name;
        }

        /// <summary>
        /// Replaces the saved place with the one in Global.chogadia.
        /// </summary>
        public int SaveDelete()
        {
            // Deleting first leaves just the new row, but if the insert throws, the old place is
            // already gone.
            Deletedata();
            return connection.Insert(new UserExist
            {
                city = Global.chogadia.city,
                latitude = Global.chogadia.Latitude,
                longitude = Global.chogadia.Logitude,
                timezone = Global.chogadia.Timezone
            });
        }

        /// <summary>
        /// When a place is saved, puts it back into Global.chogadia.
        /// </summary>
        public bool IsUserexist()
        {
            // With no saved row, Global.chogadia is left untouched.
            var user = connection.Table<UserExist>().FirstOrDefault();
            if (user == null)
                return false;
            Global.chogadia.city = user.city;
            Global.chogadia.Latitude = user.latitude;
            Global.chogadia.Logitude = user.longitude;
            Global.chogadia.Timezone = user.timezone;
            return true;
        }

        public int Deletedata()
        {
            return connection.DeleteAll<UserExist>();
        }

        public List<checkalarm> GetAllchecked()
        {
            return connection.Table<checkalarm>().Where(a => a.ischecked).ToList();
        }

        public void CloseAppWithToast()
        {
            // No message is shown here; it only asks Xamarin.Forms to close the app.
            Application.Current.Quit();
        }
    }
}
