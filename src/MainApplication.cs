/*
 * Android application entry point that builds the MAUI app through MauiProgram.CreateMauiApp; the
 * JNI handle constructor is required by the Android runtime.
 */
using Android.App;
using Android.Runtime;

namespace HotNewsUpdates
{
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
        }

        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
