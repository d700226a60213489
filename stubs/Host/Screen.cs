// The phone's display and touch: prints the shown page as text, one line a label or target, and
// carries out the typed commands on the targets it numbered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Host
{
    public class Screen
    {
        readonly List<Action<string>> targets = new List<Action<string>>();
        readonly List<(View view, SwipeGestureRecognizer swipe)> swipes = new List<(View, SwipeGestureRecognizer)>();
        readonly HashSet<DatePicker> pickers = new HashSet<DatePicker>();
        readonly HashSet<DatePicker> openPickers = new HashSet<DatePicker>();
        readonly HashSet<Page> enabledPages = new HashSet<Page>();
        List<string> lines;

        static Page MainPage => Application.Current.MainPage;

        static IReadOnlyList<Page> Popups => MainPage.Navigation.ModalStack;

        /// <summary>The page a phone would show, leaving out popups.</summary>
        static Page Inner(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    return Inner(navigation.Navigation.NavigationStack.Last());
                case MasterDetailPage menu:
                    return menu.IsPresented ? menu.Master : Inner(menu.Detail);
                default:
                    return page;
            }
        }

        static MasterDetailPage Menu(Page page) =>
            page is NavigationPage navigation ? Menu(navigation.Navigation.NavigationStack.Last()) : page as MasterDetailPage;

        public int EnablePages()
        {
            var pages = new List<Page>(Popups);
            var queue = new Queue<Page>(new[] { MainPage });
            while (queue.Count > 0)
            {
                var page = queue.Dequeue();
                pages.Add(page);
                if (page is NavigationPage navigation)
                    foreach (var child in navigation.Navigation.NavigationStack) queue.Enqueue(child);
                if (page is MasterDetailPage menu)
                {
                    queue.Enqueue(menu.Master);
                    if (menu.Detail != null) queue.Enqueue(menu.Detail);
                }
            }
            int enabled = 0;
            foreach (var page in pages.Where(p => enabledPages.Add(p)))
            {
                page.IsPlatformEnabled = true;
                enabled++;
            }
            return enabled;
        }

        /// <summary>
        /// Only label texts and touch targets are printed. Images, colors and layout are left out,
        /// except that yellow label text and dark row backgrounds are marked.
        /// </summary>
        public void Print()
        {
            targets.Clear();
            swipes.Clear();
            lines = new List<string>();
            Page page = Popups.Count > 0 ? Popups.Last() : Inner(MainPage);
            if (NavigationPage.GetTitleView(page) is View titleView)
                Walk(titleView);
            if (page is ContentPage content && content.Content != null)
                Walk(content.Content);
            Console.WriteLine("----");
            foreach (var line in lines)
                Console.WriteLine(line);
        }

        void Target(string text, Action<string> action)
        {
            targets.Add(action);
            lines.Add($"[{targets.Count}] {text}");
        }

        static string Text(Label label) =>
            string.IsNullOrWhiteSpace(label.Text) ? null : label.Text.Trim() + (label.TextColor == Color.Yellow ? " (yellow)" : "");

        /// <summary>The texts of the visible labels inside a view, on one line.</summary>
        static string Texts(Element element)
        {
            var texts = new List<string>();
            void Collect(Element e)
            {
                if (e is VisualElement v && !v.IsVisible) return;
                if (e is Label label && Text(label) != null) texts.Add(Text(label));
                foreach (var child in Children(e)) Collect(child);
            }
            Collect(element);
            return string.Join(" ", texts);
        }

        static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case Grid grid:
                    return grid.Children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn);
                case Layout<View> layout:
                    return layout.Children;
                case ContentView view:
                    return view.Content != null ? new[] { view.Content } : new View[0];
                case ScrollView scroll:
                    return new[] { scroll.Content };
                default:
                    return new Element[0];
            }
        }

        static bool HasTarget(Element element) =>
            element is Button || element is ImageButton || element is Switch || element is InputView || element is SearchBar ||
            element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ||
            Children(element).Any(HasTarget);

        void Walk(Element element)
        {
            // A date picker prints nothing until focus is asked for it. Then it shows as a target
            // that takes the new date as yyyy-MM-dd text, where a phone opens a calendar dialog.
            // Giving no text leaves the dialog open.
            if (element is DatePicker picker)
            {
                if (pickers.Add(picker))
                    picker.FocusChangeRequested += (sender, e) =>
                    {
                        e.Result = true;
                        openPickers.Add(picker);
                    };
                if (openPickers.Contains(picker))
                    Target("date dialog: " + picker.Date.ToString("yyyy-MM-dd"), text =>
                    {
                        if (text == null) return;
                        openPickers.Remove(picker);
                        picker.Date = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    });
                return;
            }
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            if (element is View withGestures)
                foreach (var swipe in withGestures.GestureRecognizers.OfType<SwipeGestureRecognizer>())
                    swipes.Add((withGestures, swipe));
            switch (element)
            {
                case Label label:
                    if (Text(label) != null) lines.Add(Text(label));
                    return;
                case Button button:
                    Target(button.Text, _ => button.SendClicked());
                    return;
                case ImageButton imageButton:
                    Target(System.IO.Path.GetFileNameWithoutExtension((imageButton.Source as FileImageSource)?.File ?? "image"), _ => imageButton.SendClicked());
                    return;
                case Switch toggle:
                    // A tap flips the switch directly, without any slide or animation.
                    Target(toggle.IsToggled ? "on" : "off", _ => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case SearchBar search:
                    Target($"search: {search.Text} ({search.Placeholder})", text =>
                    {
                        if (text == null) search.OnSearchButtonPressed();
                        else search.Text = text;
                    });
                    return;
                case InputView input:
                    Target("text: " + input.Text, text =>
                    {
                        if (text != null) input.Text = text;
                    });
                    return;
                case ListView list:
                    WalkRows(list);
                    return;
            }
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
            {
                Target(Texts(element), _ => tap.SendTapped((View)element));
                return;
            }
            if (element is StackLayout row && row.Orientation == StackOrientation.Horizontal && !HasTarget(row))
            {
                string texts = Texts(row);
                if (texts != "") lines.Add(texts);
                return;
            }
            foreach (var child in Children(element))
                Walk(child);
        }

        void WalkRows(ListView list)
        {
            var rows = list.TemplatedItems;
            for (int i = 0; i < rows.Count; i++)
            {
                if (!(rows[i] is ViewCell cell) || cell.View == null)
                    continue;
                if (HasTarget(cell.View))
                {
                    Walk(cell.View);
                    continue;
                }
                foreach (var swipe in cell.View.GestureRecognizers.OfType<SwipeGestureRecognizer>())
                    swipes.Add((cell.View, swipe));
                int index = i;
                bool highlighted = cell.View.BackgroundColor != Color.Default && cell.View.BackgroundColor.Luminosity < 0.5;
                // A row with no buttons or other targets inside becomes one target that reports a
                // row tap, as touching the row would.
                Target(Texts(cell.View) + (highlighted ? " (highlighted)" : ""), _ => list.NotifyRowTapped(index, cell));
            }
        }

        public void Do(string command, string argument)
        {
            switch (command)
            {
                case "back":
                    if (Popups.Count > 0)
                    {
                        if (!Popups.Last().SendBackButtonPressed())
                            MainPage.Navigation.PopModalAsync();
                    }
                    else if (Menu(MainPage) is MasterDetailPage open && open.IsPresented)
                        open.IsPresented = false;
                    else
                    {
                        // The shown page first: Xamarin.Forms without a platform leaves
                        // NavigationPage.CurrentPage behind after a push from a constructor.
                        var page = Inner(MainPage);
                        if (page.SendBackButtonPressed())
                            return;
                        if (page.Parent is NavigationPage navigation && navigation.Navigation.NavigationStack.Count > 1)
                            navigation.Navigation.PopAsync();
                        else
                            Device.PlatformServices.QuitApplication();
                    }
                    return;
                case "menu":
                    var menu = Menu(MainPage);
                    if (menu != null) menu.IsPresented = !menu.IsPresented;
                    return;
                case "swipe":
                    var direction = argument == "left" ? SwipeDirection.Left : SwipeDirection.Right;
                    // A swipe goes to the first recognizer of that direction on the page printed
                    // last, not to the view under a finger. With none found, nothing happens.
                    var found = swipes.FirstOrDefault(s => s.swipe.Direction == direction);
                    found.swipe?.SendSwiped(found.view, direction);
                    return;
            }
            if (int.TryParse(command, out int number) && number >= 1 && number <= targets.Count)
                targets[number - 1](argument);
            else
                Console.WriteLine("[host] unknown command: " + command);
        }
    }
}
