using System.Net;
using System.Net.Sockets;
using Device;
using Microsoft.AspNetCore.Builder;

namespace HotNewsUpdates.Tests
{
    // Starts the news service stand-in on free loopback ports with a copy of its data folder (a test
    // may edit the copy first), points the settings at it and starts the app on a device with a fresh
    // data folder.
    public sealed class TestHost : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "hnu-" + Guid.NewGuid().ToString("N"));
        readonly string culture;
        WebApplication server;

        TestHost(string culture)
        {
            this.culture = culture;
        }

        public string ServiceData => Path.Combine(root, "service");
        public string DeviceData => Path.Combine(root, "device");
        public string[] Urls { get; private set; }
        public PhoneDevice Device { get; private set; }

        public static TestHost Start(Action<string> editServiceData = null, string culture = "en-IN")
        {
            var host = new TestHost(culture);
            Copy(Path.Combine(AppContext.BaseDirectory, "data"), host.ServiceData);
            editServiceData?.Invoke(host.ServiceData);
            host.Urls = FreeAddresses(3);
            host.ServeOn(host.Urls);
            Environment.SetEnvironmentVariable("PRINCESTARS_Local2ServerAddress", host.Urls[2]);
            Environment.SetEnvironmentVariable("PRINCESTARS_WebSiteURL", host.Urls[0] + "/site");
            host.StartDevice();
            return host;
        }

        // Goes through set-up as a user does, ending on the main page; a later start finds it saved.
        public PhoneDevice SetUp()
        {
            Device.WaitFor("Continue");
            Device.Send("tap Continue");
            Device.WaitFor("[CountrySettings]");
            Device.Send("tap Start");
            Device.WaitFor("[AppMainPage]");
            return Device;
        }

        // Leaves the service's addresses unanswered, as when the phone cannot reach it.
        public void StopService()
        {
            server.StopAsync().GetAwaiter().GetResult();
            server = null;
        }

        // Serves the same data on the given addresses only; the others answer nothing.
        public void ServeOn(params string[] urls)
        {
            server?.StopAsync().GetAwaiter().GetResult();
            server = NewsService.NewsServer.Build(urls, ServiceData);
            server.StartAsync().GetAwaiter().GetResult();
        }

        // Closes the app and starts it again on the same device data (a later start).
        public void Restart()
        {
            Device.Dispose();
            StartDevice();
        }

        void StartDevice()
        {
            Device = PhoneDevice.Start(new DeviceOptions
            {
                DataDir = DeviceData,
                Culture = culture,
                ServiceAddresses = string.Join(";", Urls)
            });
        }

        public void Dispose()
        {
            Device?.Dispose();
            server?.StopAsync().GetAwaiter().GetResult();
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        // WaitFor with a test of the whole screen (or output), for what one piece of text cannot tell.
        public static string Until(Func<string> read, Func<string, bool> done)
        {
            for (DateTime end = DateTime.UtcNow.AddSeconds(20); ; Thread.Sleep(100))
            {
                string s = read();
                if (done(s))
                {
                    return s;
                }
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException(s);
                }
            }
        }

        public static void Edit(string file, string from, string to) => File.WriteAllText(file, File.ReadAllText(file).Replace(from, to));

        // Loopback addresses on ports nothing listens on; all are held open together so they differ.
        public static string[] FreeAddresses(int count)
        {
            var listeners = Enumerable.Range(0, count).Select(_ => new TcpListener(IPAddress.Loopback, 0)).ToList();
            listeners.ForEach(l => l.Start());
            string[] urls = listeners.Select(l => "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port).ToArray();
            listeners.ForEach(l => l.Stop());
            return urls;
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
