using PrinceStars;

namespace HotNewsUpdates.Tests
{
    [Collection("Device")]
    public class DeviceTests
    {
        // Job 1: set-up from a fresh start to the shell; a restart finds it saved.
        [Fact]
        public void FirstRunSetUpOpensShellAndIsKept()
        {
            using var host = TestHost.Start();
            string screen = host.Device.WaitFor("Easy to share any health update to anyone");
            Assert.Contains("[InitialSetUp]", screen);
            Assert.Contains("[image logo.png]", screen);
            Assert.Contains("Get the latest health updates in one place", screen);
            Assert.Contains("Search for any current health news for instant updates", screen);
            Assert.Null(host.Device.OnMain(() => AppGlobal.UserSelectedCountryName));

            host.Device.Send("tap Continue");
            Assert.Contains("<b>Version 1.0.0</b>", host.Device.WaitFor("[CountrySettings]"));
            host.Device.Send("tap Start");
            host.Device.WaitFor("[AppMainPage]");
            Assert.IsType<AppShell>(host.Device.OnMain(() => host.Device.App.Windows[0].Page));
            Assert.Equal("INDIA", host.Device.OnMain(() => AppGlobal.UserSelectedCountryName));
            Assert.Equal("ENGLISH", host.Device.OnMain(() => AppGlobal.UserSelectedLanguage));

            host.Restart();
            Assert.Contains("[image producticon.png]", host.Device.WaitFor("[InitialSetUp]"));
            Assert.Equal("INDIA", host.Device.OnMain(() => AppGlobal.UserSelectedCountryName));
        }

        // Job 15: MainPage is not routed by AppShell, so the device shows it as the window's page; a
        // tap that fails is reported before the screen.
        [Fact]
        public void MainPageCounterCountsClicks()
        {
            using var host = TestHost.Start();
            host.Device.ShowPage("MainPage");
            string screen = host.Device.Send("tap Click me");
            Assert.StartsWith("==", screen);
            Assert.Contains("[ Clicked 1 time ]", screen);
            Assert.Contains("[ Clicked 2 times ]", host.Device.Send("tap Clicked 1 time"));
        }
    }
}
