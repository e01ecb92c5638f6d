// Device stand-in: does what Android does for the app. It starts the app through
// MauiProgram.CreateMauiApp() on a main thread of its own, installs the Essentials, creates the
// window through the app and gives pages the context a phone's renderer gives them.
using System.Globalization;
using System.Reflection;
using System.Text;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Dispatching;

namespace Device
{
    public sealed class DeviceOptions
    {
        public string DataDir { get; set; }
        public string Culture { get; set; }
        public string ServiceAddresses { get; set; }

        // Also write everything printed to the console (the program's text screen).
        public bool Echo { get; set; }
    }

    public sealed partial class PhoneDevice : IDisposable
    {
        readonly DeviceOptions options;
        readonly StringBuilder output = new StringBuilder();
        readonly MainLoop loop;
        PhoneEssentials essentials;
        Window window;
        Shell hookedShell;
        IDispatcherTimer frames;

        PhoneDevice(DeviceOptions o, CultureInfo culture)
        {
            options = o;
            loop = new MainLoop(culture, e => Print("ERROR " + e));
        }

        public Application App { get; private set; }
        public IServiceProvider Services { get; private set; }

        public string Output
        {
            get { lock (output) { return output.ToString(); } }
        }

        public static PhoneDevice Start(DeviceOptions o)
        {
            Directory.CreateDirectory(o.DataDir);
            Environment.SetEnvironmentVariable("DEVICE_DATA_DIR", o.DataDir);
            if (!string.IsNullOrEmpty(o.ServiceAddresses))
            {
                Environment.SetEnvironmentVariable("PRINCESTARS_ServiceAddresses", o.ServiceAddresses);
            }
            // The phone's language and country; the region follows the culture.
            var culture = CultureInfo.GetCultureInfo(string.IsNullOrEmpty(o.Culture) ? "en-IN" : o.Culture);
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = culture;

            var device = new PhoneDevice(o, culture);
            device.loop.Run(device.Boot);
            return device;
        }

        // A page nothing routes to, shown as the window's page as a developer's launch setting
        // shows it; it is created from the app's services, as the app's own pages are. A start the
        // start-up check stopped keeps its page: false.
        public bool ShowPage(string name) => loop.Run(() =>
        {
            if (window.Page is PrinceStars.AppVersionExpired || window.Page is PrinceStars.AppDisabled)
            {
                return false;
            }
            window.Page = (Page)ActivatorUtilities.CreateInstance(
                Services, typeof(HotNewsUpdates.App).Assembly.GetType("HotNewsUpdates." + name, true));
            return true;
        });

