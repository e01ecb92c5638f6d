// Stand-in for the PrinceStars framework: the app-wide state and helpers the app reads.
using System.Data;
using System.Globalization;
using Microsoft.Maui.Devices;

namespace PrinceStars
{
    public static partial class AppGlobal
    {
        public static string ProductLogoFileName { get; set; }
        public static string ProductID_Android { get; set; }
        public static string ProductID_WinUI { get; set; }
        public static string ProductID_iOS { get; set; }
        public static string ProductID_macOS { get; set; }
        public static bool CanIgnoreSSL { get; set; }

        public static Page AppMainPage { get; private set; }
        public static IGraphicsServices GraphicsServices { get; private set; }

        // null until set-up is saved (the app's first-run branch). After that the service decides
        // for this product and version; when it cannot be reached, its last answer stands, and with
        // no answer yet the start is not passed (nothing is stored, so the next start asks again).
        public static InitialisationStatus GetStartUpStatus()
        {
            if (!AppDatabase.Read(s => s.SetUpCompleted))
            {
                return null;
            }
            // Called on the main thread from the App constructor: the request runs on the pool so
            // its continuations do not wait for the blocked main thread.
            string productId = GetProductID();
            string version = AppInfo.VersionString;
            DataTable answer = Task.Run(() => new ClientPrinceStars().GetProductStatus(productId, version)).GetAwaiter().GetResult();
            if (answer == null)
            {
                return InitialisationStatus.FromName(AppDatabase.Read(s => s.ServiceStatus)) ?? InitialisationStatus.AppDisabled;
            }
            InitialisationStatus status;
            if (answer.Rows.Count == 0 || answer.Rows[0]["DISABLED"].ToString() == "1")
            {
                // A product the service does not know is not allowed to run either.
                status = InitialisationStatus.AppDisabled;
            }
            else if (!Version.TryParse(answer.Rows[0]["MINVERSION"].ToString(), out Version lowest)
                || !Version.TryParse(version, out Version current) || current < lowest)
            {
                status = InitialisationStatus.VersionExpired;
            }
            else
            {
                status = InitialisationStatus.Completed;
            }
            AppDatabase.Change(s => s.ServiceStatus = status.Name);
            return status;
        }

        // The start pages (set-up, expired, disabled) pass true; the app's main page passes false
        // and becomes AppMainPage.
        public static void InitialisePrinceStars(Page page, IGraphicsServices graphics, IDeviceServices device, bool isStartPage)
        {
            if (!isStartPage)
            {
                AppMainPage = page;
            }
            GraphicsServices = graphics;
            DisplayInfo display = DeviceDisplay.MainDisplayInfo;
            ScreenDisplayWidth = display.Width;
            ScreenDisplayHeight = display.Height;
            ScreenDisplayDensity = display.Density;
            ScreenDisplayOrientation = display.Orientation;
        }

        // A device that does not say what it is counts as Android, the app's own platform.
        static DeviceAccessMedium Platform
        {
            get
            {
                DevicePlatform p = DeviceInfo.Current.Platform;
                return p == DevicePlatform.iOS ? DeviceAccessMedium.iOS
                    : p == DevicePlatform.WinUI ? DeviceAccessMedium.WinUI
                    : p == DevicePlatform.macOS || p == DevicePlatform.MacCatalyst ? DeviceAccessMedium.macOS
                    : DeviceAccessMedium.Android;
            }
        }

        public static string GetUserOS
        {
            get
            {
                if (DeviceInfo.Current.Platform == DevicePlatform.Unknown)
                {
                    return Platform.ToString();
                }
                return (Platform + " " + DeviceInfo.Current.VersionString).Trim();
            }
        }

        public static string GetEmailAddress(PrinceStarsEmailTypes type)
        {
            return "support@healthnews.example";
        }

        public static bool IsInternetAvailable
        {
            get { return Connectivity.Current.NetworkAccess == NetworkAccess.Internet; }
        }

        public static string UserSelectedCountryName
        {
            get { return AppDatabase.Read(s => s.UserSelectedCountryName); }
            set { AppDatabase.Change(s => s.UserSelectedCountryName = value); }
        }

        // The device's country: the region of the current culture, upper-case; "" when it has none.
        public static string GetUserCountryName
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                if (culture.IsNeutralCulture || culture.Name == "")
                {
                    return "";
                }
                return new RegionInfo(culture.Name).EnglishName.ToUpper();
            }
        }

        public static string UserSelectedLanguage
        {
            get { return AppDatabase.Read(s => s.UserSelectedLanguage); }
            set { AppDatabase.Change(s => s.UserSelectedLanguage = value); }
        }

        public static string GetPassword { get { return PrinceStarsSettings.Password; } }

        static string[] Words(string text)
        {
            return (text ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }

        public static int WordCount(string text)
        {
            return Words(text).Length;
        }

        // The initials of the words, "UNITED KINGDOM" -> "UK" (or "U.K." with dots).
        public static string Abbreviate(string text, bool withDots)
        {
            return string.Concat(Words(text).Select(w => char.ToUpper(w[0]) + (withDots ? "." : "")));
        }

        // "UNITED KINGDOM" -> "United Kingdom".
        public static string GetFirstCharUpperCaseWords(string text)
        {
            return string.Join(" ", Words(text).Select(w => char.ToUpper(w[0]) + w.Substring(1).ToLower()));
        }

        // Flags and icons ship with the app, so the plain file name is what ImageSource.FromFile takes.
        public static string GetAppFlagsPath(string fileName)
        {
            return fileName;
        }

        public static string GetAppIconPath(string fileName)
        {
            return fileName;
        }

        // Temporary and resized files go to the cache folder, the rest to a folder per type in the
        // app data folder.
        public static string GetAppInternalDataPath(AppPathType type, string fileName)
        {
            string folder = type == AppPathType.SharedCache ? FileSystem.CacheDirectory : Path.Combine(FileSystem.AppDataDirectory, type.ToString());
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName);
        }

        // The callers only download a file that is not there yet, so overwrite and progress change nothing.
        public static Task<int> DownloadSystemFile(string fileName, string destPath, bool overwrite, bool showProgress = false)
        {
            return new ClientPrinceStars().DownloadSystemFile(fileName, destPath);
        }

        public static string GetActiveWebSiteURL { get { return PrinceStarsSettings.WebSiteURL; } }

        public static string GetUniqueID()
        {
            return Guid.NewGuid().ToString("N");
        }

        public static double ScreenDisplayHeight { get; private set; }
        public static double ScreenDisplayWidth { get; private set; }
        public static double ScreenDisplayDensity { get; private set; }
        public static DisplayOrientation ScreenDisplayOrientation { get; private set; }

        // Made once and kept, so the device keeps one id across restarts.
        public static string GetDeviceID()
        {
            AppDatabase.Change(s => s.DeviceID ??= Guid.NewGuid().ToString("N"));
            return AppDatabase.Read(s => s.DeviceID);
        }

        public static string GetProductID()
        {
            switch (Platform)
            {
                case DeviceAccessMedium.iOS: return ProductID_iOS;
                case DeviceAccessMedium.WinUI: return ProductID_WinUI;
                case DeviceAccessMedium.macOS: return ProductID_macOS;
                default: return ProductID_Android;
            }
        }

        public static DeviceAccessMedium GetUserDeviceAccessMedium()
        {
            return Platform;
        }

        // Ads are on: the app is not a paid one.
        public static bool PrinceStarsAdvertisementStatus { get { return true; } }
    }
}
