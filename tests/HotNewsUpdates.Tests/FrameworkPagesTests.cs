using System.Text.RegularExpressions;
using CommunityToolkit.Maui.Views;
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
            PhoneDevice device = ToMainPage(host);

            device.Send("tap search.png");
            string screen = device.WaitFor("Search for any news world wide");
            device.Send("tap Search");
            screen = device.WaitFor("Please enter keywords to search.");
            Assert.Contains("Search News", screen);

            // Stop words only, sent with the keyboard's search key.
            string entry = Regex.Match(screen, @"(\d+) +entry:").Groups[1].Value;
            device.Send($"type {entry} what is in of");
            device.Send($"enter {entry}");
            screen = device.WaitFor("Please enter valid keyword(s).");
            Assert.Contains("Search News", screen);
        }

        [Fact]
        public void CountryOkWithNoChoiceAsksToSelect()
        {
            // A culture without a region leaves the country unknown, so the country popup opens.
            using var host = TestHost.Start(culture: "en");
            PhoneDevice device = ToMainPage(host);

            device.WaitFor("Select COUNTRY");
            device.OnMain(() => Popup.OpenPopups.Last().GetVisualTreeDescendants().OfType<Picker>().First().SelectedIndex = -1);
            device.Send("tap Ok");
            string screen = device.WaitFor("Please select country name");
            Assert.DoesNotContain("Select COUNTRY", screen);
        }

        // First start: the set-up pages, then Start opens the shell with the main page.
        static PhoneDevice ToMainPage(TestHost host)
        {
            PhoneDevice device = host.Device;
            device.WaitFor("Continue");
            device.Send("tap Continue");
            device.WaitFor("Start");
            device.Send("tap Start");
            device.WaitFor("[AppMainPage]");
            return device;
        }
    }
}