        bool Boot()
        {
            // Internal, as the platform's own: MainThread asks the loop.
            typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { (Func<bool>)(() => loop.IsMainThread), (Action<Action>)(a => loop.Dispatch(a)) });
            DispatcherProvider.SetCurrent(loop);
            // Each start is a new app process on a phone, so the framework's client begins on the
            // first configured service address again.
            typeof(PrinceStars.ClientPrinceStars).GetField("current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);

            MauiApp mauiApp = HotNewsUpdates.MauiProgram.CreateMauiApp();
            Services = mauiApp.Services;
            essentials = new PhoneEssentials(options.DataDir, Print);
            essentials.Install();

            // What the platform adds to the app's services: the main thread's dispatcher and an
            // animation clock that finishes animations at once (no frames are drawn here).
            var context = new MauiContext(new PhoneServices(mauiApp.Services, loop,
                new AnimationManager(new InstantTicker())));
            App = (Application)mauiApp.Services.GetRequiredService<IApplication>();
            App.Handler = new PhoneHandler(context);
            window = (Window)((IApplication)App).CreateWindow(new ActivationState(context));
            window.Handler = new PhoneHandler(context);
            window.DescendantAdded += (s, e) =>
            {
                if (e.Element is Page) { Realize(); }
                if (e.Element is WebView web) { Browse(web); }
            };
            window.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Window.Page)) { Realize(); }
            };
            Popup.OpenPopupsChanged += OnPopupsChanged;
            Realize();
            ((IWindow)window).Created();
            ((IWindow)window).Activated();

            // A phone draws frames by itself, and drawing a list builds its rows, whose templates
            // start their picture downloads. Here a frame is the screen built unseen, five times a
            // second; the numbers the user last read stay as printed.
            frames = loop.CreateTimer();
            frames.Interval = TimeSpan.FromMilliseconds(200);
            frames.Tick += (s, e) =>
            {
                var seen = shown;
                BuildScreen();
                shown = seen;
            };
            frames.Start();
            return true;
        }

        // A phone's renderer gives every shown page (and popup) a handler with the window's context,
        // and builds the current Shell content.
        void Realize()
        {
            GiveHandler(window.Page);
            if (window.Page is Shell shell)
            {
                if (hookedShell != shell)
                {
                    hookedShell = shell;
                    shell.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == nameof(Shell.CurrentState) || e.PropertyName == nameof(Shell.CurrentItem))
                        {
                            Realize();
                        }
                    };
                }
                if (shell.CurrentItem?.CurrentItem is ShellSection section)
                {
                    ((IShellContentController)section.CurrentItem)?.GetOrCreateContent();
                    foreach (var page in section.Stack)
                    {
                        GiveHandler(page);
                    }
                }
            }
            foreach (var page in window.Navigation.ModalStack)
            {
                GiveHandler(page);
            }
            GiveHandler(TopPage());
        }

        // A phone's web view loads its source and reports the navigation; a page that does not
        // answer counts as a failure.
        void Browse(WebView web)
        {
            async void Load()
            {
                var source = web.Source;
                string url = source is UrlWebViewSource u ? u.Url : "";
                ((IWebViewController)web).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url));
                var result = WebNavigationResult.Success;
                if (url != "")
                {
                    try
                    {
                        using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                        (await http.GetAsync(url)).EnsureSuccessStatusCode();
                    }
                    catch (Exception)
                    {
                        result = WebNavigationResult.Failure;
                    }
                }
                loop.Post(_ => ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result)), null);
            }
            web.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(WebView.Source)) { Load(); }
            };
            if (web.Source != null) { Load(); }
        }

        void GiveHandler(VisualElement e)
        {
            if (e != null && e.Handler == null)
            {
                e.Handler = new PhoneHandler(window.Handler.MauiContext);
            }
        }

        void OnPopupsChanged(object sender, EventArgs e)
        {
            // At once when opened on the main thread, so a popup's animations find their context.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (var popup in Popup.OpenPopups)
                {
                    GiveHandler(popup);
                }
            });
        }

        void Print(string line)
        {
            lock (output) { output.AppendLine(line); }
            if (options.Echo)
            {
                Console.WriteLine(line);
            }
        }

        public T OnMain<T>(Func<T> f) => loop.Run(f);

        public string WaitFor(string text, int timeoutMs = 20000)
        {
            return Until(Screen, text, timeoutMs);
        }

        public string WaitForOutput(string text, int timeoutMs = 20000)
        {
            return Until(() => Output, text, timeoutMs);
        }

        static string Until(Func<string> read, string text, int timeoutMs)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (true)
            {
                string s = read();
                if (s.Contains(text, StringComparison.OrdinalIgnoreCase))
                {
                    return s;
                }
                if (DateTime.UtcNow > deadline)
                {
                    throw new TimeoutException($"\"{text}\" did not appear. Last seen:\n{s}");
                }
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            Popup.OpenPopupsChanged -= OnPopupsChanged;
            try
            {
                loop.Run(() =>
                {
                    frames?.Stop();
                    // Popups are process-wide; a closed app leaves none open.
                    foreach (var popup in Popup.OpenPopups)
                    {
                        popup.Close();
                    }
                    ((IWindow)window)?.Deactivated();
                    ((IWindow)window)?.Stopped();
                    return true;
                });
            }
            finally
            {
                loop.Dispose();
            }
        }

        sealed class InstantTicker : Ticker
        {
            public override bool SystemEnabled => false;
        }

        // The app's services plus what the platform adds: the dispatcher and the animation manager.
        sealed class PhoneServices : IServiceProvider, IKeyedServiceProvider
        {
            readonly IServiceProvider app;
            readonly IDispatcher dispatcher;
            readonly IAnimationManager animations;

            public PhoneServices(IServiceProvider app, IDispatcher dispatcher, IAnimationManager animations)
            {
                this.app = app;
                this.dispatcher = dispatcher;
                this.animations = animations;
            }

            public object GetService(Type t)
            {
                if (t == typeof(IDispatcher)) { return dispatcher; }
                if (t == typeof(IAnimationManager)) { return animations; }
                return app.GetService(t);
            }

            public object GetKeyedService(Type t, object key)
            {
                if (t == typeof(IDispatcher)) { return dispatcher; }
                return ((IKeyedServiceProvider)app).GetKeyedService(t, key);
            }

            public object GetRequiredKeyedService(Type t, object key)
            {
                return GetKeyedService(t, key) ?? throw new InvalidOperationException($"No service for {t}.");
            }
        }

        // The handler a renderer attaches: here it only carries the window's MauiContext.
        sealed class PhoneHandler : IViewHandler
        {
            IElement element;

            public PhoneHandler(IMauiContext context) { MauiContext = context; }

            public IMauiContext MauiContext { get; private set; }
            public IView VirtualView => element as IView;
            IElement IElementHandler.VirtualView => element;
            public object PlatformView => null;
            public object ContainerView => null;
            public bool HasContainer { get; set; }
            public void SetMauiContext(IMauiContext context) => MauiContext = context;
            public void SetVirtualView(IElement view) => element = view;
            public void UpdateValue(string property) { }
            public void Invoke(string command, object args = null) { }
            public void DisconnectHandler() => element = null;
            public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
            public void PlatformArrange(Rect frame) { }
        }
    }
}
