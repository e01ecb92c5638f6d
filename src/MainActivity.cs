/*
 * Android launcher activity hosting the MAUI app with the splash theme; the listed configuration
 * changes are handled without recreating the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace HotNewsUpdates
{
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
    }
}
