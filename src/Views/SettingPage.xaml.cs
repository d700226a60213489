/*
 * Shows a switch for each chogadia period and saves whether its alarm is on. The constructor reads
 * each switch's state from the ISQLite service, and the save handler writes them back under the
 * same period keys. It then confirms, closes the page and asks the ISetAlarm service to schedule
 * alarms.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Chogadia.Interfaces;

namespace Chogadia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPage : ContentPage
    {
        public SettingPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

                // Indexing [0] assumes every period key already has a stored row; an empty result
                // throws and the page is not built.
                Amritchecked.IsToggled = DependencyService.Get<ISQLite>().checkchogadiaalarm("Amrit")[0].ischecked;
                KalaLoss.IsToggled = DependencyService.Get<ISQLite>().checkchogadiaalarm("Kaal")[0].ischecked;
                Shubh.IsToggled = DependencyService.Get<ISQLite>().checkchogadiaalarm("Shubh")[0].ischecked;
                Rog.IsToggled = DependencyService.Get<ISQLite>().checkchogadiaalarm("Rog")[0].ischecked;
                Udveg.IsToggled = DependencyService.Get<ISQLite>().checkchogadiaalarm("Udveg")[0].ischecked;
                Chara.IsToggled = DependencyService.Get<ISQLite>().checkchogadiaalarm("Chara")[0].ischecked;
                // The stored key is spelled "Laabh", not "Labh"; it must match the key written on
                // save.
                Labh.IsToggled = DependencyService.Get<ISQLite>().checkchogadiaalarm("Laabh")[0].ischecked;
        }

        async void SettingSelected_clicked(object sender, EventArgs e)
        {
                DependencyService.Get<ISQLite>().setchogadiaalarm("Amrit", Amritchecked.IsToggled);
                DependencyService.Get<ISQLite>().setchogadiaalarm("Kaal", KalaLoss.IsToggled);
                DependencyService.Get<ISQLite>().setchogadiaalarm("Shubh", Shubh.IsToggled);
                DependencyService.Get<ISQLite>().setchogadiaalarm("Rog", Rog.IsToggled);
                DependencyService.Get<ISQLite>().setchogadiaalarm("Udveg", Udveg.IsToggled);
                DependencyService.Get<ISQLite>().setchogadiaalarm("Chara", Chara.IsToggled);
                DependencyService.Get<ISQLite>().setchogadiaalarm("Laabh", Labh.IsToggled);



            await DisplayAlert("Notification", " Your settings have  been saved", "ok");
            // PopAsync is not awaited, so alarm scheduling starts while the page is still closing,
            // after every setting has been written.
            Navigation.PopAsync();

            DependencyService.Get<ISetAlarm>().SetAlarmActivity();

        }

        private void Button_Clicked(object sender, EventArgs e)
        {
           
        }
    }
}
