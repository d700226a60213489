using System;
using System.Buffers.Binary;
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
        TimeSpan offset;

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
        public void At(int hour) => At(new TimeSpan(hour, DateTime.UtcNow.Minute, DateTime.UtcNow.Second));

        /// <summary>
        /// Puts the phone in a time zone where it is now the time of day, to the nearest minute, at
        /// a place that lies in it: a zone file of one offset.
        /// </summary>
        public void At(TimeSpan time)
        {
            int minutes = (int)Math.Round((time - DateTime.UtcNow.TimeOfDay).TotalMinutes);
            offset = TimeSpan.FromMinutes((minutes + 34 * 60) % (24 * 60) - 10 * 60);
            var zone = new byte[54];
            "TZif"u8.CopyTo(zone);
            BinaryPrimitives.WriteInt32BigEndian(zone.AsSpan(36), 1);
            BinaryPrimitives.WriteInt32BigEndian(zone.AsSpan(40), 4);
            BinaryPrimitives.WriteInt32BigEndian(zone.AsSpan(44), (int)offset.TotalSeconds);
            zone[50] = (byte)'Z';
            Device["TZ"] = Path.Combine(Data, "zone");
            File.WriteAllBytes(Device["TZ"], zone);
            Device["DEVICE_LOCATION"] = "20," + (offset.TotalHours * 15).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Moves the phone's position east or west of its zone's middle, to the first place where
        /// one of today's periods matches.
        /// </summary>
        public void MoveTo(Func<ChogadiaData, bool> period)
        {
            // The zone as the app passes it on: "hh.mm" read as a number.
            double zone = double.Parse((offset < TimeSpan.Zero ? "-" : "") + offset.ToString(@"hh\.mm"), CultureInfo.InvariantCulture);
            double longitude = Enumerable.Range(-1500, 3000).Select(i => offset.TotalHours * 15 + i / 100.0).First(lon =>
                AstroManager.GetChogadiaForDay(Now.Date, zone, lon.ToString(CultureInfo.InvariantCulture), "20", "", AyanamshName.Chitrapaksha).Any(period));
            Device["DEVICE_LOCATION"] = "20," + longitude.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The clock of the phone's time zone.</summary>
        public DateTime Now => DateTime.UtcNow + offset;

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
