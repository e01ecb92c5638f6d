// The start-up branches of App: first run, set-up saved and this version allowed, version expired,
// app disabled, and the service out of reach (its last answer stands).
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Device;
using Microsoft.AspNetCore.Builder;
using NewsService;
using PrinceStars;

namespace HotNewsUpdates.Tests
{
    [Collection("Device")]
    public class StartUpTests
    {
        const string Instruction = "Get the latest health updates in one place";
        const string Logo = "[image producticon.png]";

        internal static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "healthupdates-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static string FreeAddress()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port;
        }

        // The news service on a copy of its data, with each product entry changed by edit.
        sealed class Service : IAsyncDisposable
        {
            WebApplication app;
            public string Url { get; private set; }

            public static async Task<Service> Start(Action<JsonObject> edit = null)
            {
                string data = NewDir();
                string source = Path.Combine(AppContext.BaseDirectory, "data");
                foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                {
                    string target = Path.Combine(data, Path.GetRelativePath(source, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target);
                }
                if (edit != null)
                {
                    string products = Path.Combine(data, "products.json");
                    JsonNode root = JsonNode.Parse(File.ReadAllText(products));
                    foreach (JsonObject product in Products(root))
                    {
                        edit(product);
                    }
                    File.WriteAllText(products, root.ToJsonString());
                }
                var service = new Service { Url = FreeAddress() };
                service.app = NewsServer.Build(new[] { service.Url }, data);
                await service.app.StartAsync();
                return service;
            }

            static IEnumerable<JsonObject> Products(JsonNode node)
            {
                if (node is JsonObject o && o.ContainsKey("MINVERSION"))
                {
                    return new[] { o };
                }
                IEnumerable<JsonNode> children = node is JsonObject obj ? obj.Select(p => p.Value)
                    : node is JsonArray arr ? arr : Enumerable.Empty<JsonNode>();
                return children.Where(c => c != null).SelectMany(Products);
            }

            public async ValueTask DisposeAsync()
            {
                await app.StopAsync();
            }
        }

        static PhoneDevice Start(string dataDir, string serviceUrl)
        {
            return PhoneDevice.Start(new DeviceOptions { DataDir = dataDir, ServiceAddresses = serviceUrl });
        }

        // Goes through set-up as a user does, so the next start finds it saved.
        static void SetUp(string dataDir, string serviceUrl)
        {
            using PhoneDevice phone = Start(dataDir, serviceUrl);
            phone.WaitFor(Instruction);
            phone.Send("tap Continue");
            phone.WaitFor("Start");
            phone.Send("tap Start");
            phone.WaitFor("Publishers");
        }

        [Fact]
        public void FirstStartShowsSetUpWithoutLogo()
        {
            using PhoneDevice phone = Start(NewDir(), FreeAddress());
            Assert.DoesNotContain(Logo, phone.WaitFor(Instruction));
        }

        // Job 2: a later start with this version allowed.
        [Fact]
        public async Task LaterStartShowsSetUpWithLogoAndResetsCountry()
        {
            await using Service service = await Service.Start();
            string dir = NewDir();
            SetUp(dir, service.Url);
            using PhoneDevice phone = Start(dir, service.Url);
            Assert.Contains(Logo, phone.WaitFor(Instruction));
            // Start again sets the device's country and English over what was chosen since.
            phone.OnMain(() => AppGlobal.UserSelectedCountryName = "World");
            phone.OnMain(() => AppGlobal.UserSelectedLanguage = "HINDI");
            phone.Send("tap Continue");
            phone.WaitFor("[CountrySettings]");
            phone.Send("tap Start");
            phone.WaitFor("[AppMainPage]");
            Assert.Equal("INDIA", phone.OnMain(() => AppGlobal.UserSelectedCountryName));
            Assert.Equal("ENGLISH", phone.OnMain(() => AppGlobal.UserSelectedLanguage));
        }

        [Theory]
        [InlineData("MINVERSION", "1.0.1", "has expired")]
        [InlineData("DISABLED", "1", "is disabled")]
        public async Task ServiceAnswerStopsTheApp(string field, string value, string shown)
        {
            await using Service service = await Service.Start(p => p[field] = value);
            string dir = NewDir();
            SetUp(dir, service.Url);
            using PhoneDevice phone = Start(dir, service.Url);
            string screen = phone.WaitFor(shown);
            Assert.DoesNotContain(Instruction, screen);
            Assert.DoesNotContain("Publishers", screen);
        }

        [Fact]
        public async Task UnreachableServiceKeepsItsLastAnswer()
        {
            string dir = NewDir();
            await using (Service service = await Service.Start(p => p["MINVERSION"] = "2.0.0"))
            {
                SetUp(dir, service.Url);
                using PhoneDevice phone = Start(dir, service.Url);
                phone.WaitFor("has expired");
            }
            using PhoneDevice offline = Start(dir, FreeAddress());
            offline.WaitFor("has expired");
        }

        [Fact]
        public async Task UnreachableServiceWithNoAnswerYetCountsSetUpAsDone()
        {
            string dir = NewDir();
            await using (Service service = await Service.Start())
            {
                SetUp(dir, service.Url);
            }
            using PhoneDevice phone = Start(dir, FreeAddress());
            Assert.Contains(Logo, phone.WaitFor(Instruction));
        }
    }
}
