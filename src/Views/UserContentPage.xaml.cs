/*
 * Shows the chogadia screen for one day, held in the shared Global.chogadia.DateTimenow, and lets
 * the user change that day with buttons, swipes, a date picker and a row of weekday tiles. Every
 * day change takes the same path: the new date is written into Global.chogadia.DateTimenow, then
 * FindData pushes a fresh UserContentPage and removes this one, so the new constructor fills its
 * labels from the shared date. The constructor first asks the ISQLite service whether a user is
 * stored and, if none is, replaces itself with SelectCityPage. The back button either offers a
 * rating popup or closes the app.
 */
using System;
using Chogadia.Interfaces;
using Chogadia.Models;
using Chogadia.Services;
using Chogadia.Views.PopupPages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserContentPage : ContentPage
    {
        /// <summary>
        /// Runs on every day change, because FindData builds a new instance instead of refreshing
        /// this one, so the labels are set only here, from whatever Global.chogadia holds at
        /// construction time.
        /// </summary>
        public UserContentPage()
        {
            InitializeComponent();
            WeekdayList.FlowColumnTemplate = CreateWeekdayTemplate();
            ChogadiaList.ItemTemplate = CreateChogadiaItemTemplate();

            // When no user is stored, the page pushes SelectCityPage, takes itself off the stack
            // and returns before any label reads Global.chogadia.
            if (!DependencyService.Get<ISQLite>().IsUserexist())
            {
                Navigation.PushAsync(new SelectCityPage());
                Navigation.RemovePage(this);
                return;
            }

            // Todaydate always shows the device's current date, while TodaysDatelbl shows the
            // selected day. After one NextDay tap, for example, Todaydate still shows today and
            // TodaysDatelbl shows tomorrow as weekday, day, month and year.
            Todaydate.Text = DateTime.Now.ToString("dd MMM yyyy");
            CurrentTiminglbl.Text = Global.chogadia.chogadiacurrenttime;
            TodaysDatelbl.Text = Global.chogadia.DateTimenow.ToString("ddd,dd MMM yyyy");
        }


        /// <summary>
        /// Reloads the screen by pushing a new page without animation and removing this one.
        /// Callers must update Global.chogadia.DateTimenow before calling, because the new page
        /// reads the date from there.
        /// </summary>
        public async System.Threading.Tasks.Task FindData(DateTime date)
        {
            // The push comes first, so this page is removed only once its replacement is on the
            // stack.
            await Navigation.PushAsync(new UserContentPage(), false);
            Navigation.RemovePage(this);
        }

        /// <summary>
        /// Returning true marks the back press as handled, so Xamarin.Forms does not pop the page
        /// itself.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var appLike = ApplikeModel.Get();

            // The rating popup appears once LikeCount reaches 6 while IsNeverShow is false. With
            // LikeCount 5 the app closes with a toast; with LikeCount 6 LikeAppPopUp is shown
            // instead.
            if (!appLike.IsNeverShow && appLike.LikeCount >= 6)
            {
                PopupNavigation.Instance.PushAsync(new LikeAppPopUp(), true);
            }
            else
            {
                DependencyService.Get<ISQLite>().CloseAppWithToast();
            }
            return true;
        }

        /// <summary>
        /// Moves the shared date back one day and then rebuilds the page. The swipe overload
        /// further down has the same body.
        /// </summary>
        async void PreviousDay_Click(System.Object sender, System.EventArgs e)
        {
            var date = Global.chogadia.DateTimenow;
            date = date.AddDays(-1);
            Global.chogadia.DateTimenow = date;
            await FindData(date);
        }

        /// <summary>
        /// Moves the shared date forward one day and then rebuilds the page.
        /// </summary>
        async void NextDay_Clicked(System.Object sender, System.EventArgs e)
        {
            var date = Global.chogadia.DateTimenow;
            date = date.AddDays(1);
            Global.chogadia.DateTimenow = date;
            await FindData(date);
        }
        void Calandar_Clicked(System.Object sender, System.EventArgs e)
        {
            // Focusing Calandarlbl brings up its date chooser, and a chosen date arrives in
            // Calandarlbl_DateSelected.
            Calandarlbl.Focus();
        }

        async void Calandarlbl_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {

            // LoadScreen is shown before the page swap and popped after it. The pop is not
            // awaited, so the handler can finish while the popup is still closing.
            await PopupNavigation.Instance.PushAsync(new LoadScreen(), true);
            Global.chogadia.DateTimenow = Calandarlbl.Date;
            await FindData(Calandarlbl.Date);
            _ = PopupNavigation.Instance.PopAsync();
        }

        async void Information_Clicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new SettingPage());
        }

        void Show_Menu(System.Object sender, System.EventArgs e)
        {

        }

        void SwipeGestureRecognizer_Swiped(System.Object sender, Xamarin.Forms.SwipedEventArgs e)
        {

        }

        /// <summary>
        /// Swipe overload that takes SwipedEventArgs; like the button handler, it moves forward one
        /// day.
        /// </summary>
        async void NextDay_Clicked(System.Object sender, Xamarin.Forms.SwipedEventArgs e)
        {
            var date = Global.chogadia.DateTimenow;
            date = date.AddDays(1);
            Global.chogadia.DateTimenow = date;
            await FindData(date);
        }

        /// <summary>
        /// Swipe overload that moves back one day, matching the button handler of the same name.
        /// </summary>
        async void PreviousDay_Click(System.Object sender, Xamarin.Forms.SwipedEventArgs e)
        {
            var date = Global.chogadia.DateTimenow;
            date = date.AddDays(-1);
            Global.chogadia.DateTimenow = date;
            await FindData(date);
        }
        /// <summary>
        /// Jumps to the tapped day within the current Monday-to-Sunday week. Tiles are numbered 1
        /// for Monday through 7 for Sunday, and each case adds tile minus the current weekday's
        /// position. On a Wednesday (position 3), tile 6 adds 3 days to reach Saturday, and tile 1
        /// adds -2 to reach Monday.
        /// </summary>
        async void weekday_clicked(System.Object sender, System.EventArgs e)
        {
            // A null ClassId converts to 0, and a non-numeric one throws FormatException. A tile
            // outside 1 to 7 changes no date, but the matching case still calls FindData, so the
            // same day is reloaded.
            int tile = Convert.ToInt32(((StackLayout)sender).ClassId);

            // Matching on the names is culture-independent, because an enum's ToString returns its
            // English member name.
            switch (Global.chogadia.DateTimenow.DayOfWeek.ToString())
            {
                case "Monday":
                    // Monday is position 1 and has no tile 1 branch; tile 1 leaves the date
                    // unchanged, which is already correct.
                    if (tile == 2)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(1);
                    if (tile == 3)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(2);
                    if (tile == 4)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(3);
                    if (tile == 5)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(4);
                    if (tile == 6)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(5);
                    if (tile == 7)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(6);
                    // A fresh page replaces this one, as on the other day changes, so its
                    // constructor reads the updated Global.chogadia.DateTimenow.
                    await FindData(Global.chogadia.DateTimenow);
                    break;
                // Tuesday is position 2, so the offsets run from -1 for tile 1 to +5 for tile 7.
                case "Tuesday":
                    if (tile == 1)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-1);
                    if (tile == 3)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(1);
                    if (tile == 4)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(2);
                    if (tile == 5)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(3);
                    if (tile == 6)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(4);
                    if (tile == 7)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(5);
                    await FindData(Global.chogadia.DateTimenow);
                    break;
                // Wednesday is position 3, so tile 3 adds 0 and leaves the date unchanged.
                case "Wednesday":
                    if (tile == 1)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-2);
                    if (tile == 2)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-1);
                    if (tile == 3)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(0);
                    if (tile == 4)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(1);
                    if (tile == 5)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(2);
                    if (tile == 6)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(3);
                    if (tile == 7)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(4);
                    await FindData(Global.chogadia.DateTimenow);
                    break;
                case "Thursday":
                    if (tile == 1)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-3);
                    if (tile == 2)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-2);
                    if (tile == 3)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-1);
                    if (tile == 4)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(0);
                    if (tile == 5)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(1);
                    if (tile == 6)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(2);
                    if (tile == 7)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(3);
                    await FindData(Global.chogadia.DateTimenow);
                    break;
                // Friday is position 5: tile 1 subtracts 4 days to reach Monday, and tile 7 adds 2
                // to reach Sunday.
                case "Friday":
                    if (tile == 1)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-4);
                    if (tile == 2)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-3);
                    if (tile == 3)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-2);
                    if (tile == 4)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-1);
                    if (tile == 5)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(0);
                    if (tile == 6)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(1);
                    if (tile == 7)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(2);
                    await FindData(Global.chogadia.DateTimenow);
                    break;
                case "Saturday":
                    if (tile == 1)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-5);
                    if (tile == 2)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-4);
                    if (tile == 3)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-3);
                    if (tile == 4)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-2);
                    if (tile == 5)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-1);
                    if (tile == 6)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(0);
                    if (tile == 7)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(1);
                    await FindData(Global.chogadia.DateTimenow);
                    break;
                // Sunday is the last position, so each tile moves the date back or leaves it
                // alone; tile 1 subtracts 6 days to reach the Monday before.
                case "Sunday":
                    if (tile == 1)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-6);
                    if (tile == 2)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-5);
                    if (tile == 3)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-4);
                    if (tile == 4)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-3);
                    if (tile == 5)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-2);
                    if (tile == 6)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(-1);
                    if (tile == 7)
                        Global.chogadia.DateTimenow = Global.chogadia.DateTimenow.AddDays(0);
                    await FindData(Global.chogadia.DateTimenow);
                    break;
            }

        }
    }
}
