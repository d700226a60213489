/*
 * Full-screen page with no navigation bar whose button handler re-checks connectivity, then swaps
 * itself in the navigation stack for either SideBar or a fresh copy of itself.
 */
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NointernetPage : ContentPage
    {
        public NointernetPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

        }

        private void checkinternet_Click(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                Navigation.PushAsync(new SideBar());
                // Removing this page after the push keeps it off the back stack.
                Navigation.RemovePage(this);
            }
            else
            {
                // Still offline: a new instance replaces this one, so repeated taps never stack up
                // pages.
                Navigation.PushAsync(new NointernetPage());
                Navigation.RemovePage(this);
            }
        }
    }
}
