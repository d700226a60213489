/*
 * Shows a popup page whose layout comes from its compiled XAML; the constructor only loads that
 * markup through InitializeComponent.
 */
using Plugin.Connectivity.Abstractions;
using Rg.Plugins.Popup.Pages;
using System.Net.Http;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadScreen : PopupPage
    {
        public LoadScreen()
        {
            InitializeComponent();
        }
    }
}
