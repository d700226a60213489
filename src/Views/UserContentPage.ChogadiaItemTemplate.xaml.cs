/*
 * Builds the data template for rows in a list of day periods. Each row is a ViewCell whose grid
 * puts the period's name and icon on a colored block in the left column, and its start and end
 * times in the right column. Every shown value comes from a binding to the row item, so the
 * template keeps no state of its own. Swipes on a row call the page's PreviousDay_Click and
 * NextDay_Clicked handlers, so the day can be changed from the list itself.
 */
using Chogadia;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Chogadia.Views
{
    public partial class UserContentPage : ContentPage
    {
        private DataTemplate CreateChogadiaItemTemplate()
        {
            // The factory lambda runs for each cell the list creates, so each cell gets its own
            // grid, labels and gesture recognizers, and nothing is shared between rows.
            return new DataTemplate(() =>
            {
                var rowGrid = new Grid
                {
                    Padding = new Thickness(0),
                    RowSpacing = 0,
                    Margin = new Thickness(0)
                };
                // The row background binds to "chogadiachecedcolor", while the name block binds
                // "ChogadiaColor" on its own. The name block therefore covers the row color in
                // column 0, and the row color shows only behind the times.
                rowGrid.SetBinding(VisualElement.BackgroundColorProperty, "chogadiachecedcolor");

                // A left swipe goes to PreviousDay_Click and a right swipe to NextDay_Clicked. The
                // handlers are added per cell, and nothing here removes them.
                var swipeLeft = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
                swipeLeft.Swiped += PreviousDay_Click;
                rowGrid.GestureRecognizers.Add(swipeLeft);

                var swipeRight = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
                swipeRight.Swiped += NextDay_Clicked;
                rowGrid.GestureRecognizers.Add(swipeRight);

                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
                // Both columns are 2*, so they split the width evenly. For example, a 360 wide row
                // gives 180 to each column.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                // Name and icon of the period
                var nameGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Padding = new Thickness(0)
                };
                Grid.SetColumn(nameGrid, 0);
                nameGrid.SetBinding(VisualElement.BackgroundColorProperty, "ChogadiaColor");
                // The 2* and * columns give the name two thirds of the block and the icon one
                // third. For example, 180 splits into 120 and 60.
                nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White
                };
                nameLabel.SetBinding(Label.TextProperty, "Choghadia");
                Grid.SetColumn(nameLabel, 0);
                Grid.SetRow(nameLabel, 0);
                nameGrid.Children.Add(nameLabel);

                var iconLayout = new StackLayout { Padding = new Thickness(10) };
                Grid.SetColumn(iconLayout, 1);
                var icon = new Image
                {
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.End
                };
                icon.SetBinding(Image.SourceProperty, "Choghadiaicon");
                iconLayout.Children.Add(icon);
                nameGrid.Children.Add(iconLayout);

                rowGrid.Children.Add(nameGrid);

                // Start and end time of the period
                var timeLayout = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0)
                };
                Grid.SetColumn(timeLayout, 1);
                Grid.SetRow(timeLayout, 0);

                // The local helper gives every time-row label the same binding to
                // "Chogadiatextcolor", so the spaces and "to" keep the same color as the times.
                Label CreateTimeLabel(double fontSize)
                {
                    var label = new Label
                    {
                        FontSize = fontSize,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    label.SetBinding(Label.TextColorProperty, "Chogadiatextcolor");
                    return label;
                }

                var startLabel = CreateTimeLabel(14);
                startLabel.SetBinding(Label.TextProperty, "StartTime");
                timeLayout.Children.Add(startLabel);

                // The spaces are separate labels because the layout's Spacing is 0. Without them
                // the times would touch "to".
                var firstSpace = CreateTimeLabel(14);
                firstSpace.Text = " ";
                timeLayout.Children.Add(firstSpace);

                // The "to" label uses font size 16, while the times and spaces use 14.
                var toLabel = CreateTimeLabel(16);
                toLabel.Text = "to";
                timeLayout.Children.Add(toLabel);

                var secondSpace = CreateTimeLabel(14);
                secondSpace.Text = " ";
                timeLayout.Children.Add(secondSpace);

                var endLabel = CreateTimeLabel(14);
                endLabel.SetBinding(Label.TextProperty, "EndTime");
                timeLayout.Children.Add(endLabel);

                rowGrid.Children.Add(timeLayout);

                return new ViewCell { View = rowGrid };
            });
        }
    }
}
