// Stand-in for the PrinceStars framework: the app's alert, a PrinceStarsPopUp over the current page.
using CommunityToolkit.Maui.Views;

namespace PrinceStars
{
    public static partial class AppGlobal
    {
        // Called from worker threads and handlers alike and never awaited, so it only queues the
        // popup on the main thread. The path type names where the alert's icons would come from;
        // this alert has none.
        public static void DisplayAlert(string title, string message, string accept, string cancel = "", AppPathType pathType = AppPathType.None, PrinceStarsTheme theme = PrinceStarsTheme.Light)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Page page = CurrentPage();
                var ok = new PrinceStarsButton(false, 50) { Text = accept, ButtonTheme = theme, HorizontalOptions = LayoutOptions.Center, Margin = 5 };
                var body = new VerticalStackLayout
                {
                    Padding = 5,
                    Children = { new Label { Text = message, Margin = 10, FontSize = 16 }, ok }
                };
                var popup = new PrinceStarsPopUp(page, title, body, theme);
                ok.Clicked += (s, e) => popup.ClosePopUp();
                page.ShowPopupAsync(popup);
            });
        }

        // The page on top: the window's page, or inside a Shell its current page, then any page
        // pushed over it.
        static Page CurrentPage()
        {
            Page page = Application.Current.Windows.Count > 0 ? Application.Current.Windows[0].Page : null;
            if (page is Shell shell && shell.CurrentPage != null)
            {
                page = shell.CurrentPage;
            }
            if (page == null)
            {
                return null;
            }
            return page.Navigation.ModalStack.LastOrDefault() ?? page.Navigation.NavigationStack.LastOrDefault() ?? page;
        }
    }
}
