/*
 * Builds the day's list of choghadiya slots from the stored location and time zone, colours it for
 * display, and keeps a per-second countdown of the slot that is running now. The constructor works
 * only when a user record exists: it fills today's date and time zone if no date is stored yet,
 * highlights today's weekday, waits for GenerateSource to build and colour the slots, then calls
 * GenerateTimerSource, which finds the current slot through GetTimerSeconds and starts the
 * countdown. Most inputs and several results live in the shared Global.chogadia object and in
 * static fields, so every instance reads and writes the same values. The scalar display properties
 * raise PropertyChanged only when their value changes, while the two list properties raise
 * nothing. check and SetUseralarm serve alarms: one reads a slot's stored alarm flag, the other
 * builds an uncoloured list for today.
 */
using AstrobixDat;
using Chogadia.Api;
using Chogadia.Classes;
using Chogadia.Interfaces;
using Chogadia.Models;
using static Chogadia.Models.GetData;
using Chogadia.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Chogadia.ViewsModels
{
  public class ContentViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Written by GetChoghadiyaName as a side effect and read right after that call, so it
        /// holds the colour of the last recognised slot name; being static, it is shared by all
        /// instances.
        /// </summary>
        public static string color;
        public List<ChogadiaData> imageNodeInfo;
        public List<Weekday> weekimageNodeInfo;
        /// <summary>
        /// Filled by GenerateSource and then read by GetTimerSeconds and Converttime, so those need
        /// GenerateSource to have run first; Converttime reads its first entry, so an empty list
        /// makes it throw.
        /// </summary>
        private List<ChogadiaData> chogadiaList = new List<ChogadiaData>();
        private RootObject Object = new RootObject();
        public static double longitude;
        public static double latitude;
        public static string timezone;
        /// <summary>
        /// day, month and year mirror the date GetTodayDate stores in Global.chogadia; being
        /// static, every instance sees the values of the last call.
        /// </summary>
        public static  int day;
        public static  int month;
        public static int year;
        public DateTime date;
        public static DateTime EndTime;
        public static TimeSpan CountTimer;
        public static int TotalSec;
        /// <summary>
        /// Holds the last result of check, and a name check does not recognise leaves it as it was.
        /// </summary>
        public static bool IschogadiaChecked;
        public static string Choghadia;
        List<ChogadiaData> nodeImageInfo;
        public string chogadiabackground;

        /// <summary>
        /// Holds the coloured slot list; like WeekImageNodeInfo, its setter raises no
        /// PropertyChanged, so a replacement list is not announced.
        /// </summary>
        public List<ChogadiaData> ImageNodeInfo
        {
            get
            {
                return imageNodeInfo;
            }
            set
            {
                imageNodeInfo = value;
            }
        }

        public static string StartTimeAlarm;
        public static string EndTimeAlarm;
        /// <summary>
        /// Static, unlike the other backing fields, so CurrentChogodiaIcon is shared by all
        /// instances and its change test compares with whatever any instance set last; setting the
        /// same icon again raises no PropertyChanged.
        /// </summary>
        public static string currentchogodiaicon;
        private TimeSpan stopwatchdateTime;
        public string currentchogadia;
        /// <summary>
        /// Setting it raises PropertyChanged only when the value differs. GenerateTimerSource
        /// writes the backing field directly when it starts, so that first value shows only after a
        /// later change or a fresh read.
        /// </summary>
        public TimeSpan stopwatchDateTime
        {
            get
            {
                return stopwatchdateTime;
            }
            set
            {
                if (stopwatchdateTime != value)
                {
                    stopwatchdateTime = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(stopwatchDateTime)));
                }
            }
        }
        public string ChogadiaBackground
        {
            get
            {
                return chogadiabackground;
            }
            set
            {
                if (chogadiabackground != value)
                {
                    chogadiabackground = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(ChogadiaBackground)));
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Scratch values written by the loops in GenerateSource and GetTimerSeconds; being static,
        /// each run overwrites whatever another instance left there.
        /// </summary>
        public static DateTime start;
        public static DateTime end;
        public static DateTime now;

        public string sunrisetime;
        public string sunsettime;
        public static DateTime start1;
        public static DateTime end1;
        public static DateTime now1;
        /// <summary>
        /// Display text such as " Sunrise  : 06:10 AM ", set once by GenerateSource.
        /// </summary>
        public string SunriseTime
        {
            get
            {
                return sunrisetime;
            }
            set
            {
                if (sunrisetime != value)
                {
                    sunrisetime = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(SunriseTime)));
                }
            }
        }
        public string SunsetTime
        {
            get
            {
                return sunsettime;
            }
            set
            {
                if (sunsettime != value)
                {
                    sunsettime = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(SunsetTime)));
                }
            }
        }
        public string CurrentChogodiaIcon
        {
            get
            {
                return currentchogodiaicon;
            }
            set
            {
                if (currentchogodiaicon != value)
                {
                    currentchogodiaicon = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(CurrentChogodiaIcon)));
                }
            }
        }
        public string CurrentChogadia
        {
            get
            {
                return currentchogadia;
            }
            set
            {
                if (currentchogadia != value)
                {
                    currentchogadia = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(CurrentChogadia)));
                }
            }
        }
        /// <summary>
        /// Builds an uncoloured list of today's slots for alarm use. It first refreshes the time
        /// zone and today's date in Global.chogadia, then queries AstroManager for DateTime.Today
        /// with the stored coordinates, the place name "New Delhi" and the Chitrapaksha ayanamsa,
        /// and passes the result through GetContent.DateTimeConvert. double.Parse reads the "hh.mm"
        /// time zone text as a number, so "05.30" gives 5.3 where the culture uses a dot as decimal
        /// separator.
        /// </summary>
        public static List<ChogadiaData> SetUseralarm()
        {
   
            // A local list that shadows the chogadiaList field, so this static method leaves every
            // instance's list untouched.
            var chogadiaList = new List<ChogadiaData>();
            SelectCityPage.GetTimeZone();
            GetTodayDate();
            foreach (var item in AstroManager.GetChogadiaForDay(DateTime.Today, double.Parse(Global.chogadia.Timezone), Global.chogadia.Logitude.ToString(), Global.chogadia.Latitude.ToString(), "New Delhi", Calculator202x.Calculator.AyanamshName.Chitrapaksha))
            {
                chogadiaList.Add(new ChogadiaData
                {
                    StartTime = item.StartTime,
                    EndTime = item.EndTime,
                    ChogadiaName = item.ChogadiaName.ToString()
                });
            }
            chogadiaList = GetContent.DateTimeConvert(chogadiaList);
            return chogadiaList;
        }
        /// <summary>
        /// Marks today's weekday yellow. The abbreviation is taken in the invariant culture, so it
        /// matches the English three-letter names in weekdays whatever the device's language.
        /// The colours are never reset to white here.
        /// </summary>
        public  void setweek()
        {
            foreach (var weekday in weekdays)
            {
                if (Global.chogadia.DateTimenow.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture) == (weekday.Name.Substring(0, 3)))
                {
                    weekday.Color = "Yellow";
                }
            }
            WeekImageNodeInfo = weekdays;

        }
        /// <summary>
        /// Maps a display name made of the slot name, a hyphen and its quality, with no spaces, to
        /// the key stored in SQLite, and returns the ischecked flag of the first row found for that
        /// key. For example "Rog-Evil" reads the row for "Rog". The seven tests are separate ifs,
        /// but at most one can match a given string.
        /// </summary>
        public static bool check(String Choghadia)
        {
            if(Choghadia == "Amrit-Best")
            {
                
                 IschogadiaChecked=  DependencyService.Get<ISQLite>().checkchogadiaalarm("Amrit")[0].ischecked;
            }
            if(Choghadia== "Kaal-Loss")
            {
                IschogadiaChecked = DependencyService.Get<ISQLite>().checkchogadiaalarm("Kaal")[0].ischecked;
            }
            if (Choghadia == "Shubh-Good")
            {
                IschogadiaChecked = DependencyService.Get<ISQLite>().checkchogadiaalarm("Shubh")[0].ischecked;
            }
            if (Choghadia == "Rog-Evil")
            {
                IschogadiaChecked = DependencyService.Get<ISQLite>().checkchogadiaalarm("Rog")[0].ischecked;
            }
            if (Choghadia == "Udveg-Bad")
            {
                IschogadiaChecked = DependencyService.Get<ISQLite>().checkchogadiaalarm("Udveg")[0].ischecked;
            }
            if (Choghadia == "Chara-Neutral")
            {
                IschogadiaChecked = DependencyService.Get<ISQLite>().checkchogadiaalarm("Chara")[0].ischecked;
            }
            if (Choghadia == "Laabh-Gain")
            {
                IschogadiaChecked = DependencyService.Get<ISQLite>().checkchogadiaalarm("Laabh")[0].ischecked;
            }
            // A name outside the seven leaves the static flag unchanged, so the result of the
            // previous call is returned.
            return IschogadiaChecked;
        }
        /// <summary>
        /// The fixed week, Monday first, with the three-letter English names that setweek compares
        /// against. Each instance starts with all seven white, and setweek turns only today's entry
        /// yellow.
        /// </summary>
        private List<Weekday> weekdays = new List<Weekday>
        {
            new Weekday() { ID = 1, Name = "Mon",Color="white" },
            new Weekday() { ID = 2, Name = "Tue",Color="white" },
            new Weekday() { ID = 3, Name = "Wed",Color="white" },
            new Weekday() { ID = 4, Name = "Thu",Color="white" },
            new Weekday() { ID = 5, Name = "Fri",Color="white" },
            new Weekday() { ID = 6, Name = "Sat",Color="white" },
            new Weekday() { ID = 7, Name = "Sun",Color="white" },

        };

        /// <summary>
        /// Loads everything only when ISQLite reports a user record; otherwise the lists and
        /// display properties stay null. An exception from GenerateSource reaches the catch through
        /// Wait wrapped in an AggregateException, whose message is the one shown.
        /// </summary>
        public ContentViewModel()
        {
            try
            {
                if (DependencyService.Get<ISQLite>().IsUserexist())
                {



                    // The three nested tests together match only 1 January of year 1, the value of
                    // an unset DateTime, so today's date and the time zone are filled in only when
                    // no date has been stored yet.
                    if (Global.chogadia.DateTimenow.Day == 1)
                    {

                        if (Global.chogadia.DateTimenow.Month == 1)
                        {
                            if (Global.chogadia.DateTimenow.Year == 1)
                            {
                                GetTodayDate();
                                SelectCityPage.GetTimeZone();
                                Getweekdays(Global.chogadia.DateTimenow.DayOfWeek.ToString());
                            }
                        }
                    }
                    // Reads Global.chogadia.DateTimenow, so it must come after the date is set
                    // above.
                    setweek();

                    // This blocks until the slot list is built, because the timer step reads that
                    // list. The timer step runs here on the main thread, where its timers also count.
                    Task.Run(async () => await GenerateSource()).Wait();
                    // The returned task is not awaited. GenerateTimerSource contains no await, so
                    // it runs to its end before the constructor returns, but an exception inside
                    // it is stored in that task and never reaches the catch below.
                    GenerateTimerSource();
                }
            }
            
            catch (Exception ex)
            {
                // DisplayAlert is not awaited, so the constructor returns while the alert is still
                // open.
                Application.Current.MainPage.DisplayAlert("Error Message", ex.Message + Environment.NewLine + "Please try again", "Ok");

            }


        }



        public string Getweekdays(string day)
        {
            return day;
        }
        /// <summary>
        /// Opens the city picker on the main page's navigation stack without waiting for the push
        /// to finish.
        /// </summary>
        public void GetCity()
        {

            Application.Current.MainPage.Navigation.PushAsync(new SelectCityPage());
        }
        /// <summary>
        /// Starts the location lookup and, when no time zone text is stored yet, fills it from the
        /// device's UTC offset, so later parses of Global.chogadia.Timezone have a value to read.
        /// </summary>
        public void GetData()
        {
            GetLocation.GetuserLocationAsync();
            if (Global.chogadia.Timezone == null)
            {


                SelectCityPage.GetTimeZone();

            }



        }
        /// <summary>
        /// Sets the shared date to today at local midnight, and copies its day, month and year both
        /// into the static fields and into Global.chogadia.
        /// </summary>
        public static void GetTodayDate()
        {

            DateTime dt = DateTime.Today;
            Global.chogadia.DateTimenow = dt;
            day = dt.Day;
            Global.chogadia.Day = day;
            month = dt.Month;
            Global.chogadia.Month = month;
            year = dt.Year;
            Global.chogadia.Year = year;
        }
        /// <summary>
        /// Stores the local UTC offset as the "hh.mm" text that the calculators parse as a number
        /// (SelectCityPage.GetTimeZone: 05:30:00 gives "05.30", -03:30:00 gives "-03.30") and
        /// keeps a copy in the static timezone.
        /// </summary>
        public static void GetTimeZone()
        {
            SelectCityPage.GetTimeZone();
            timezone = Global.chogadia.Timezone;
        }

        /// <summary>
        /// Being async void, it cannot be awaited, so callers go on before NointernetPage is on
        /// screen.
        /// </summary>
        public async void NoInternet()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new NointernetPage());

        }
        public List<Weekday> WeekImageNodeInfo
        {
            get
            {
                return weekimageNodeInfo;
            }
            set
            {
                weekimageNodeInfo = value;
            }
        }

        /// <summary>
        /// Makes a time earlier than the day's first start (its sunrise) fall on the next day, so a
        /// slot running past midnight still ends after its start. For example, "01:15 AM" becomes
        /// 01:15 tomorrow. Any other value is parsed as a time today.
        /// </summary>
        public DateTime Converttime(string time)
        {
            if (DateTime.Parse(time) < DateTime.Parse(chogadiaList[0].StartTime))
            {

                return DateTime.Parse(time).AddDays(1);
            }

            return DateTime.Parse(time);

        }
        /// <summary>
        /// Drops the seconds and shows a 12-hour clock, for example "14:05:30" becomes "02:05 PM";
        /// parsing and the AM/PM designator follow the current culture.
        /// </summary>
        public string removesecondstime(string time)
        {

            return DateTime.Parse(time).ToString("hh:mm tt");
        }
        public string FormatTime(string time)
        {
            string first = time.Substring(0, 2);
            string second = time.Substring(3, 2);


            int hours = 12;

            return hours + ":" + second;


        }
        /// <summary>
        /// Stores the running slot's span as display text in Global.chogadia, for example "06:10 AM
        /// to 07:40 AM".
        /// </summary>
        public void GetCurrentTiming(string start, string end)
        {
            Global.chogadia.chogadiacurrenttime = removesecondstime(start) + " to " + removesecondstime(end);
        }
        public  void setcolor()
        {

        }
        /// <summary>
        /// Scans the slots in list order and takes the first one whose end is more than a second
        /// after now, so the list must be in chronological order. The count drops the fraction of
        /// a second, so it reaches zero up to a second before the end; passing over a slot with
        /// less than a second left lets the rerun at zero move on. If no slot ends later, the
        /// shared values are left unchanged.
        /// </summary>
        public void GetTimerSeconds()
        {
            // Only when the shared date is today; for any other date TotalSecond, CurrentChogadia
            // and RunningColor keep their previous values.
            if (Global.chogadia.DateTimenow.Date == DateTime.Now.Date)
            {
                foreach (var item in chogadiaList)
                {
                    start = DateTime.Parse(item.StartTime);
                    // The end goes through Converttime so a slot crossing midnight ends tomorrow,
                    // while the start is parsed as today; only the end decides the match.
                    end = Converttime(item.EndTime);
                    now = DateTime.Now;
                    if (DateTime.Compare(end, now.AddSeconds(1)) > 0)
                    {
                        Global.chogadia.CurrentChogadia = item.ChogadiaName;
                        Global.chogadia.RunningColor = item.ChogadiaColor;
                        GetCurrentTiming(item.StartTime, item.EndTime);
                        CountTimer = end.Subtract(now);
                        // Built from the Hours, Minutes and Seconds parts of the span. For
                        // example, an end of 07:40:00 and a now of 06:55:30.4 give 00:44:29.6, so
                        // 44 × 60 + 29 = 2669 seconds.
                        TotalSec = CountTimer.Hours * 3600 + CountTimer.Minutes * 60 + CountTimer.Seconds;
                        Global.chogadia.TotalSecond = TotalSec;
                        return;
                    }

                }

            }

        }
        /// <summary>
        /// Same formatting as removesecondstime; GenerateSource uses it to rewrite each slot's
        /// times before they are displayed.
        /// </summary>
        public string convert(string time)
        {
            return DateTime.Parse(time).ToString("hh:mm tt");
        }
        /// <summary>
        /// Turns a slot name into the name, a space, a hyphen and its quality, and stores the
        /// slot's colour in the static color as a side effect. For example "Laabh" returns "Laabh
        /// -Gain". Udveg, Kaal and Rog share one colour. An unknown name returns null and leaves
        /// color as the previous call set it.
        /// </summary>
        public static string GetChoghadiyaName(string choghadiya)
        {

            if (choghadiya == "Udveg")
            {
                color = "#d12121";
                return choghadiya + " -" + "Bad";
            }
            else if (choghadiya == "Chara")
            {
                color = "#444444 ";
                return choghadiya + " -" + "Neutral";
            }
            else if (choghadiya == "Laabh")
            {
                color = "#819617 ";
                return choghadiya + " -" + "Gain";
            }
            else if (choghadiya == "Amrit")
            {
                color = "#557a10";
                return choghadiya + " -" + "Best";
            }
            else if (choghadiya == "Kaal")
            {
                color = "#d12121";
                return choghadiya + " -" + "Loss";
            }
            else if (choghadiya == "Shubh")
            {
                color = "#819617";
                return choghadiya + " -" + "Good";
            }
            else if (choghadiya == "Rog")
            {
                color = "#d12121";
                return choghadiya + " -" + "Evil";
            }
            else
                return null;


        }
        /// <summary>
        /// Builds today's slot list, colours each slot, and marks the one that contains the current
        /// time. The constructor waits on this method, so chogadiaList is filled before
        /// GenerateTimerSource reads it.
        /// </summary>
        private async Task GenerateSource()
        {
            SunriseTime = " Sunrise  : " + Calculator202x.Calculator.Calculation.GetPlanetRiseTime(Global.chogadia.DateTimenow, Convert.ToDouble(Global.chogadia.Latitude), Convert.ToDouble(Global.chogadia.Logitude), Convert.ToDouble(Global.chogadia.Timezone), Calculator202x.Calculator.PlanetEnu.Sun).ToString("hh:mm tt ");
            SunsetTime = " Sunset : " + Calculator202x.Calculator.Calculation.GetPlanetSetTime(Global.chogadia.DateTimenow, Convert.ToDouble(Global.chogadia.Latitude), Convert.ToDouble(Global.chogadia.Logitude), Convert.ToDouble(Global.chogadia.Timezone), Calculator202x.Calculator.PlanetEnu.Sun).ToString("hh:mm tt ");
            // Uses the shared date rather than DateTime.Today, so the list follows whatever date
            // was stored; the place name is fixed while the coordinates come from Global.chogadia.
            // New slots are appended, so the list must be empty here, which holds because only the
            // constructor calls this, once per instance.
            foreach (var item in AstroManager.GetChogadiaForDay(Global.chogadia.DateTimenow, double.Parse(Global.chogadia.Timezone), Global.chogadia.Logitude.ToString(), Global.chogadia.Latitude.ToString(), "New Delhi", Calculator202x.Calculator.AyanamshName.Chitrapaksha))
            {
                // Object initializer assignments run in the order written, so Choghadia calls
                // GetChoghadiyaName, which sets the static color, before ChogadiaColor reads it;
                // reversing them would give each slot the previous slot's colour.
                chogadiaList.Add(new ChogadiaData
                {
                    StartTime = item.StartTime,
                    EndTime = item.EndTime,
                    ChogadiaName = item.ChogadiaName.ToString(),
                    Choghadia = GetChoghadiyaName(item.ChogadiaName.ToString()),
                    ChogadiaColor = color,
                    Choghadiaicon = item.ChogadiaName.ToString() + ".png"
                });
            }
            // GetContent.DateTimeConvert may replace the list, so chogadiaList is reassigned
            // from its result and the old reference is not kept.
            chogadiaList = GetContent.DateTimeConvert(chogadiaList);
            foreach (var item in chogadiaList)
            {
                // Each time is rewritten as "hh:mm tt" before Converttime runs; Converttime
                // compares with the first slot's start, which the first pass of this loop has
                // already rewritten.
                item.StartTime = convert(item.StartTime);
                item.EndTime = convert(item.EndTime);
                start = Converttime(item.StartTime);
                end = Converttime(item.EndTime);
                now = DateTime.Now;
                if (Global.chogadia.DateTimenow.Date == DateTime.Now.Date)
                {
                    // Both comparisons are strict, so at the exact start or end instant no slot is
                    // highlighted. For example, a 06:10 to 07:40 slot seen at 07:00 gets the dark
                    // background with light text, and every other slot the light background with
                    // dark text.
                    if ((start < now) && (now < end))
                    {
                        item.chogadiachecedcolor = "#602f2a";
                        item.Chogadiatextcolor = "#FFFAFA";

                    }
                    else
                    {
                        item.chogadiachecedcolor = "#FFFAFA";
                        item.Chogadiatextcolor = "#691d16";
                    }
                }
                else
                {
                    // On any other date no slot is current, so all slots get the light style.
                    item.chogadiachecedcolor = "#FFFAFA";
                    item.Chogadiatextcolor = "#691d16";
                }

            }
            // Published only after every slot's times and colours are final.
            ImageNodeInfo = chogadiaList;
        }

        /// <summary>
        /// True while a counting timer exists. The timer started while it is false decrements
        /// TotalSecond; timers started while it is true only mirror that value.
        /// </summary>
        public static bool counter;
        /// <summary>
        /// Computes the seconds left in the current slot and starts a one-second display timer.
        /// When the count reaches zero, the method runs again for the next slot, and its timer
        /// replaces this one.
        /// </summary>
        private async Task GenerateTimerSource()
        {
            // Sets Global.chogadia.TotalSecond and the running slot's name and colour from the
            // clock, so each rerun restarts the count from the real time left.
            GetTimerSeconds();
            // Local to this call and captured by its own timer's callback, so each call's timer
            // stops itself once it has handed over, without touching other timers.
            bool replaced = false;



            // counter is static, so it is shared by every instance. Only one timer at a time
            // decrements the shared TotalSecond. The other timers only redisplay its value.
            if (counter != true)
            {
                // Written to the backing field, so no PropertyChanged fires yet; the display
                // updates on the first tick a second later.
                stopwatchdateTime = TimeSpan.FromSeconds(Global.chogadia.TotalSecond);

                // Device.StartTimer repeats the callback every second until the rerun at zero has
                // started the timer that replaces it.
                Device.StartTimer(
                    TimeSpan.FromSeconds(1),
                    () =>
                    {
                        // Returning false tells Device.StartTimer to stop repeating, which happens
                        // on the tick after the handover.
                        if (replaced)
                            return false;
                        // Ticks are queued onto the main thread, so the decrement and the zero
                        // test run there in order.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Global.chogadia.TotalSecond = Global.chogadia.TotalSecond - 1;
                            stopwatchDateTime = TimeSpan.FromSeconds(Global.chogadia.TotalSecond);

                           if ((stopwatchDateTime.TotalSeconds == 0) || (Global.chogadia.TotalSecond == 0))
                            {
                                // The rerun at zero calls GetTimerSeconds again, which moves to
                                // the first slot whose end is still ahead, and hands the count to
                                // the timer it starts.
                                replaced = true;
                                // Cleared before the rerun so the rerun takes the counting branch
                                // and starts the next decrementing timer.
                                counter = false;
                                GenerateTimerSource();
                            };

                        });
                        // Returns true even on the handover tick, because replaced is set inside
                        // the queued action, which may run after this return; the next tick then
                        // stops the timer.
                        return true;
                    }
                );
                // Set right after the timer is registered, before its first tick a second later
                // could clear it again.
                counter = true;
            }
            else
            {
                // Display-only branch: the shared count is shown but not decremented, so this
                // timer relies on the counting timer, which may belong to another instance, to
                // move it.
                stopwatchdateTime = TimeSpan.FromSeconds(Global.chogadia.TotalSecond);

                Device.StartTimer(
                    TimeSpan.FromSeconds(1),
                    () =>
                    {
                        if (replaced)
                            return false;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            stopwatchDateTime = TimeSpan.FromSeconds(Global.chogadia.TotalSecond);

                            if ((stopwatchDateTime.TotalSeconds == 0) || (Global.chogadia.TotalSecond == 0))
                            {
                                replaced = true;
                                // counter stays true here, so the rerun starts another
                                // display-only timer after GetTimerSeconds has reset the shared
                                // count from the clock.
                                GenerateTimerSource();
                            };
                        });

                        return true;
                    }
                );
            }

            // Copied after the timer starts, raising PropertyChanged when they differ; the icon
            // name is the slot name plus ".png", so "Amrit" gives "Amrit.png".
            CurrentChogadia = Global.chogadia.CurrentChogadia;
            CurrentChogodiaIcon = Global.chogadia.CurrentChogadia + ".png";
            ChogadiaBackground = Global.chogadia.RunningColor;
        }
    }
    
}
