using Microsoft.Extensions.DependencyInjection;

namespace HotNewsUpdates.Tests
{
    [Collection("Device")]
    public class DeviceTests
    {
        [Fact]
        public void FreshDeviceShowsFirstRunSetUp()
        {
            using var host = TestHost.Start();
            string screen = host.Device.WaitFor("Easy to share any health update to anyone");
            Assert.Contains("[InitialSetUp]", screen);
            Assert.Contains("Get the latest health updates in one place", screen);
            Assert.Contains("Search for any current health news for instant updates", screen);
        }

        // Job 15: MainPage is not routed by AppShell, so it is shown as the window's page.
        [Fact]
        public void MainPageCounterCountsClicks()
        {
            using var host = TestHost.Start();
            host.Device.OnMain(() => host.Device.App.Windows[0].Page =
                ActivatorUtilities.CreateInstance<MainPage>(host.Device.Services));
            Assert.Contains("[ Clicked 1 time ]", host.Device.Send("tap Click me"));
            Assert.Contains("[ Clicked 2 times ]", host.Device.Send("tap Clicked 1 time"));
        }
    }
}
