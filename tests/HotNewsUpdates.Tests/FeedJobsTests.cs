// The default feed with paging and refresh, search, the news card, opening a story, and sharing or
// saving from a card, driven on the device against the service's data.
using System.Globalization;
using System.Text.RegularExpressions;
using Device;

namespace HotNewsUpdates.Tests
{
    [Collection("Device")]
    public class FeedJobsTests
    {
        // The newest INDIA/ENGLISH item: Global Health Wire, story 23, picture story4.png.
        const string First = "Diabetes care: doctors issue advice";
        const string Repeated = "Heart-friendly diet lowers risk, study finds";

        // Set-up, then the default feed's first page (50 items and 10 ad slots), fully loaded: a
        // reload asked for while one runs is dropped by the app.
        static PhoneDevice ToFeed(TestHost host, string rows = "list (60 rows)")
        {
            Loaded(host.SetUp(), rows);
            return host.Device;
        }

        // The screen once the list shows the rows and nothing is loading.
        static string Loaded(PhoneDevice device, string rows) => TestHost.Until(device.Screen, s => s.Contains(rows) && !s.Contains("(busy)"));

        // Searches from the title bar's popup and waits for the results to finish loading.
        static string Search(PhoneDevice device, string words, string rows)
        {
            device.Send("tap search.png");
            string screen = device.WaitFor("Search for any news world wide");
            device.Send($"type {Regex.Match(screen, @"(\d+) +entry:").Groups[1].Value} {words}");
            device.Send("tap Search");
            return Loaded(device, rows);
        }

        // The list rows in screen order: a card holds its swipe line, an ad slot shows nothing.
        static List<string> Rows(string screen) => Regex.Split(screen, @"\n *\d+   row\r?(?=\n)").Skip(1).ToList();

        static string Kinds(string screen) => string.Concat(Rows(screen).Select(r => r.Contains("swipe:") ? "c" : "a"));

        static List<DateTime> Dates(string screen) => Regex.Matches(screen, @"</b> \| (.+?)\r?\n")
            .Select(m => DateTime.ParseExact(m.Groups[1].Value, "d-MMM-yyyy hh:mm tt", new CultureInfo("en-IN"))).ToList();

        static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;

        [Fact]
        public void DefaultFeedIsNewestFirstWithAdSlotsPagesOnScrollAndReloadsOnPull()
        {
            using var host = TestHost.Start();
            PhoneDevice device = ToFeed(host);
            string screen = device.Send("wait 300");
            Assert.Equal(string.Concat(Enumerable.Repeat("ccccca", 10)), Kinds(screen));
            Assert.Equal(Dates(screen).OrderByDescending(d => d), Dates(screen));

            // The next page repeats a listed title; it is dropped.
            device.Send("scroll");
            screen = device.WaitFor("list (70 rows)");
            Assert.Equal(59, Dates(screen).Count);
            Assert.Equal(1, Count(screen, Repeated));

            device.Send("pull");
            device.WaitFor("list (60 rows)");
        }

        // A call the first address leaves unanswered is made again on the next address that answers.
        [Fact]
        public void DefaultFeedLoadsFromTheNextServerWhenTheFirstStopsAnswering()
        {
            using var host = TestHost.Start();
            PhoneDevice device = ToFeed(host);
            TestHost.Edit(Path.Combine(host.ServiceData, "items.json"), First, "Diabetes care: served by the next address");
            host.ServeOn(host.Urls[1..]);
            device.Send("pull");
            device.WaitFor("Diabetes care: served by the next address");
        }

        [Fact]
        public void FeedIsSortedByTimeNotByArrivalAndKeepsARepeatedTitleOnce()
        {
            // The service orders by date text, so a later zone puts this older copy first.
            using var host = TestHost.Start(data => TestHost.Edit(Path.Combine(data, "items.json"), "\"2025-06-21T00:00:00Z\"", "\"2025-07-01T01:00:00+09:00\""));
            string screen = ToFeed(host, "list (58 rows)").Send("wait 300");
            List<string> rows = Rows(screen);
            Assert.Contains(First, rows[0]);
            Assert.Contains("Researchers link diet and heart health.", rows[1]);
            Assert.Equal(1, Count(screen, Repeated));
        }

