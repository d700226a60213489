/*
 * Code-behind for a horoscope page that keeps a date, time and UTC offset string in static fields
 * shared by all instances, opens the navigation side menu from a button, and sends two buttons to
 * external web pages. GetTimeZone fills TimeZone and DateTimeZone for now; AddNextDay reuses
 * TimeZone, so GetTimeZone must run first.
 */
using Chogadia.Models;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainHoroscope : ContentPage
    {

        bool _appeared;
        /// <summary>
        /// Static, so values written by GetTimeZone or AddNextDay are seen by every page instance.
        /// </summary>
        public static string Sign, DateTimeZone, TimeZone;

        public MainHoroscope()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Builds DateTimeZone as "yyyy-MM-dd hh:mm tt " plus TimeZone, the offset with its sign,
        /// e.g. an offset of 05:30:00 gives "+5:30" and -03:00:00 gives "-3:00".
        /// </summary>
        public static void GetTimeZone()
        {
            var offset = System.TimeZoneInfo.Local.GetUtcOffset(System.DateTime.UtcNow);
            // TimeSpan custom formats omit the minus sign, so the sign is added by hand; "h" also
            // drops the leading zero.
            TimeZone = (offset < System.TimeSpan.Zero ? "-" : "+") + offset.ToString(@"h\:mm");

            var day = System.DateTime.Now.ToString("dd");
            var month = System.DateTime.Now.ToString("MM");
            var year = System.DateTime.Now.ToString("yyyy");
            // 12-hour clock with AM/PM marker, so 14:05 becomes "02:05 PM".
            var time = System.DateTime.Now.ToString("hh:mm tt");
            DateTimeZone = year + "-" + month + "-" + day + " " + time + " " + TimeZone;
        }
        /// <summary>
        /// Rebuilds DateTimeZone for the same clock time tomorrow with the existing offset; if
        /// TimeZone is still null the call on it throws NullReferenceException.
        /// </summary>
        public static void AddNextDay()
        {
            var date = System.DateTime.Now;
            date = date.AddDays(1);
            // Day, month and year all come from tomorrow, so on 31 March this gives "-04-01".
            var day = date.Date.ToString("dd");
            var month = date.ToString("MM");
            var year = date.ToString("yyyy");
            var time = System.DateTime.Now.ToString("hh:mm tt");
            var newDay = year + "-" + month + "-" + day + " " + time;

            TimeZone.ToString().Substring(1, 4);
            DateTimeZone = newDay + " " + TimeZone;
        }
        /// <summary>
        /// Assumes the main page is a NavigationPage showing a MasterDetailPage; setting
        /// IsPresented opens its side menu.
        /// </summary>
        void ImageButton_Clicked(object sender, System.EventArgs e)
        {
            ((Application.Current.MainPage as NavigationPage).CurrentPage as MasterDetailPage).IsPresented = true;
        }

        void NextDayBtn_Clicked(object sender, System.EventArgs e)
        {
            // Counts from today each time, so repeated taps keep producing tomorrow rather than
            // advancing further.
            AddNextDay();
        }

        void PreviousDay_Click(object sender, System.EventArgs e)
        {
        }
        void NextDayButton_Clicked(object sender, System.EventArgs e)
        {
        }
        void Menu_clicked(object sender, System.EventArgs e)
        {
        }
        public void Load()
        {


        }

        async void ImageButton_Clicked_1(object sender, System.EventArgs e)
        {
            // External mode hands the address to the system browser instead of an in-app view.
            await Browser.OpenAsync("https://elrevan.com/", BrowserLaunchMode.External);
        }

        async void ImageButton_Clicked_2(object sender, System.EventArgs e)
        {
            await Browser.OpenAsync("https://obralin.com/", BrowserLaunchMode.External);
        }

        void ImageButton_Clicked_3(object sender, System.EventArgs e)
        {

        }

        async void MainNext_Clicked(object sender, System.EventArgs e)
        {
        }
    }
}
