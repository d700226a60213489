/*
 * Builds a list item template in which each item is a centered label showing the item's Name in
 * its Color, wrapped in a layout that carries the item's ID and routes single taps to
 * weekday_clicked.
 */
using Chogadia.Classes;
using Chogadia.ViewsModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views
{
    public partial class UserContentPage : ContentPage
    {
        private DataTemplate CreateWeekdayTemplate()
        {
            // The factory runs once per displayed item, so each item gets its own label, tap
            // recognizer and layout.
            return new DataTemplate(() =>
            {
                var weekdayLabel = new Label
                {
                    StyleId = "TodaysDaylbl",
                    FontSize = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                weekdayLabel.SetBinding(Label.TextColorProperty, "Color");
                weekdayLabel.SetBinding(Label.TextProperty, "Name");

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tapGesture.Tapped += weekday_clicked;

                var container = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(1, 0)
                };
                // Binding ClassId to ID lets the tap handler, whose sender is this layout, tell
                // which item was tapped.
                container.SetBinding(Element.ClassIdProperty, "ID");
                container.GestureRecognizers.Add(tapGesture);
                container.Children.Add(weekdayLabel);

                return container;
            });
        }
    }
}
