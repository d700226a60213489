/*
 * Asks the user to rate the app. Rate now opens the Play Store page for the installed package,
 * sets ApplikeModel.IsNeverShow, saves it and closes the popup. Later only closes it.
 */
using System;
using Chogadia.Models;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RateAppPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        public RateAppPopUp()
        {
            InitializeComponent();
        }

        async void btnRateNow_Clicked(object sender, EventArgs e)
        {
            // OpenUri does not wait for the store, so the flag is saved whether or not a rating is
            // given.
            Device.OpenUri(new Uri("http://play.google.com/store/apps/details?id=" + Xamarin.Essentials.AppInfo.PackageName));
            // Once rated, the like popup is not shown again.
            var model = ApplikeModel.Get();
            model.IsNeverShow = true;
            ApplikeModel.Update(model);
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void btnLater_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
