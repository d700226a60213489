/*
 * Offers an update. Update opens the Play Store page for the installed package name and closes the
 * popup; Later only closes it. Neither button saves the choice.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        public UpdateAppPopUp()
        {
            InitializeComponent();
        }

        async void btnUpdate_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("http://play.google.com/store/apps/details?id=" + Xamarin.Essentials.AppInfo.PackageName));
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void btnLater_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
