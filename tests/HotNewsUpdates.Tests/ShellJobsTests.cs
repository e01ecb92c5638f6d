// The flyout's publisher list, choosing country and language, one publisher's feed and the offline
// alerts, driven from AppShell as a user drives them.
using CommunityToolkit.Maui.Views;
using Device;
using static HotNewsUpdates.Tests.TestHost;

namespace HotNewsUpdates.Tests
{
    [Collection("Device")]
    public class ShellJobsTests
    {
        // The open flyout and what lies over it; the top popup.
        static string Flyout(string screen) => Layer(screen, "-- flyout --");

        static string OnTop(string screen) => Layer(screen, "-- popup --");

        // The flyout shows the publisher and the default feed has fully loaded: a choice made while
        // it still loads is dropped by the app (one load at a time).
        static void ShownAndLoaded(PhoneDevice d, string publisher) =>
            Until(d.Screen, s => Flyout(s).Contains(publisher) && s.Contains("list (60 rows)") && !s.Contains("(busy)"));

        static string Layer(string screen, string mark) => screen.Contains(mark) ? screen.Substring(screen.IndexOf(mark)) : "";

        // A phone's picker cannot be emptied by a tap; the test empties the open popup's picker to
        // stand for no choice.
        static void ClearChoice(PhoneDevice d) => d.OnMain(() => Popup.OpenPopups.Last().GetVisualTreeDescendants().OfType<Picker>().First().SelectedIndex = -1);

        // Job 4: local publishers first in server order; a logo that does not download leaves the
        // name; a pull reloads the list from the service.
        [Fact]
        public void FlyoutListsPublishersAndPullReloads()
        {
            using var host = TestHost.Start(data => File.Delete(Path.Combine(data, "files", "iht.png")));
            PhoneDevice d = host.SetUp();
            d.Send("flyout open");
            string list = Flyout(Until(d.Screen, s => Flyout(s).Contains("[image ghw.png]") && Flyout(s).Contains("[image mmn.png]")));
            int[] at = new[] { "India Health Times", "[image mmn.png]", "Delhi Care Report", "[image ghw.png]" }.Select(n => list.IndexOf(n)).ToArray();
            Assert.True(at[0] >= 0 && at.SequenceEqual(at.Order()), list);
            Assert.Contains("list (4 rows)", list);

            TestHost.Edit(Path.Combine(host.ServiceData, "publishers.json"), "\"ACTIVE\":true,\"APPID\":\"13\",\"MODIFIEDON\":\"2025-05-07", "\"ACTIVE\":false,\"APPID\":\"13\",\"MODIFIEDON\":\"2025-05-07");
            d.Send("pull");
            Assert.DoesNotContain("Delhi Care Report", Flyout(d.WaitFor("list (3 rows)")));
        }

        // Job 6: the publisher's category-13 feed, RSS, Atom or RDF, read through its own field
        // names; the feed lists its items oldest first here, the app shows them newest first.
        [Theory]
        [InlineData("iht.xml", "iht.png", "Air pollution: what the research says", "Dengue: new study shows benefits")]
        [InlineData("ghw.atom", "ghw.png", "Diabetes care: doctors issue advice", "Yoga: new study shows benefits")]
        [InlineData("mmn-en.rdf", "mmn.png", "Heart health: cases rise in cities", "New vaccines reach rural clinics")]
        public void PublisherFeedShowsNewestFirst(string feed, string logo, string newest, string oldest)
        {
            using var host = TestHost.Start(data =>
            {
                // One item a line: keep the head and the closing line, reverse the items.
                string[] lines = File.ReadAllLines(Path.Combine(data, "feeds", feed));
                File.WriteAllLines(Path.Combine(data, "feeds", feed), lines.Take(2).Concat(lines[2..^1].Reverse()).Append(lines[^1]));
            });
            PhoneDevice d = host.SetUp();
            d.Send("flyout open");
            ShownAndLoaded(d, $"[image {logo}]");
            d.Send($"select {logo}");
            string screen = Until(d.Screen, s => s.StartsWith("== Health [") && s.Contains("list (6 rows)"));
            Assert.InRange(screen.IndexOf(newest), 0, screen.IndexOf(oldest));
            Assert.DoesNotContain("Sleep: doctors issue advice", screen);
        }

