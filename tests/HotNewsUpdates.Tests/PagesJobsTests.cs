using Device;

namespace HotNewsUpdates.Tests
{
    // The main page's bottom tabs and the flyout's header and footer.
    [Collection("Device")]
    public class PagesJobsTests
    {
        // Job 12: tabs 0-3 open the messages, the publisher list, the share sheet and the about page.
        [Fact]
        public void BottomTabsOpenMessagesPublishersShareAndAbout()
        {
            using var host = TestHost.Start();
            PhoneDevice d = host.SetUp();

            d.Send("tap Communique.png");
            Assert.Contains("New publishers added", d.WaitFor("Welcome to Health Updates"));
            d.Send("back");
            d.WaitFor("[AppMainPage]");

            d.Send("tap Publishers");
            string screen = d.WaitFor("www.delhicarereport.example");
            foreach (string name in new[] { "India Health Times", "Global Health Wire", "Mumbai Medical News",
                "Britain Wellbeing Post", "American Health Daily", "Delhi Care Report" })
            {
                Assert.Contains($"<b>{name}</b>", screen);
            }
            Assert.DoesNotContain("Old Health Gazette", screen);
            d.Send("back");
            d.WaitFor("[AppMainPage]");

            d.Send("tap Refer/Share");
            string share = d.WaitForOutput("/Products/HealthUpdates/App");
            Assert.Contains("SHARE Health Updates | " + host.Urls[0] + "/site/Products/HealthUpdates", share);
            Assert.Contains("Download App Now...", share);

            d.Send("tap About");
            Assert.Contains("Version 1.0.0", d.WaitFor("Health Updates app is for all individuals"));
        }

        // Job 13: the header opens the about page with the flyout's text; the footer writes feedback
        // mail, or says the phone cannot when it has no mail app.
        [Fact]
        public void FlyoutHeaderOpensAboutAndFooterComposesFeedback()
        {
            using var host = TestHost.Start();
            PhoneDevice d = host.SetUp();

            d.Send("flyout");
            d.Send("tap producticon.png");
            string screen = d.WaitFor("Health app is for all individuals");
            Assert.Contains("[AboutAppPage]", screen);
            Assert.DoesNotContain("-- flyout --", screen);

            d.Send("flyout");
            d.Send("tap support@healthnews.example");
            d.WaitForOutput("EMAIL support@healthnews.example | Health Updates Ver:1.0.0- FeedBack (Android)");

            d.Send("mail off");
            d.Send("tap support@healthnews.example");
            Assert.Contains("Email Compose", d.WaitFor("email compose is not supported in your device."));
        }
    }
}
