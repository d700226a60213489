using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Linq;
using AstrobixDat;
using Calculator202x.Calculator;
using static Chogadia.Models.GetData;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Chogadia.Tests
{
    /// <summary>
    /// Runs the app on the phone (stubs/Host) as a user would: typed commands, the device settings
    /// in the environment and its own data folder, fresh for each Phone.
    /// </summary>
    class Phone
    {
        public readonly string Data = Directory.CreateTempSubdirectory().FullName;
        public readonly Dictionary<string, string> Device = new Dictionary<string, string>();

        /// <summary>
        /// Starts the app and types the commands; returns what the start showed, then for each
        /// command what it brought (alerts, browser, share, closing) and the screen after it.
        /// </summary>
        public List<string> Run(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            foreach (var name in new[] { "DEVICE_NETWORK", "DEVICE_LOCATION", "DEVICE_LOCATION_PERMISSION" })
                start.Environment.Remove(name);
            start.Environment["XDG_DATA_HOME"] = Data;
            foreach (var setting in Device)
                start.Environment[setting.Key] = setting.Value;
            using var process = Process.Start(start);
            foreach (var command in commands)
                process.StandardInput.WriteLine(command);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(60000));
            Assert.DoesNotContain("[error]", output);
            return output.Split("\n> ").ToList();
        }

        /// <summary>
        /// Puts the phone in a time zone where it is now about noon, at a place that lies in it,
        /// so that the day's running period is well inside the day.
        /// </summary>
        public void AtNoon() => At(12);

        /// <summary>Puts the phone in a time zone where it is now the hour, at a place that lies in it.</summary>
        public void At(int hour)
        {
            int offset = hour - DateTime.UtcNow.Hour;
            if (offset > 14) offset -= 24;
            Device["TZ"] = "Etc/GMT" + (offset <= 0 ? "+" : "-") + Math.Abs(offset);
            Device["DEVICE_LOCATION"] = "20," + (offset * 15);
        }

        /// <summary>
        /// Moves the phone's position east or west of its zone's middle, to the first place where
        /// one of today's periods matches.
        /// </summary>
        public void MoveTo(Func<ChogadiaData, bool> period)
        {
            double zone = double.Parse(Device["DEVICE_LOCATION"].Split(',')[1]) / 15;
            double longitude = Enumerable.Range(-1500, 3000).Select(i => zone * 15 + i / 100.0).First(lon =>
                AstroManager.GetChogadiaForDay(Now.Date, zone, lon.ToString(CultureInfo.InvariantCulture), "20", "", AyanamshName.Chitrapaksha).Any(period));
            Device["DEVICE_LOCATION"] = "20," + longitude.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The clock of the phone's time zone.</summary>
        public DateTime Now => TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById(Device["TZ"]));

        /// <summary>Saves the device's position from the city screen's "Click here".</summary>
        public static readonly string[] SaveLocation = { "1 x", "2" };

        /// <summary>The number of the target whose line starts with the text.</summary>
        public static string Target(string screen, string text)
        {
            var line = screen.Split('\n').First(l => l.Contains("] " + text));
            return line.Substring(1, line.IndexOf(']') - 1);
        }

        /// <summary>The texts of the 16 period rows: "Name -Quality hh:mm AM to hh:mm PM".</summary>
        public static List<string> Periods(string screen) =>
            screen.Split('\n').Where(l => l.Contains(" to ") && l.Contains(" -"))
                .Select(l => l.Substring(l.IndexOf(']') + 2)).ToList();
    }
}