        // Job 6: a feed that is not a feed, and a feed with no items, each end in the app's alert.
        [Fact]
        public void UnreadableOrEmptyFeedIsReported()
        {
            using var host = TestHost.Start(data =>
            {
                File.WriteAllText(Path.Combine(data, "feeds", "iht.xml"), "<html><body>Moved</body></html>");
                File.WriteAllText(Path.Combine(data, "feeds", "dcr.xml"), "<rss version=\"2.0\"><channel><title>Delhi</title></channel></rss>");
            });
            PhoneDevice d = host.SetUp();
            d.Send("flyout open");
            ShownAndLoaded(d, "[image iht.png]");
            d.Send("select iht.png");
            Assert.Contains("India Health Times", OnTop(d.WaitFor("No news update retrieved.")));
            d.Send("tap Ok");
            d.Send("flyout open");
            d.Send("select Delhi Care Report");
            Assert.Contains("Delhi Care Report", OnTop(d.WaitFor("No news update available.")));
        }

        // Job 5, and job 6's title in the chosen language: with no country known the country popup
        // opens; India then Hindi set the tabs, reload the publishers and the default feed.
        [Fact]
        public void NoCountryAsksForCountryThenLanguage()
        {
            using var host = TestHost.Start(null, "en");
            PhoneDevice d = host.SetUp();
            Assert.Contains("{ INDIA | UNITED KINGDOM | UNITED STATES | World }", d.WaitFor("Select COUNTRY"));
            d.Send("tap Ok"); // INDIA, the first, is chosen
            Assert.Contains("{ ENGLISH | HINDI | MARATHI }", d.WaitFor("Select your preferred language"));
            d.Send("pick ENGLISH HINDI");
            d.Send("tap Ok");
            d.Send("flyout open");
            string screen = Until(d.Screen, s => Flyout(s).Contains("[image ss.png]") && s.Contains("list (6 rows)"));
            Assert.Contains("[image india.png]\n", screen);
            Assert.Contains(" India\n", screen);
            Assert.Contains(" Hindi\n", screen);
            Assert.Contains("डेंगू से बचाव के उपाय", screen);
            Assert.Contains("list (1 rows)", Flyout(screen));
            d.Send("select ss.png");
            d.WaitFor("== स्वास्थ्य [");
        }

        // Job 5: Ok with no country, then with no language, asks for one.
        [Fact]
        public void OkWithNoChoiceAsksToSelect()
        {
            using var host = TestHost.Start(null, "en");
            PhoneDevice d = host.SetUp();
            d.WaitFor("Select COUNTRY");
            ClearChoice(d);
            d.Send("tap Ok");
            d.WaitFor("Please select country name");
            d.Send("tap Ok");
            // Still no country: the next load of the publishers asks again.
            d.Send("flyout open");
            d.Send("pull");
            d.WaitFor("Select COUNTRY");
            d.Send("tap Ok");
            d.WaitFor("Select your preferred language");
            ClearChoice(d);
            d.Send("tap Ok");
            Assert.Contains("Language", OnTop(d.WaitFor("Please select your preferred language.")));
        }

        // Job 14: with no network, choosing a publisher and pulling the flyout each give the alert.
        [Fact]
        public void OfflineLoadsShowNoInternet()
        {
            using var host = TestHost.Start();
            PhoneDevice d = host.SetUp();
            d.Send("flyout open");
            Until(d.Screen, s => Flyout(s).Contains("Delhi Care Report"));
            d.Send("offline on");
            d.Send("select Delhi Care Report");
            Assert.Contains("No Internet", OnTop(d.WaitFor("Please connect to the internet and try again.")));
            d.Send("tap Ok");
            d.Send("flyout open");
            d.Send("pull");
            Assert.Contains("No Internet", OnTop(d.WaitFor("Please connect to the internet and try again.")));
        }
    }
}
