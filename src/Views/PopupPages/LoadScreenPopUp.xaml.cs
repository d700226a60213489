/*
 * Defines a popup page from the Rg.Plugins.Popup library, with its content declared in the paired
 * XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadScreenPopUp : PopupPage
    {
        public LoadScreenPopUp()
        {
            // Builds the controls declared in the XAML, which the XamlCompilation attribute
            // compiles at build time.
            InitializeComponent();
        }
    }
}
