/*
 * Lets the user choose a location, either by searching cities through the ISQLite service or by
 * reading the device position, and stores the chosen latitude, longitude, time zone and current
 * date in Global.chogadia. When ISQLite reports an existing user, the constructor skips the page
 * entirely and goes to UserContentPage. The search handlers fill CityList with matches. Tapping a
 * match loads its details through GetData and swaps the list for SubmenuGrid. Submit and the
 * location button both set the date and time zone and call SaveDelete before UserContentPage is
 * created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chogadia.Models;
using Chogadia.Interfaces;
using Xamarin.Forms;


using Xamarin.Forms.Xaml;


namespace Chogadia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCityPage : ContentPage
    {
      
    

        
      
        /// <summary>
        /// Raw rows from the last lookup, replaced by every search and by GetData.
        /// </summary>
        List<GetDirection> Enteries = new List<GetDirection>();

        public SelectCityPage()
        {
            if (DependencyService.Get<ISQLite>().IsUserexist() == true)
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                GetTodayDate();
                GetTimeZone();
                // The push is started without awaiting, and this page is then removed from the
                // stack, so going back cannot return to it.
                Navigation.PushAsync(new UserContentPage(), false);
                Navigation.RemovePage(this);
            }
            else
            {
                InitializeComponent();

                // A new user starts with the details grid hidden and only the city list showing.
                SubmenuGrid.IsVisible = false;
                CityList.IsVisible = true;
                NavigationPage.SetHasNavigationBar(this, false);

            
            
            }
        }
        /// <summary>
        /// Back replaces this page with a fresh SelectCityPage, and returning true stops the
        /// default back navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {


            Navigation.PushAsync(new SelectCityPage());
            Navigation.RemovePage(this);
            return true;

        }

        /// <summary>
        /// Each text change shows the list again, but the query runs only for non-whitespace text,
        /// so clearing the box leaves the previous results in CityList.
        /// </summary>
        private void Searchboxtxtbox_TextChanged(object sender, TextChangedEventArgs e)
        {

            SubmenuGrid.IsVisible = false;
            CityList.IsVisible = true;
            checkgrid.IsVisible = true;
          
            if (!string.IsNullOrWhiteSpace(Searchboxtxtbox.Text))
            {
                Enteries = DependencyService.Get<ISQLite>().FindDirection(Searchboxtxtbox.Text);
                List<GetDirection> newEnteries = new List<GetDirection>();
                foreach (GetDirection i in Enteries)
                {
                    // Copies each match so that CountryID holds the name from GetCountryName
                    // instead of the numeric id, which costs one lookup per match.
                    newEnteries.Add(new GetDirection
                    {
                        name         = i.name,
                        id           = i.id,
                        CountryID    = DependencyService.Get<ISQLite>().GetCountryName(Convert.ToInt32(i.CountryID))
                    }
                    );

                }
                CityList.ItemsSource = newEnteries;
            }
        }

        /// <summary>
        /// Runs the same query as the text handler when the search key is pressed, without changing
        /// which grids are visible.
        /// </summary>
        private void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Searchboxtxtbox.Text))
            {
                Enteries = DependencyService.Get<ISQLite>().FindDirection(Searchboxtxtbox.Text);


                List<GetDirection> newEnteries = new List<GetDirection>();
                foreach (GetDirection i in Enteries)
                {
                   newEnteries.Add(new GetDirection
                    {
                        name         = i.name,
                        id           = i.id,
                        CountryID    = DependencyService.Get<ISQLite>().GetCountryName(Convert.ToInt32(i.CountryID))
                    }
                    );

                }
                CityList.ItemsSource = newEnteries;

            }
        }

        /// <summary>
        /// GetDirectionById returns a list, and each row overwrites the labels and Global.chogadia,
        /// so the last row wins and an empty result changes nothing.
        /// </summary>
        public void GetData(Int32 index)
        {

            Enteries = DependencyService.Get<ISQLite>().GetDirectionById(index);
            foreach (GetDirection i in Enteries)
            {
                // Setting Text raises Searchboxtxtbox_TextChanged, which searches again for the
                // city name.
                Searchboxtxtbox.Text = i.name;
               
                Global.chogadia.city = i.name;
                Latitudedirectionlbl.Text = i.latDir;

                Latitudelbl.Text = i.latitude;
                Global.chogadia.Latitude = Convert.ToDouble(i.latitude);

                Longitudedirectionlbl.Text = i.longDir;

                Longitudelbl.Text = i.longitude;

                Global.chogadia.Logitude = Convert.ToDouble(i.longitude);
                TimeZonelbl.Text = i.gmtdiff;

                Global.chogadia.Timezone = i.gmtdiff;
            }
        }

        private void OnTapped(object sender, EventArgs e)
        {
            var stackLayout = (StackLayout)sender;
            // The tapped layout's ClassId carries the city id as text, and Convert.ToInt32 throws
            // if that text is not numeric.
            int cityId = Convert.ToInt32(stackLayout.ClassId);
            // GetData writes the search text, whose TextChanged shows the list again, so the
            // details are shown after it.
            GetData(cityId);
            checkgrid.IsVisible = false;
            SubmenuGrid.IsVisible = true;
            CityList.IsVisible = false;


        }
        public  static void GetTodayDate()
        {
            
            Global.chogadia.DateTimenow = DateTime.Now;

        }

        /// <summary>
        /// Builds an "hh.mm" string from the device offset. For example, +05:30 gives Duration
        /// "05:30:00", so the hours are "05" and the minutes "30", giving "05.30". An offset of
        /// -03:00 gives "-03.00", because Duration drops the sign and it is added back.
        /// </summary>
        public static void GetTimeZone()
        {
            TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
            string duration = offset.Duration().ToString();
            // The fixed positions rely on TimeSpan's "hh:mm:ss" text, which holds for offsets
            // under one day.
            string hours = duration.Substring(0, 2);
            string minutes = duration.Substring(3, 2);
            Global.chogadia.Timezone = (offset < TimeSpan.Zero ? "-" : "") + hours +"."+ minutes;
            

        }

        private async void Submit_Clicked(object sender, EventArgs e)
        {

            GetTodayDate();
            // This runs after GetData, so the city's gmtdiff in Global.chogadia.Timezone is
            // replaced by the device offset.
            GetTimeZone();
            DependencyService.Get<ISQLite>().SaveDelete();
            await Navigation.PushAsync(new UserContentPage(), false);

            Navigation.RemovePage(this);



        }

        /// <summary>
        /// The casts assume MainPage is a NavigationPage whose current page is a MasterDetailPage.
        /// Otherwise a NullReferenceException is thrown.
        /// </summary>
        private void Menu_Clicked(object sender, EventArgs e)
        {
            ((Application.Current.MainPage as NavigationPage).CurrentPage as MasterDetailPage).IsPresented = true;
        }

        private async void GetLocation_Click(object sender, EventArgs e)
        {
            try
            {
                var status = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Location);
                // After a refusal the permission is requested once more, but even if it is then
                // granted, no position is read in this call, so the user must tap again.
                if (status[Plugin.Permissions.Abstractions.Permission.Location] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    await DisplayAlert("Location Denied", "Please grant the location permission from setting", "OK");

                    status = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Location);
                    if (status[Plugin.Permissions.Abstractions.Permission.Location] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await DisplayAlert("Location Denied", "Sorry we couldn't load", "OK");
                    }

                }

                else
                {
                    var location = await Xamarin.Essentials.Geolocation.GetLocationAsync(new Xamarin.Essentials.GeolocationRequest(
                           Xamarin.Essentials.GeolocationAccuracy.Medium
                        )
                    );


                    // When no position is returned, a fresh SelectCityPage is pushed on top, and
                    // this page stays on the stack.
                    if (location != null)
                    {

                        // The device coordinates go straight into Global.chogadia, and the city
                        // and its labels are left as they were.
                        Global.chogadia.Latitude = location.Latitude;


                        Global.chogadia.Logitude = location.Longitude;



                        GetTodayDate();
                        GetTimeZone();
                        DependencyService.Get<ISQLite>().SaveDelete();
                        await Navigation.PushAsync(new UserContentPage());

                        Navigation.RemovePage(this);
                    }
                    else
                    {
                        await DisplayAlert("Error", "Unable to fetch location please add manually.", "OK");
                        await Navigation.PushAsync(new SelectCityPage());
                    }

                }



            }

            catch (Xamarin.Essentials.FeatureNotSupportedException fnsEx)
            {
                // Every catch shows an alert and pushes a fresh SelectCityPage without removing
                // this one.
                await DisplayAlert("fnsEx, ", "This Feature  is not supported", "ok");
                await Navigation.PushAsync(new SelectCityPage());


            }
            catch (Xamarin.Essentials.PermissionException pEx)
            {
                await DisplayAlert("pEx, ", "permission  denied  Select city manually", "ok");
                await Navigation.PushAsync(new SelectCityPage());


            }
            catch (Exception ex)
            {
                await DisplayAlert("pEx, ", " Unable to Fetch location", "ok");
                await Navigation.PushAsync(new SelectCityPage());



            }

          

        }
    }
}
