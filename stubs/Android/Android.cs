// Device stand-in: the Android names the shared code touches, for the net10.0 build only. The
// Pictures folder lies under the device's data folder (setting DEVICE_DATA_DIR).
namespace Android.OS
{
    public static class Environment
    {
        public static readonly string DirectoryPictures = "Pictures";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            // The device always sets it before the app starts.
            string path = System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("DEVICE_DATA_DIR"), "storage", type);
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}
