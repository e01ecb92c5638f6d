// The start-up branches of App after set-up: this version allowed, version expired, app disabled,
// and the service out of reach (its last answer stands; with none yet the start stops).
using System.Text.RegularExpressions;
using PrinceStars;

namespace HotNewsUpdates.Tests
{
    [Collection("Device")]
    public class StartUpTests
    {
        const string Instruction = "Get the latest health updates in one place";
        const string Logo = "[image producticon.png]";

        // The service's answer for the app's product, with field set to value.
        static Action<string> Answer(string field, string value) => data =>
        {
            string products = Path.Combine(data, "products.json");
            File.WriteAllText(products, Regex.Replace(File.ReadAllText(products), $"\"{field}\":\"[^\"]*\"", $"\"{field}\":\"{value}\""));
        };

        // Job 2: a later start with this version allowed.
        [Fact]
        public void LaterStartShowsSetUpWithLogoAndResetsCountry()
        {
            using var host = TestHost.Start();
            host.SetUp();
            host.Restart();
            Assert.Contains(Logo, host.Device.WaitFor(Instruction));
            // Start again sets the device's country and English over what was chosen since.
            host.Device.OnMain(() => AppGlobal.UserSelectedCountryName = "World");
            host.Device.OnMain(() => AppGlobal.UserSelectedLanguage = "HINDI");
            host.SetUp();
            Assert.Equal("INDIA", host.Device.OnMain(() => AppGlobal.UserSelectedCountryName));
            Assert.Equal("ENGLISH", host.Device.OnMain(() => AppGlobal.UserSelectedLanguage));
        }

        [Theory]
        [InlineData("MINVERSION", "1.0.1", "has expired")]
        [InlineData("DISABLED", "1", "is disabled")]
        public void ServiceAnswerStopsTheApp(string field, string value, string shown)
        {
            using var host = TestHost.Start(Answer(field, value));
            host.SetUp();
            host.Restart();
            string screen = host.Device.WaitFor(shown);
            Assert.DoesNotContain(Instruction, screen);
            Assert.DoesNotContain("Publishers", screen);
        }

        [Fact]
        public void UnreachableServiceKeepsItsLastAnswer()
        {
            using var host = TestHost.Start(Answer("MINVERSION", "2.0.0"));
            host.SetUp();
            host.Restart();
            host.Device.WaitFor("has expired");
            host.StopService();
            host.Restart();
            host.Device.WaitFor("has expired");
        }

        // With no answer stored yet an unreachable service does not pass the start, and nothing is
        // stored: the next start that reaches the service decides.
        [Fact]
        public void UnreachableServiceWithNoAnswerYetStopsTheStart()
        {
            using var host = TestHost.Start();
            host.SetUp();
            host.StopService();
            host.Restart();
            Assert.DoesNotContain(Instruction, host.Device.WaitFor("is disabled"));
            host.ServeOn(host.Urls);
            host.Restart();
            Assert.Contains(Logo, host.Device.WaitFor(Instruction));
        }
    }
}
