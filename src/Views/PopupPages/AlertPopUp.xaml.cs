/*
 * Shows a popup whose two labels display the heading and subheading given to the constructor, and
 * closes it, animated, when the OK button is clicked.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertPopUp
    {
        public string Heading { get; set; }
        public string SubHeading { get; set; }

        public AlertPopUp(string heading, string subHeading)
        {
            Heading = heading;
            SubHeading = subHeading;
            InitializeComponent();
            // Runs after InitializeComponent, which creates the labels that Bind writes to.
            Bind();
        }


        void Bind()
        {
            HeadingLbl.Text = Heading;
            SubHeadingLbl.Text = SubHeading;
        }

        void btnOk_Clicked(object sender, EventArgs e)
        {
            // Removes the topmost popup from the popup stack.
            PopupNavigation.Instance.PopAsync(true);
        }

    }
}
