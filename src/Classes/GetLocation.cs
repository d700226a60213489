/*
 * Requests one medium-accuracy device position and copies it into this class's static fields and
 * into the shared Global.chogadia state. When no position comes back or an exception occurs, it
 * shows alerts. Except after a NullReferenceException, it then opens location settings through the
 * ILocSettings dependency service.
 */
using System;
using Xamarin.Essentials;
using Chogadia.Models;
using Xamarin.Forms;
using Chogadia.Interfaces;

namespace Chogadia.Classes
{
    public class GetLocation 
    {
        public static double longitude;
        public static double latitude;

        /// <summary>
        /// Being async void, it cannot be awaited, so code that reads Global.chogadia.Latitude
        /// right after the call may still see the previous values.
        /// </summary>
        public static async void GetuserLocationAsync()
        {
            try
            {
                var request = new GeolocationRequest(GeolocationAccuracy.Medium);
                var location = await Geolocation.GetLocationAsync(request);

                if (location != null)
                {
                    longitude = location.Longitude;
                    latitude = location.Latitude;

                    Global.chogadia.Logitude = longitude;
                    Global.chogadia.Latitude = latitude;
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Message", "GPS Not Available", "Ok");
                    DependencyService.Get<ILocSettings>().OpenSettings();
                }
            }
            catch (System.NullReferenceException)
            {
                await Application.Current.MainPage.DisplayAlert("Location Denied", "Can not continue, try again.", "OK");
            }
            catch (System.Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Location Denied", ex.Message, "ok");
                await Application.Current.MainPage.DisplayAlert("Location Denied", "Can not continue, try again.", "OK");
                DependencyService.Get<ILocSettings>().OpenSettings();
            }
        }

    }

}
