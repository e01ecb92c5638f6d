// Device stand-in: the Essentials implementations Android gives an app (app info, share, mail,
// browser, files, network, display, screen reader). Requests a phone would hand to another app are
// printed.
using System.Net;
using System.Reflection;
using Microsoft.Maui.Accessibility;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Device
{
    sealed class PhoneEssentials : IAppInfo, IShare, IEmail, IBrowser, IFileSystem, IConnectivity, IDeviceDisplay,
        ISemanticScreenReader
    {
        readonly Action<string> print;
        readonly Version version = typeof(HotNewsUpdates.MauiProgram).Assembly.GetName().Version;

        public PhoneEssentials(string dataDir, Action<string> print)
        {
            this.print = print;
            AppDataDirectory = Path.Combine(dataDir, "appdata");
            CacheDirectory = Path.Combine(dataDir, "cache");
            Directory.CreateDirectory(AppDataDirectory);
            Directory.CreateDirectory(CacheDirectory);
        }

        // MAUI's platform code installs these through internal setters; so does the device.
        public void Install()
        {
            Set(typeof(AppInfo), "SetCurrent", this);
            Set(typeof(Share), "SetDefault", this);
            Set(typeof(Email), "SetDefault", this);
            Set(typeof(Browser), "SetDefault", this);
            Set(typeof(FileSystem), "SetCurrent", this);
            Set(typeof(Connectivity), "SetCurrent", this);
            Set(typeof(DeviceDisplay), "SetCurrent", this);
            Set(typeof(SemanticScreenReader), "SetDefault", this);
            HttpClient.DefaultProxy = Network.Proxy;
            // A phone starts with its network on.
            Network.Off = false;
        }

        static void Set(Type type, string setter, object value)
        {
            type.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(null, new[] { value });
        }

        public bool Offline
        {
            get { return Network.Off; }
            set
            {
                Network.Off = value;
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
            }
        }

        // IAppInfo
        public string PackageName => "com.healthupdates.app";
        public string Name => "Health Updates";
        public string VersionString => version.ToString(3);
        public Version Version => version;
        public string BuildString => version.Build.ToString();
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
        public void ShowSettingsUI() => print("SETTINGS");

        // IShare
        public Task RequestAsync(ShareTextRequest r)
        {
            print($"SHARE {r.Title} | {r.Text} | {r.Uri}");
            return Task.CompletedTask;
        }

        public Task RequestAsync(ShareFileRequest r)
        {
            print($"SHARE {r.Title} | {r.File?.FullPath}");
            return Task.CompletedTask;
        }

        public Task RequestAsync(ShareMultipleFilesRequest r)
        {
            print($"SHARE {r.Title} | {string.Join(", ", r.Files.Select(f => f.FullPath))}");
            return Task.CompletedTask;
        }

        // IEmail: compose works while a mail app is installed.
        public bool MailApp { get; set; } = true;
        public bool IsComposeSupported => MailApp;

        public Task ComposeAsync(EmailMessage m)
        {
            print($"EMAIL {string.Join(", ", m?.To ?? new List<string>())} | {m?.Subject}");
            return Task.CompletedTask;
        }

        // IBrowser
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            print($"BROWSER {uri}");
            return Task.FromResult(true);
        }

        // IFileSystem: the app's package files are the files beside the program.
        public string CacheDirectory { get; }
        public string AppDataDirectory { get; }

        public Task<Stream> OpenAppPackageFileAsync(string filename)
        {
            return Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
        }

        public Task<bool> AppPackageFileExistsAsync(string filename)
        {
            return Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
        }

        // IConnectivity
        public IEnumerable<ConnectionProfile> ConnectionProfiles =>
            Network.Off ? Array.Empty<ConnectionProfile>() : new[] { ConnectionProfile.WiFi };
        public NetworkAccess NetworkAccess => Network.Off ? NetworkAccess.None : NetworkAccess.Internet;
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        // IDeviceDisplay
        public bool KeepScreenOn { get; set; }
        public DisplayInfo MainDisplayInfo =>
            new DisplayInfo(1080, 1920, 2.625, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }

        // The phone's network for every HTTP request of the app: while it is off, requests go to a
        // proxy address nothing listens on, so they fail as they do on a phone with no network.
        sealed class Network : IWebProxy
        {
            public static readonly Network Proxy = new Network();
            public static volatile bool Off;
            static readonly Uri Nowhere = new Uri("http://127.0.0.1:9");

            public ICredentials Credentials { get; set; }
            public Uri GetProxy(Uri destination) => Nowhere;
            public bool IsBypassed(Uri host) => !Off;
        }

        // ISemanticScreenReader: the screen reader is off, as on most phones, so nothing is spoken.
        public void Announce(string text)
        {
        }
    }
}
