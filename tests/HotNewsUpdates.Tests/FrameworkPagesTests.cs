using System.Text.RegularExpressions;
using Device;

namespace HotNewsUpdates.Tests
{
    // The rules the app builds on the framework's pages, buttons and popups, driven on the device.
    [Collection("Device")]
    public class FrameworkPagesTests
    {
        [Fact]
        public void SearchRejectsEmptyAndStopWordsOnlyAndStaysOpen()
        {
            using var host = TestHost.Start();
            PhoneDevice device = host.SetUp();

            device.Send("tap search.png");
            device.WaitFor("Search for any news world wide");
            device.Send("tap Search");
            string screen = device.WaitFor("Please enter keywords to search.");
            Assert.Contains("Search News", screen);

            // Stop words only, sent with the keyboard's search key. The feed below still loads
            // and renumbers the screen, so the number is used only against the screen it came from.
            string entry = Regex.Match(screen, @"(\d+) +entry:").Groups[1].Value;
            device.Send($"type {entry} what is in of");
            device.Send("enter");
            screen = device.WaitFor("Please enter valid keyword(s).");
            Assert.Contains("Search News", screen);
        }
    }
}
