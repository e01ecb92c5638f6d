// Stand-in for CommunityToolkit.Maui (the package is not served here): a popup is a view shown over
// a page until it is closed. The device stand-in reads Popup.OpenPopups to show and touch them.
namespace CommunityToolkit.Maui.Views
{
    public class Popup : ContentView
    {
        static readonly List<Popup> openPopups = new List<Popup>();
        TaskCompletionSource<object> closing;

        // Popups open now, the last one on top.
        public static IReadOnlyList<Popup> OpenPopups
        {
            get { lock (openPopups) { return openPopups.ToList(); } }
        }

        public static event EventHandler OpenPopupsChanged;

        internal Task<object> Open()
        {
            closing = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (openPopups) { openPopups.Add(this); }
            OpenPopupsChanged?.Invoke(this, EventArgs.Empty);
            return closing.Task;
        }

        public void Close(object result = null)
        {
            bool removed;
            lock (openPopups) { removed = openPopups.Remove(this); }
            if (!removed)
            {
                return;
            }
            OpenPopupsChanged?.Invoke(this, EventArgs.Empty);
            closing.TrySetResult(result);
        }
    }

    public static class PopupExtensions
    {
        public static Task<object> ShowPopupAsync(this Page page, Popup popup)
        {
            return popup.Open();
        }
    }
}

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder)
        {
            return builder;
        }
    }
}
