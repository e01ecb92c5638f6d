// Stand-in for the PrinceStars framework: its controls.
using CommunityToolkit.Maui.Views;

namespace PrinceStars
{
    public class PrinceStarsButton : ContentView
    {
        public PrinceStarsButton(bool transparent, int size = 40)
        {
        }

        public string Text { get; set; }
        public double ButtonWidth { get; set; }
        public PrinceStarsTheme ButtonTheme { get; set; }
        public ImageSource ImageSource { get; set; }
        public Color BackGroundColour { get; set; }

        public event EventHandler<TappedEventArgs> Clicked;

        public void PerformClick()
        {
            throw new NotImplementedException();
        }
    }

    public class PrinceStarsEntry : ContentView
    {
        public PrinceStarsEntry(bool withBorder, int size)
        {
        }

        public Entry entry { get; }
        public Border backdropborder { get; }
        public string Text { get; set; }
        public int MaxLength { get; set; }
        public double EntryWidth { get; set; }
    }

    public class PrinceStarsPopUp : Popup
    {
        public PrinceStarsPopUp(Page parent, string title, View content, PrinceStarsTheme theme = PrinceStarsTheme.Dark)
        {
        }

        public void ClosePopUp()
        {
            throw new NotImplementedException();
        }
    }

    public class PrinceStarsProcessing : ContentView
    {
        public PrinceStarsProcessing(int size)
        {
        }

        public bool IsAnimationPlaying { get; set; }
    }

    public class ProcessingCircleAnimation : ContentView
    {
        public ProcessingCircleAnimation(int size, string text, ProcessingAnimationType type)
        {
        }

        public void ShowProcessingAnimation()
        {
            throw new NotImplementedException();
        }

        public void StopProcessingAnimation()
        {
            throw new NotImplementedException();
        }
    }

    public class PrinceStarsAdvertisement
    {
        public PrinceStarsAdvertisement(AdDisplayType type, int position, int width)
        {
        }

        public View GetControl()
        {
            throw new NotImplementedException();
        }

        public void RetrieveAndDisplayAd(List<string> adData, string keywords)
        {
            throw new NotImplementedException();
        }
    }
}
