/*
 * Collects feedback text and hands it to the phone's mail app as an escaped subject and body, then
 * closes. Blank text opens an alert popup instead.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFeedbackPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SendFeedbackPopUp()
        {
            InitializeComponent();
        }

        async void btnSend_Clicked(object sender, EventArgs e)
        {
            // Empty or whitespace-only text keeps this popup open with its text and pushes the
            // alert on top.
            if (string.IsNullOrWhiteSpace(FeedbackEditor.Text))
            {
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Send Feedback", "Please write your feedback first"), true);
                return;
            }
            // The feedback goes out through the phone's mail app.
            Device.OpenUri(new Uri("mailto:feedback@obralin.example?subject=" + Uri.EscapeDataString("Obralin Chogadia Feedback") + "&body=" + Uri.EscapeDataString(FeedbackEditor.Text)));
            // The popup closes once the mail app is asked to open; nothing here confirms that a
            // mail was sent.
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void btnCancel_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