        [Fact]
        public void SearchStopsAtTheFirstStageWithResultsAndBackRestoresTheFeed()
        {
            using var host = TestHost.Start();
            PhoneDevice device = ToFeed(host);
            // Back while the search still loads is dropped by the app, as a reload is.
            string screen = Search(device, "vaccin", "list (4 rows)");
            Assert.All(Rows(screen), r => Assert.Contains("vaccin", r, StringComparison.OrdinalIgnoreCase));
            Assert.DoesNotContain("-- popup --", screen);

            device.Send("back");
            Loaded(device, "list (60 rows)");

            // No item holds both words: the any-word stage's whole-word results are kept, and the
            // part-word stage's "vaccines" is not asked for.
            screen = Search(device, "vaccine qqzx", "list (3 rows)");
            Assert.DoesNotContain("New vaccines reach rural clinics", screen);
        }

        [Fact]
        public void NewsCardShowsTitleSummaryCachedPictureLogoAndPublisherDate()
        {
            using var host = TestHost.Start();
            PhoneDevice device = ToFeed(host);
            // Another Global Health Wire card may show its logo first; the first card shows its
            // picture before its logo.
            string card = Rows(TestHost.Until(device.Screen, s => Rows(s).FirstOrDefault()?.Contains("[image ghw.png]") == true))[0];
            Assert.Contains(First, card);
            Assert.Contains("Global report on diabetes care; doctors issue advice.", card);
            string date = new DateTime(2025, 6, 30, 18, 0, 0, DateTimeKind.Utc).ToLocalTime().ToString("d-MMM-yyyy hh:mm tt", new CultureInfo("en-IN"));
            Assert.Contains($"<b>Global Health Wire</b> | {date}", card);
            string picture = Path.Combine(host.DeviceData, "cache", Regex.Match(card, @"\[image (\w+\.png)\]").Groups[1].Value);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(picture).Take(4));
        }

        [Fact]
        public void OpeningAStoryShowsItsLinkAndSharesItOrShowsNoContentOffline()
        {
            using var host = TestHost.Start();
            PhoneDevice device = ToFeed(host);
            device.Send($"tap {First}");
            string screen = device.WaitFor("[NewsDetails]");
            string link = Regex.Match(screen, @"web (http\S+/story/23)").Groups[1].Value;
            Assert.NotEmpty(link);
            // The progress bar is hidden once the story has loaded.
            TestHost.Until(device.Screen, s => !s.Contains("progress"));
            // The share tab and the title-bar share button, each by its number on a fresh screen:
            // the page renumbers as it loads.
            for (int i = 0; i < 2; i++)
            {
                device.Send("tap " + Regex.Matches(device.Screen(), @"(\d+) +\[image share\.png\]")[i].Groups[1].Value);
            }
            TestHost.Until(() => device.Output, o => Count(o, $"SHARE {First} | {link}") == 2);

            device.Send("back");
            device.WaitFor("[AppMainPage]");
            device.Send("offline on");
            device.Send($"tap {First}");
            screen = device.WaitFor("Contents not available");
            Assert.DoesNotContain("share.png", screen);
        }

        [Fact]
        public void CardSharesItsLinkAndSavesItsPictureOrOpensItInTheBrowser()
        {
            using var host = TestHost.Start();
            PhoneDevice device = ToFeed(host);
            device.Send($"swipe right {First}");
            device.WaitForOutput($"SHARE {First} | http");
            Assert.Matches(@"SHARE .+ \| http\S+/story/23", device.Output);

            device.Send($"swipe left {First}");
            string saved = Regex.Match(device.WaitFor("Image Saved"), @"Image location : (.+?)\r?\n").Groups[1].Value;
            Assert.Equal(Path.GetFullPath(Path.Combine(host.DeviceData, "storage", "Pictures")), Path.GetDirectoryName(saved));
            Assert.True(File.Exists(saved));

            // With the picture gone from the service the download fails.
            device.Send("tap Ok");
            File.Delete(Path.Combine(host.ServiceData, "files", "story4.png"));
            device.Send($"swipe left {First}");
            device.WaitForOutput("BROWSER http");
            Assert.Matches(@"BROWSER http\S+/files/story4\.png", device.Output);
        }
    }
}
