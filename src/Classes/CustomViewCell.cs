/*
 * Adds a bindable SelectedItemBackgroundColor to a Xamarin.Forms ViewCell, so the value can be set
 * by binding or style; the cell's own code never reads it.
 */
using Xamarin.Forms;

namespace Chogadia.Classes
{
    public class CustomViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedItemBackgroundColorProperty =
            BindableProperty.Create("SelectedItemBackgroundColor", typeof(Color), typeof(CustomViewCell), null);

        public Color SelectedItemBackgroundColor
        {
            get { return (Color)GetValue(SelectedItemBackgroundColorProperty); }
            set { SetValue(SelectedItemBackgroundColorProperty, value); }
        }
    }
}
