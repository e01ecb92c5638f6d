// Stand-in for the PrinceStars framework: the page with a title bar, content and bottom tabs.
namespace PrinceStars
{
    public class PrinceStarsPage : ContentPage
    {
        readonly Grid layout;
        readonly Label titleLabel;
        readonly HorizontalStackLayout titleButtons;
        readonly ActivityIndicator processing;
        readonly ContentView contentArea;
        readonly BottomTabs tabs = new BottomTabs();

        public PrinceStarsPage()
        {
            titleLabel = new Label { FontSize = 20, FontAttributes = FontAttributes.Bold, TextColor = Colors.White, VerticalTextAlignment = TextAlignment.Center };
            processing = new ActivityIndicator { Color = Colors.White, WidthRequest = 30, HeightRequest = 30, IsVisible = false };
            titleButtons = new HorizontalStackLayout { Spacing = 5 };
            var titleBar = new Grid
            {
                BackgroundColor = ThemeColours.Back(PrinceStarsTheme.BLUE),
                Padding = new Thickness(10, 5),
                ColumnSpacing = 5,
                ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) }
            };
            titleBar.Add(titleLabel, 0);
            titleBar.Add(processing, 1);
            titleBar.Add(titleButtons, 2);

            contentArea = new ContentView();
            layout = new Grid { RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) } };
            layout.Add(titleBar, 0, 0);
            layout.Add(contentArea, 0, 1);
            Content = layout;
        }

        public string TitleText
        {
            set
            {
                titleLabel.Text = value;
                Title = value;
            }
        }

        public BottomTabs GetTabsControl { get { return tabs; } }

        public void SetPageContent(View content)
        {
            contentArea.Content = content;
        }

        public void AddBottomTab(string text, string imageFile, AppPathType type = AppPathType.None)
        {
            // The tabs row exists only once a page has tabs.
            if (tabs.Count == 0)
            {
                layout.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
                layout.Add(tabs, 0, 2);
            }
            tabs.Add(text, imageFile);
        }

        public void AddTitlebarIconButton(PrinceStarsButton button)
        {
            titleButtons.Children.Add(button);
        }

        // Called from worker threads too; the indicator changes on the main thread.
        public void ShowProcessing()
        {
            MainThread.BeginInvokeOnMainThread(() => processing.IsVisible = processing.IsRunning = true);
        }

        public void StopProcessing()
        {
            MainThread.BeginInvokeOnMainThread(() => processing.IsVisible = processing.IsRunning = false);
        }

        public void SetTabText(int index, string text)
        {
            tabs.SetText(index, text);
        }

        public void SetTabImage(int index, string file, AppPathType type)
        {
            tabs.SetImage(index, file);
        }
    }

    public class BottomTabClickedEventArgs : EventArgs
    {
        public BottomTabClickedEventArgs(int index)
        {
            TabIndex = index;
        }

        public int TabIndex { get; }
    }

    // The tab bar: one cell per tab (image over text), indexed in the order the tabs were added.
    public class BottomTabs : ContentView
    {
        readonly Grid bar = new Grid { BackgroundColor = Colors.WhiteSmoke, Padding = 5 };
        readonly List<(Image image, Label label)> cells = new List<(Image, Label)>();

        public BottomTabs()
        {
            Content = bar;
        }

        public event EventHandler<BottomTabClickedEventArgs> TabClicked;

        internal int Count { get { return cells.Count; } }

        // Tab images (icons, flags, the logo) ship with the app, so a plain file name is the source.
        internal void Add(string text, string image)
        {
            int index = cells.Count;
            var img = new Image { Source = image, WidthRequest = 30, HeightRequest = 30 };
            var label = new Label { Text = text, FontSize = 12, HorizontalTextAlignment = TextAlignment.Center };
            var cell = new VerticalStackLayout { HorizontalOptions = LayoutOptions.Center, Children = { img, label } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => TabClicked?.Invoke(this, new BottomTabClickedEventArgs(index));
            cell.GestureRecognizers.Add(tap);
            bar.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            bar.Add(cell, index);
            cells.Add((img, label));
        }

        internal void SetText(int index, string text)
        {
            cells[index].label.Text = text;
        }

        internal void SetImage(int index, string image)
        {
            cells[index].image.Source = image;
        }
    }
}
