/*
 * Checks the side menu's eight items, the question asked when back is pressed on the main screen,
 * and the update popup. Browser.OpenAsync and the share call print "[browser] uri" and "[share]
 * title: text url" lines, which is how these tests see links being opened. SetLaunches writes the
 * stored launch count straight into the app's database between runs, so the question's threshold
 * can be reached without many launches.
 */
using System;
using System.IO;
using System.Linq;
using Chogadia.Views.PopupPages;
using Rg.Plugins.Popup.Services;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Chogadia.Tests
{
    public class MenuAndPopupTests
    {
        [Fact]
        public void SideMenuItemsDoTheirJobs()
        {
            var phone = new Phone();
            phone.AtNoon();
            phone.Run(Phone.SaveLocation);
            var screens = phone.Run("menu", "2", "menu", "4", "menu", "5", "menu", "6", "menu", "7", "menu", "8",
                "menu", "3", "1 Great app", "3", "menu", "3", "3", "1", "2", "menu", "1");
            // The first two lines of the menu screen come before the items and are skipped.
            Assert.Equal(new[] { "[1] Change City", "[2] Rate Us", "[3] Send Feedback", "[4] Other Apps", "[5] Obralin Website", "[6] Youtube Page", "[7] Facebook Page", "[8] Share Application" },
                screens[1].Trim().Split('\n').Skip(2));
            // Rate Us opens the store page named by AppInfo.PackageName.
            Assert.Contains("[browser] http://play.google.com/store/apps/details?id=com.obralin.chogadia\n", screens[2]);
            Assert.Contains("[browser] https://play.google.com/store/apps/developer?id=", screens[4]);
            Assert.Contains("[browser] https://obralin.example/", screens[6]);
            Assert.Contains("[browser] https://www.youtube.com/", screens[8]);
            Assert.Contains("[browser] https://www.facebook.com/", screens[10]);
            // The shared message carries the title and text, and its URL line carries the store
            // link.
            Assert.Contains("[share] Obralin Chogadia: I liked this app", screens[12]);
            Assert.Contains("URL: https://play.google.com/store/apps/details?id=com.obralin.chogadia", screens[12]);
            Assert.Contains("Send Feedback", screens[14]);
            // "1 Great app" typed the feedback and "3" sent it as a mailto link with that body,
            // after which the main screen returned.
            Assert.Contains("[browser] mailto:", screens[16]);
            Assert.Contains("body=Great app", screens[16]);
            Assert.Contains("Sunrise", screens[16]);
            // Sending empty feedback shows this message and keeps the feedback page open, as
            // screens[20] shows, until "2" goes back to the main screen.
            Assert.Contains("Please write your feedback first", screens[19]);
            Assert.Contains("[3] Send", screens[20]);
            Assert.Contains("Sunrise", screens[21]);
            // Change City opens the city search with an empty field.
            Assert.Contains("search:  (Search City...)", screens[23]);
            // A run with no inputs is a fresh launch, and it too opens at the city search.
            Assert.Contains("Search City", phone.Run().Last());
        }

        /// <summary>
        /// Every applike row gets the given count.
        /// </summary>
        static void SetLaunches(Phone phone, int count)
        {
            using var db = new SQLiteConnection(Path.Combine(phone.Data, "Chogadia.db3"));
            db.Execute("UPDATE applike SET likeCount = ?", count);
        }

        [Fact]
        public void BackOnTheMainScreenAsksForALikeAfterSixLaunchesElseCloses()
        {
            var phone = new Phone();
            phone.AtNoon();
            phone.Run(Phone.SaveLocation);
            // These runs are the second to fourth launches, and the back press below is the fifth,
            // which still closes without asking.
            for (int launch = 2; launch < 5; launch++)
                phone.Run();
            Assert.Contains("[closed]", phone.Run("back").Last());

            // On the sixth launch, back asks the question, "2" leads to the rating page, the next
            // "2" opens the store, and back then closes.
            var screens = phone.Run("back", "2", "2", "back");
            Assert.Contains("Do you like Obralin Chogadia?", screens[1]);
            Assert.Contains("Rate Obralin Chogadia", screens[2]);
            Assert.Contains("[browser] http://play.google.com/store/apps/details?id=com.obralin.chogadia", screens[3]);
            Assert.Contains("[closed]", screens[4]);
            // With the stored count at 9, back closes without asking.
            SetLaunches(phone, 9);
            Assert.Contains("[closed]", phone.Run("back").Last());

            // A new phone starts from an empty data folder.
            phone = new Phone();
            phone.AtNoon();
            phone.Run(Phone.SaveLocation);
            // Resetting the count to 5 brings the next launch back to the point where the question
            // first appeared.
            SetLaunches(phone, 5);
            // Here "1" leads to Send Feedback, and "2" on that page returns to the main screen.
            screens = phone.Run("back", "1", "2");
            Assert.Contains("Send Feedback", screens[2]);
            Assert.Contains("Sunrise", screens[3]);
            Assert.Contains("[closed]", phone.Run("back").Last());
            SetLaunches(phone, 5);
            // Here "3" dismisses the question back to the main screen, and the next back closes.
            screens = phone.Run("back", "3", "back");
            Assert.Contains("Sunrise", screens[2]);
            Assert.Contains("[closed]", screens[3]);
        }

        [Fact]
        public void UpdatePopupOpensTheStorePageOrCloses()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            Device.PlatformServices = new Host.PlatformServices(new Host.MainLoop());
            DependencyService.Register<ISystemResourcesProvider, Host.SystemResources>();
            Application.Current = new App();
            var screen = new Host.Screen();
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The push is not awaited; the popup goes onto MainPage's modal stack.
                PopupNavigation.Instance.PushAsync(new UpdateAppPopUp());
                screen.Print();
                screen.Do("2", null);
                Assert.Contains("[2] Update", output.ToString());
                // Choosing Update opens the store page as the very last output.
                Assert.EndsWith("[browser] http://play.google.com/store/apps/details?id=com.obralin.chogadia\n", output.ToString());
                // Either choice takes the popup off the modal stack.
                Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);

                PopupNavigation.Instance.PushAsync(new UpdateAppPopUp());
                screen.Print();
                screen.Do("1", null);
                Assert.Contains("[1] Later", output.ToString());
                Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
                // Only the Update choice printed a browser line, so Later opens nothing.
                Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("[browser]"));
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
