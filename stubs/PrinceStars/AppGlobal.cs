// Stand-in for the PrinceStars framework: the app-wide state and helpers the app reads.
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
        public static IDeviceServices DeviceServices { get; private set; }

        public static InitialisationStatus GetStartUpStatus()
        {
            throw new NotImplementedException();
        }

        public static void InitialisePrinceStars(Page page, IGraphicsServices graphics, IDeviceServices device, bool isStartPage)
        {
            throw new NotImplementedException();
        }

        public static string GetUserOS { get { throw new NotImplementedException(); } }

        public static string GetEmailAddress(PrinceStarsEmailTypes type)
        {
            throw new NotImplementedException();
        }

        public static bool IsInternetAvailable { get { throw new NotImplementedException(); } }

        public static string UserSelectedCountryName { get; set; }

        public static string GetUserCountryName { get { throw new NotImplementedException(); } }

        public static string UserSelectedLanguage { get; set; }

        public static string GetPassword { get { return PrinceStarsSettings.Password; } }

        public static int WordCount(string text)
        {
            throw new NotImplementedException();
        }

        public static string Abbreviate(string text, bool withDots)
        {
            throw new NotImplementedException();
        }

        public static string GetFirstCharUpperCaseWords(string text)
        {
            throw new NotImplementedException();
        }

        public static string GetAppFlagsPath(string fileName)
        {
            throw new NotImplementedException();
        }

        public static string GetAppIconPath(string fileName)
        {
            throw new NotImplementedException();
        }

        public static string GetAppInternalDataPath(AppPathType type, string fileName)
        {
            throw new NotImplementedException();
        }

        public static Task<int> DownloadSystemFile(string fileName, string destPath, bool overwrite, bool showProgress = false)
        {
            throw new NotImplementedException();
        }

        public static string GetActiveWebSiteURL { get { return PrinceStarsSettings.WebSiteURL; } }

        public static string GetUniqueID()
        {
            throw new NotImplementedException();
        }

        public static double ScreenDisplayHeight { get; private set; }
        public static double ScreenDisplayWidth { get; private set; }
        public static double ScreenDisplayDensity { get; private set; }
        public static DisplayOrientation ScreenDisplayOrientation { get; private set; }

        public static string GetDeviceID()
        {
            throw new NotImplementedException();
        }

        public static string GetProductID()
        {
            throw new NotImplementedException();
        }

        public static DeviceAccessMedium GetUserDeviceAccessMedium()
        {
            throw new NotImplementedException();
        }

        public static bool PrinceStarsAdvertisementStatus { get { throw new NotImplementedException(); } }
    }
}
