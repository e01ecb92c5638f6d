// Stand-in for the PrinceStars framework: its controls, built from plain MAUI views so any renderer
// (and the device's tree walk) shows their text and taps them.
using CommunityToolkit.Maui.Views;

namespace PrinceStars
{
    internal static class ThemeColours
    {
        public static Color Back(PrinceStarsTheme theme)
        {
            switch (theme)
            {
                case PrinceStarsTheme.Dark: return Colors.DarkSlateGray;
                case PrinceStarsTheme.BLUE: return Color.FromArgb("#0039A8");
                case PrinceStarsTheme.GREEN: return Colors.Green;
                case PrinceStarsTheme.RED: return Colors.Red;
                case PrinceStarsTheme.YELLOW: return Colors.Gold;
                default: return Colors.LightGray;
            }
        }

        // Dark text on the light themes, white on the others.
        public static Color Text(PrinceStarsTheme theme)
        {
            return theme == PrinceStarsTheme.Light || theme == PrinceStarsTheme.YELLOW ? Colors.Black : Colors.White;
        }
    }

    public class PrinceStarsButton : ContentView
    {
        readonly Border border;
        readonly Image image;
        readonly Label label;

        // The meaning of the flag is not shown by the callers; the one caller passing true sets a
        // transparent background itself.
        public PrinceStarsButton(bool transparent, int size = 40)
        {
            image = new Image { WidthRequest = size * 0.6, HeightRequest = size * 0.6, IsVisible = false, VerticalOptions = LayoutOptions.Center };
            label = new Label { IsVisible = false, VerticalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold };
            var row = new HorizontalStackLayout { Spacing = 5, HorizontalOptions = LayoutOptions.Center, Children = { image, label } };
            border = new Border { HeightRequest = size, Padding = new Thickness(8, 0), StrokeThickness = 0, Content = row };
            Content = border;
            ButtonTheme = PrinceStarsTheme.Dark;

            // The whole button is the touch target, as on a phone.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Clicked?.Invoke(this, e);
            GestureRecognizers.Add(tap);
        }

        public string Text
        {
            set
            {
                label.Text = value;
                label.IsVisible = !string.IsNullOrEmpty(value);
            }
        }

        public double ButtonWidth
        {
            set { WidthRequest = value; }
        }

        public PrinceStarsTheme ButtonTheme
        {
            set
            {
                border.BackgroundColor = ThemeColours.Back(value);
                label.TextColor = ThemeColours.Text(value);
            }
        }

        public ImageSource ImageSource
        {
            get { return image.Source; }
            set
            {
                image.Source = value;
                image.IsVisible = value != null;
            }
        }

        public Color BackGroundColour
        {
            set { border.BackgroundColor = value; }
        }

        public event EventHandler<TappedEventArgs> Clicked;

        public void PerformClick()
        {
            Clicked?.Invoke(this, new TappedEventArgs(null));
        }
    }

    public class PrinceStarsEntry : ContentView
    {
        public PrinceStarsEntry(bool withBorder, int size)
        {
            entry = new Entry { HeightRequest = size };
            backdropborder = new Border { Padding = new Thickness(5, 0), Content = entry };
            Content = backdropborder;
        }

        public Entry entry { get; }
        public Border backdropborder { get; }

        public string Text
        {
            get { return entry.Text; }
            set { entry.Text = value; }
        }

        public int MaxLength
        {
            set { entry.MaxLength = value; }
        }

        public double EntryWidth
        {
            set { entry.WidthRequest = value; }
        }
    }

    public class PrinceStarsPopUp : Popup
    {
        public PrinceStarsPopUp(Page parent, string title, View content, PrinceStarsTheme theme = PrinceStarsTheme.Dark)
        {
            var titleBar = new Grid
            {
                BackgroundColor = ThemeColours.Back(theme),
                Padding = 10,
                Children = { new Label { Text = title, FontSize = 18, FontAttributes = FontAttributes.Bold, TextColor = ThemeColours.Text(theme) } }
            };
            Content = new VerticalStackLayout { BackgroundColor = Colors.White, Children = { titleBar, content } };
        }

        // Called from button handlers and worker threads alike; the popup changes on the main thread.
        public void ClosePopUp()
        {
            MainThread.BeginInvokeOnMainThread(() => Close());
        }
    }

    public class PrinceStarsProcessing : ContentView
    {
        readonly ActivityIndicator spinner;

        public PrinceStarsProcessing(int size)
        {
            spinner = new ActivityIndicator { WidthRequest = size, HeightRequest = size, IsVisible = false };
            Content = spinner;
        }

        public bool IsAnimationPlaying
        {
            set
            {
                spinner.IsRunning = value;
                spinner.IsVisible = value;
            }
        }
    }

    // The same spinner; the only caller passes no text, and the logo animation is not rebuilt.
    public class ProcessingCircleAnimation : PrinceStarsProcessing
    {
        public ProcessingCircleAnimation(int size, string text, ProcessingAnimationType type) : base(size)
        {
        }

        // Both are called from worker threads while the view is shown.
        public void ShowProcessingAnimation()
        {
            MainThread.BeginInvokeOnMainThread(() => IsAnimationPlaying = true);
        }

        public void StopProcessingAnimation()
        {
            MainThread.BeginInvokeOnMainThread(() => IsAnimationPlaying = false);
        }
    }

    // The ad stand-in: an ad service is not rebuilt, so an ad slot is a blank placeholder of the ad's
    // size and no ad is ever shown in it.
    public class PrinceStarsAdvertisement
    {
        readonly double width;
        readonly double height;

        public PrinceStarsAdvertisement(AdDisplayType type, int position, int width)
        {
            bool rectangle = type == AdDisplayType.MediumRectangle;
            this.width = rectangle ? 300 : width > 0 ? width : 320;
            height = rectangle ? 250 : 50;
        }

        public View GetControl()
        {
            return new ContentView { WidthRequest = width, HeightRequest = height };
        }

        // No ad service answers here, so there is nothing to display whatever the ad data holds.
        public void RetrieveAndDisplayAd(List<string> adData, string keywords)
        {
        }
    }
}
