// Stand-in for DLToolkit.Forms.Controls.FlowListView: a ListView whose rows each hold
// FlowColumnCount cells, one per item of FlowItemsSource, made from FlowColumnTemplate.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(
            nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null, propertyChanged: Relayout);

        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(
            nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1, propertyChanged: Relayout);

        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(
            nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null, propertyChanged: Relayout);

        public static void Init()
        {
        }

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() =>
            {
                var row = new Grid { ColumnSpacing = 0 };
                row.BindingContextChanged += (sender, e) => FillRow(row);
                return new ViewCell { View = row };
            });
        }

        public IList FlowItemsSource
        {
            get => (IList)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        /// <summary>
        /// Rows are rebuilt only when one of the three properties is set. Adding to or removing
        /// from the list already in FlowItemsSource does nothing here, unlike the library, which
        /// follows the source's collection change notifications.
        /// </summary>
        static void Relayout(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (FlowListView)bindable;
            var items = list.FlowItemsSource?.Cast<object>().ToList();
            if (items == null || list.FlowColumnTemplate == null)
            {
                list.ItemsSource = null;
                return;
            }
            int columns = list.FlowColumnCount;
            list.ItemsSource = Enumerable.Range(0, (items.Count + columns - 1) / columns)
                .Select(r => items.Skip(r * columns).Take(columns).ToList()).ToList();
        }

        void FillRow(Grid row)
        {
            row.Children.Clear();
            row.ColumnDefinitions.Clear();
            if (!(row.BindingContext is List<object> items))
                return;
            for (int i = 0; i < FlowColumnCount; i++)
                row.ColumnDefinitions.Add(new ColumnDefinition());
            for (int i = 0; i < items.Count; i++)
            {
                var cell = (View)FlowColumnTemplate.CreateContent();
                cell.BindingContext = items[i];
                row.Children.Add(cell, i, 0);
            }
        }
    }
}
