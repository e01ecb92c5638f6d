// Stand-in for the PrinceStars framework: the page with a title bar, content and bottom tabs.
namespace PrinceStars
{
    public class PrinceStarsPage : ContentPage
    {
        public string TitleText
        {
            set { throw new NotImplementedException(); }
        }

        public BottomTabs GetTabsControl { get { throw new NotImplementedException(); } }

        public void SetPageContent(View content)
        {
            throw new NotImplementedException();
        }

        public void AddBottomTab(string text, string imageFile, AppPathType type = AppPathType.None)
        {
            throw new NotImplementedException();
        }

        public void AddTitlebarIconButton(PrinceStarsButton button)
        {
            throw new NotImplementedException();
        }

        public void ShowProcessing()
        {
            throw new NotImplementedException();
        }

        public void StopProcessing()
        {
            throw new NotImplementedException();
        }

        public void SetTabText(int index, string text)
        {
            throw new NotImplementedException();
        }

        public void SetTabImage(int index, string file, AppPathType type)
        {
            throw new NotImplementedException();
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

    public class BottomTabs : ContentView
    {
        public event EventHandler<BottomTabClickedEventArgs> TabClicked;
    }
}
