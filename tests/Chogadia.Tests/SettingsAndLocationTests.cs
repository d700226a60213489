/*
 * Drives the app through its settings, notifications and location steps with Phone, and checks the
 * alarm list SetAlarmService builds. Each Run returns the start screen at index 0 and then one
 * screen per typed command, so screens[i] is what the i-th command left, and the indexes in the
 * asserts follow the command lists. Phone.SaveLocation comes first wherever the main screen is
 * needed, since a fresh data folder opens on the city screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Chogadia.Services;
using static Chogadia.Models.GetData;
using Xunit;

namespace Chogadia.Tests
{
    public class SettingsAndLocationTests
    {
        [Fact]
        public void SettingsShowStoredChoicesAndSubmitSavesThem()
        {
            var phone = new Phone();
            phone.AtNoon();
            var screens = phone.Run(Phone.SaveLocation.Concat(new[] { "1", "1", "7", "8", "1" }).ToArray());
            // After SaveLocation's two commands and "1", screens[3] is the settings screen, and
            // all seven switches start off.
            Assert.Equal(7, screens[3].Split('\n').Count(l => l.EndsWith("] off")));
            Assert.Contains("[alert] Notification:  Your settings have  been saved", screens[6]);
            Assert.Contains("Sunrise", screens[6]);
            // Toggling 1 and 7 and submitting with 8 saves them; reopening with 1 must show
            // exactly those two on.
            var switches = screens[7].Split('\n').Where(l => l.EndsWith("] on") || l.EndsWith("] off")).ToList();
            Assert.Equal(new[] { "[1] on", "[2] off", "[3] off", "[4] off", "[5] off", "[6] off", "[7] on" }, switches);
        }

        [Fact]
        public void APeriodThatStartsWhileTheAppRunsBringsItsNotificationAndTheCountdownMovesOn()
        {
            var phone = new Phone();
            phone.AtNoon();
            // A place a little east or west of the zone's middle, where one of today's periods
            // starts soon after the settings are saved.
            // The first whole minute at least 20 seconds away, for the app's start and the settings.
            DateTime now = phone.Now, margin = now.AddSeconds(20);
            // Rounds margin up to the next whole minute: at 12:03:45, margin is 12:04:05, 5 s past
            // the minute, so 55 s are added to reach 12:05:00. A margin on an exact minute gains a
            // full minute.
            DateTime soon = margin.AddTicks(TimeSpan.TicksPerMinute - margin.Ticks % TimeSpan.TicksPerMinute);
            // Start times are HH:mm, so the match is only to the minute.
            phone.MoveTo(p => p.StartTime == soon.ToString("HH:mm"));

            // Switches on all seven kinds, submits with 8, then waits until 3 s past soon so the
            // period has begun.
            var screens = phone.Run(Phone.SaveLocation.Concat(new[] { "1", "1", "2", "3", "4", "5", "6", "7", "8", "wait " + ((int)(soon - now).TotalSeconds + 3) }).ToArray());
            // Skip(4) leaves out the start, location and settings screens and searches everything
            // from the first toggle on for the alert, which names the kind.
            var started = Regex.Match(string.Concat(screens.Skip(4)), @"\[alert\] Chogadia: (Amrit|Kaal|Shubh|Rog|Udveg|Chara|Laabh) Choghadiya has started");
            Assert.True(started.Success);

            // The previous period ended meanwhile: the header shows the new one, counting down to its end.
            string main = screens.Last();
            Assert.Contains("\n" + started.Groups[1].Value + "\n-\n", main);
            // The row shows times in 12-hour form; left is the time from now to its end, both read
            // as times of today.
            string period = Phone.Periods(main).Single(p => p.Contains(" " + soon.ToString("hh:mm tt") + " to "));
            var left = DateTime.Parse(Regex.Match(period, @"to (\d\d:\d\d [AP]M)").Groups[1].Value).TimeOfDay - phone.Now.TimeOfDay;
            var countdown = TimeSpan.Parse(Regex.Match(main, @"\n(\d\d:\d\d:\d\d)\n").Groups[1].Value);
            // The row gives the end only to the minute and phone.Now is read after the app exits,
            // so the countdown is accepted from 65 s under left to 5 s over.
            Assert.InRange(countdown.TotalSeconds, left.TotalSeconds - 65, left.TotalSeconds + 5);
        }

        [Fact]
        public void AlarmsAreForLaterPeriodsOfTheKindsSwitchedOn()
        {
            var periods = new List<ChogadiaData>
            {
                new ChogadiaData { ChogadiaName = "Amrit", StartTime = "07:00" },
                new ChogadiaData { ChogadiaName = "Kaal", StartTime = "09:00" },
                new ChogadiaData { ChogadiaName = "Amrit", StartTime = "11:00" },
                new ChogadiaData { ChogadiaName = "Rog", StartTime = "22:00" },
                new ChogadiaData { ChogadiaName = "Amrit", StartTime = "01:30" }
            };
            var now = new DateTime(2026, 12, 13, 10, 0, 0);
            // The test expects 01:30, listed after 22:00, to fall on the next day, while 07:00 is
            // already past at 10:00 and Kaal and Rog are not among the chosen kinds.
            var alarms = SetAlarmService.UpcomingAlarms(periods, new List<string> { "Amrit", "Shubh" }, now);
            Assert.Equal(new[] { new DateTime(2026, 12, 13, 11, 0, 0), new DateTime(2026, 12, 14, 1, 30, 0) }, alarms.Select(a => a.Key));
            Assert.All(alarms, a => Assert.Equal("Amrit", a.Value));
            // With no kinds chosen there are no alarms.
            Assert.Empty(SetAlarmService.UpcomingAlarms(periods, new List<string>(), now));
        }

        [Fact]
        public void LocationSavesTheDevicesPositionOrAlerts()
        {
            var phone = new Phone();
            phone.AtNoon();
            var screens = phone.Run(Phone.SaveLocation);
            // After saving, the main screen lists 16 period rows, and a later start without
            // commands opens on it, so the position was kept in the data folder.
            Assert.Equal(16, Phone.Periods(screens[2]).Count);
            Assert.Contains("Sunrise", phone.Run().Last());

            phone = new Phone();
            phone.Device["DEVICE_LOCATION"] = "20,80";
            // A position is present but the permission is denied: both alerts appear in order and
            // the city screen stays with its Click here target.
            phone.Device["DEVICE_LOCATION_PERMISSION"] = "denied";
            screens = phone.Run(Phone.SaveLocation);
            Assert.Contains("[alert] Location Denied: Please grant the location permission from setting\n[alert] Location Denied: Sorry we couldn't load\n", screens[2]);
            Assert.Contains("[2] Click here", screens[2]);

            // No DEVICE_LOCATION at all: the app alerts, leaves the search empty, and the next
            // start is on the city screen again.
            phone = new Phone();
            screens = phone.Run(Phone.SaveLocation);
            Assert.Contains("[alert] Error: Unable to fetch location please add manually.", screens[2]);
            Assert.Contains("search:  (Search City...)", screens[2]);
            Assert.Contains("Search City", phone.Run().Last());
        }
    }
}
