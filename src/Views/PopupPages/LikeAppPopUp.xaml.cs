/*
 * Shows a popup that asks whether the user likes the app and offers three answers. Every answer
 * first resets a stored like count, then closes this popup. "No" then opens a feedback popup,
 * "Yes" opens a rating popup, and "Can't Decide" opens nothing further.
 */
using Chogadia.Models;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LikeAppPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        public LikeAppPopUp()
        {
            InitializeComponent();
            LoadInterface();
        }

        public async Task LoadInterface()
        {
           // Labels are views, so their texts are set on the main thread.
           await Device.InvokeOnMainThreadAsync(() =>
            {
                lblHeading.Text = "Obralin Chogadia";
                lblSubheading.Text = "Do you like Obralin Chogadia?";
                btnYes.Text = "Yes";
                btnNo.Text = "No";
                btnCantDecide.Text = "Can't Decide";
            });
        }

        async void btnNo_Clicked(object sender, EventArgs e)
        {
           UpdateLikeCount();
            // This popup is closed first, so the feedback popup takes its place instead of
            // stacking above it.
            await PopupNavigation.Instance.PopAsync(true);
            await PopupNavigation.Instance.PushAsync(new SendFeedbackPopUp(), true); // send feedback
        }

        async void btnYes_Clicked(object sender, EventArgs e)
        {
            UpdateLikeCount();
            await PopupNavigation.Instance.PopAsync(true);
            await PopupNavigation.Instance.PushAsync(new RateAppPopUp (),true);  //Rate the app
        }

        async void btnCantDecide_Clicked(object sender, EventArgs e)
        {
            UpdateLikeCount();
            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Reads the stored like record and zeroes its like count, saving it back, only while the
        /// never-show flag is clear. With the flag set, nothing is written.
        /// </summary>
        void UpdateLikeCount()
        {
            var model = ApplikeModel.Get();
            if (!model.IsNeverShow)
            {
                model.LikeCount = 0;
                ApplikeModel.Update(model);
            }
        }
    }
}
