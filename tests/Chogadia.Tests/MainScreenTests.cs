/*
 * Drives the app through Phone, whose Run takes a list of inputs and returns the printed screens,
 * and checks the main screen. It checks the sixteen periods with their kinds and 12-hour ranges,
 * the one period marked as running, the countdown to that period's end, and day changes through
 * the date dialog, keys, swipes and weekday tiles. The last test runs the app in this process on a
 * Host.MainLoop thread instead, so that it can read the detail page's navigation stack.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Chogadia.Tests
{
    public class MainScreenTests
    {
        /// <summary>
        /// This turns a text such as "07:06 AM" into a time of day; the date that Parse adds is
        /// dropped.
        /// </summary>
        static TimeSpan Clock(string text) => DateTime.Parse(text).TimeOfDay;

        [Fact]
        public void MainScreenShowsTheDaysPeriodsTheRunningOneAndACountdown()
        {
            var phone = new Phone();
            phone.AtNoon();
            // The countdown shows its first value after the timer's first tick, a second in.
            var screens = phone.Run(Phone.SaveLocation.Concat(new[] { "wait 1", "wait 3" }).ToArray());
            // "later" is the screen after a further three-second wait.
            string main = screens[3], later = screens[4];

            var periods = Phone.Periods(main);
            Assert.Equal(16, periods.Count);
            // Every line names a kind with its label, followed by a start and end in 12-hour form.
            Assert.All(periods, p => Assert.Matches(@"^(Amrit -Best|Kaal -Loss|Shubh -Good|Rog -Evil|Udveg -Bad|Chara -Neutral|Laabh -Gain) \d\d:\d\d [AP]M to \d\d:\d\d [AP]M", p));
            string sunrise = Regex.Match(main, @"Sunrise  : (\d\d:\d\d [AP]M)").Groups[1].Value;
            string sunset = Regex.Match(main, @"Sunset : (\d\d:\d\d [AP]M)").Groups[1].Value;
            // The first day period starts at sunrise and the first night period at sunset.
            Assert.Contains(" " + sunrise + " to ", periods[0]);
            Assert.Contains(" " + sunset + " to ", periods[8]);

            // Exactly one period carries the running mark.
            var running = periods.Single(p => p.EndsWith("(highlighted)"));
            string range = Regex.Match(running, @"\d\d:\d\d [AP]M to \d\d:\d\d [AP]M").Value;
            // The running period's name and range are also shown in their own block, one item per
            // line.
            Assert.Contains(running.Split(' ')[0] + "\n-\n" + range + "\n", main);
            // In "07:06 AM to 08:33 AM", characters 0 to 7 are the start and everything from
            // character 12 on is the end. At noon no range crosses midnight, so a plain comparison
            // works.
            Assert.InRange(phone.Now.TimeOfDay, Clock(range.Substring(0, 8)), Clock(range.Substring(12)));

            Assert.Contains(phone.Now.ToString("dd MMM yyyy"), main);
            Assert.Contains(phone.Now.ToString("ddd,dd MMM yyyy"), main);
            // The weekday tile for today is the one drawn yellow, and it is the only one.
            Assert.Contains("] " + phone.Now.ToString("ddd") + " (yellow)", main);
            Assert.Single(Regex.Matches(main, @"\(yellow\)"));

            var countdown = Regex.Match(main, @"\n(\d\d:\d\d:\d\d)\n").Groups[1].Value;
            var countdownLater = Regex.Match(later, @"\n(\d\d:\d\d:\d\d)\n").Groups[1].Value;
            // The three-second wait must take between 2 and 5 seconds off the countdown, which
            // allows for timer and scheduling slack.
            Assert.InRange((TimeSpan.Parse(countdown) - TimeSpan.Parse(countdownLater)).TotalSeconds, 2, 5);
            var left = Clock(range.Substring(12)) - phone.Now.TimeOfDay;
            // The countdown must lie in a window around the time left until the shown end, since
            // that end is given only to the minute.
            Assert.InRange(TimeSpan.Parse(countdownLater).TotalSeconds, left.TotalSeconds - 65, left.TotalSeconds + 5);
        }

        [Fact]
        public void LateInTheEveningThePeriodThatRunsPastMidnightIsTheRunningOne()
        {
            var phone = new Phone();
            // Ten minutes before midnight, at a place where one of today's periods started before
            // now and ends after one o'clock, so the periods after it lie wholly past midnight.
            phone.At(new TimeSpan(23, 50, 0));
            string now = phone.Now.ToString("HH:mm");
            // Comparing zero-padded "HH:mm" text ordinally orders it like times, so this finds a
            // period that started after noon and before now and that ends in the one o'clock hour.
            phone.MoveTo(p => string.CompareOrdinal(p.StartTime, "12:00") > 0 && string.CompareOrdinal(p.StartTime, now) < 0 && p.EndTime.StartsWith("01:"));

            string main = phone.Run(Phone.SaveLocation.Concat(new[] { "wait 1" }).ToArray())[3];
            var running = Phone.Periods(main).Single(p => p.EndsWith("(highlighted)"));
            // The running range must run from PM into 01:xx AM.
            string range = Regex.Match(running, @"\d\d:\d\d PM to 01:\d\d AM").Value;
            Assert.NotEmpty(range);
            Assert.Contains(running.Split(' ')[0] + "\n-\n" + range + "\n", main);
            var countdown = TimeSpan.Parse(Regex.Match(main, @"\n(\d\d:\d\d:\d\d)\n").Groups[1].Value);
            // The end lies on the next day. For example, an end at 01:15 with now at 23:50 gives
            // 01:15 + 24 h - 23:50 = 1 h 25 min.
            var left = Clock(range.Substring(12)) + TimeSpan.FromDays(1) - phone.Now.TimeOfDay;
            Assert.InRange(countdown.TotalSeconds, left.TotalSeconds - 65, left.TotalSeconds + 5);
        }

        [Fact]
        public void DayNavigationShowsThePeriodsOfTheDayItLeadsTo()
        {
            var phone = new Phone();
            // This gives the phone India's clock, so the times below match the New Delhi values in
            // AstronomyTests.
            phone.Device["TZ"] = "Asia/Kolkata";
            phone.Run("1 New Delhi", "2", "2");
            var screens = phone.Run(new[] { "2" });
            string dialog = Phone.Target(screens[1], "date dialog");
            // Reading the indices: screens[0] is the screen before the first input. "5" and a
            // right swipe each move one day forward, "3" and a left swipe each move one day back,
            // and the Wed tile is found on screens[0].
            screens = phone.Run("2", dialog + " 2026-12-13", "5", "3", "swipe right", "swipe left", Phone.Target(screens[0], "Wed"));

            var sunday = screens[2];
            Assert.Contains("Sun,13 Dec 2026", sunday);
            var periods = Phone.Periods(sunday);
            // New Delhi's sunrise that day is about 07:06 and its sunset about 17:26, which
            // appears here as 05:2x PM.
            Assert.StartsWith("Udveg -Bad 07:0", periods[0]);
            Assert.StartsWith("Shubh -Good 05:2", periods[8]);
            // No period is marked running on this chosen day.
            Assert.DoesNotContain("(highlighted)", sunday);
            Assert.Contains("Sunrise  : 07:0", sunday);

            Assert.Contains("Mon,14 Dec 2026", screens[3]);
            Assert.StartsWith("Amrit -Best", Phone.Periods(screens[3])[0]);
            Assert.StartsWith("Chara -Neutral", Phone.Periods(screens[3])[8]);
            Assert.Contains("Sun,13 Dec 2026", screens[4]);
            Assert.Contains("Mon,14 Dec 2026", screens[5]);
            Assert.Contains("Sun,13 Dec 2026", screens[6]);
            Assert.Contains("Wed,09 Dec 2026", screens[7]);
            // Wednesday's day starts with Laabh and its night with Udveg, matching the weekday
            // order in AstronomyTests.
            Assert.StartsWith("Laabh -Gain", Phone.Periods(screens[7])[0]);
            Assert.StartsWith("Udveg -Bad", Phone.Periods(screens[7])[8]);
        }

        [Fact]
        public void WeekdayTilesReplaceTheShownPageAsTheOtherDayChangesDo()
        {
            // In this process, to see the detail's navigation stack, which the screen doesn't show.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            // This gives Geolocation a fix at latitude 20, longitude 80.
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", "20,80");
            var loop = new Host.MainLoop();
            // The loop runs on a background thread, so it cannot keep the test process alive.
            new Thread(loop.Loop) { IsBackground = true }.Start();
            // Forms needs its platform services before the App is built, and so does the
            // dependency registration on the next line.
            Device.PlatformServices = new Host.PlatformServices(loop);
            DependencyService.Register<ISystemResourcesProvider, Host.SystemResources>();
            var screen = new Host.Screen();
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // Show waits for queued work to finish, prints the screen on the loop thread, and
                // returns only the last screen, which starts at its final "----".
                string Show()
                {
                    Thread.Sleep(300);
                    loop.Run(() => { screen.EnablePages(); screen.Print(); });
                    return output.ToString().Substring(output.ToString().LastIndexOf("----"));
                }
                // The App is created on the loop thread, the same thread that prints and handles
                // input.
                loop.Run(() => Application.Current = new App());
                Show();
                loop.Run(() => screen.Do("1", "x"));
                Show();
                loop.Run(() => screen.Do("2", null));
                Show();
                // The main page is a NavigationPage whose current page is a MasterDetailPage; the
                // days are pushed on its detail's stack.
                var days = ((MasterDetailPage)((NavigationPage)Application.Current.MainPage).CurrentPage).Detail.Navigation;
                int pages = days.NavigationStack.Count;
                // Today's tile too, which shows the same day again.
                foreach (var day in new[] { DateTime.Now.ToString("ddd"), "Wed", "Thu" })
                {
                    // The screen is printed again before each tap, because each tile's key is read
                    // from the screen currently shown.
                    string shown = Show();
                    loop.Run(() => screen.Do(Phone.Target(shown, day), null));
                }
                Assert.Contains("Thu (yellow)", Show());
                // After three tile taps the stack has the same depth, so each tile replaces the
                // shown day instead of pushing a new one.
                Assert.Equal(pages, days.NavigationStack.Count);
            }
            finally
            {
                // The console and DEVICE_LOCATION are restored even if an assert fails, so later
                // tests in this process are not affected.
                Console.SetOut(console);
                Environment.SetEnvironmentVariable("DEVICE_LOCATION", null);
            }
        }
    }
}
