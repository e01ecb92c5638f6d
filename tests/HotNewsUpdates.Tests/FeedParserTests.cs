using HotNewsUpdates.AppFunctionalClasses;

namespace HotNewsUpdates.Tests
{
    public class FeedParserTests
    {
        private const string FeedUrl = "http://127.0.0.1/feeds/health.xml";

        [Fact]
        public async Task Rss2ReadsMediaContentUrlAndRfc822Date()
        {
            string feed = """
                <rss version="2.0" xmlns:media="http://search.yahoo.com/mrss/" xmlns:atom="http://www.w3.org/2005/Atom">
                  <channel><title>Channel</title>
                    <item>
                      <title> Flu season </title><description>Get the jab.</description>
                      <atom:link href="http://wrong/" /><link>http://news.test/flu</link>
                      <pubDate>Mon, 09 Dec 2026 10:00:00 +0530</pubDate>
                      <media:content url="http://news.test/flu.jpg" medium="image" />
                    </item>
                    <item><title>Second</title><pubDate>Tue, 10 Dec 2026 08:30:00 GMT</pubDate></item>
                  </channel>
                </rss>
                """;
            var news = await new FeedParser("title", "description", "pubDate", "link", "media:content", "", FeedUrl).ParseRssAdvanced(feed, "item");

            Assert.Equal(2, news.Count);
            Assert.Equal("Flu season", news[0].Title);
            Assert.Equal("Get the jab.", news[0].Content);
            Assert.Equal("http://news.test/flu", news[0].Link);
            Assert.Equal("http://news.test/flu.jpg", news[0].ImageUrl);
            Assert.Equal("", news[0].VideoUrl);
            Assert.Equal(new DateTime(2026, 12, 9, 4, 30, 0, DateTimeKind.Utc), news[0].PublishDate);
            Assert.Equal(FeedType.RSS, news[0].FeedType);
            Assert.Equal(new DateTime(2026, 12, 10, 8, 30, 0, DateTimeKind.Utc), news[1].PublishDate);
            Assert.Equal("", news[1].ImageUrl);
        }

        [Fact]
        public async Task AttributeHeldImageIsReadAndMadeAbsolute()
        {
            string feed = """
                <rss version="2.0"><channel>
                  <item><title>A</title><enclosure url="pictures/a.jpg" type="image/jpeg" /></item>
                  <item><title>B</title><enclosure url="https://cdn.test/b.jpg" type="image/jpeg" /></item>
                </channel></rss>
                """;
            var news = await new FeedParser("title", "", "", "", "enclosure@url", "", FeedUrl).ParseRssAdvanced(feed, "item");

            Assert.Equal("http://127.0.0.1/feeds/pictures/a.jpg", news[0].ImageUrl);
            Assert.Equal("https://cdn.test/b.jpg", news[1].ImageUrl);
        }

        [Fact]
        public async Task RdfReadsItemsBesideTheChannelWithDcDate()
        {
            string feed = """
                <rdf:RDF xmlns:rdf="http://www.w3.org/1999/02/22-rdf-syntax-ns#" xmlns="http://purl.org/rss/1.0/" xmlns:dc="http://purl.org/dc/elements/1.1/">
                  <channel rdf:about="http://news.test/"><title>Channel</title></channel>
                  <item rdf:about="http://news.test/1">
                    <title>Heat wave</title><link>http://news.test/1</link><description>Drink water.</description>
                    <dc:date>2026-12-09T10:00:00+05:30</dc:date>
                  </item>
                </rdf:RDF>
                """;
            var news = await new FeedParser("title", "description", "dc:date", "link", "", "", FeedUrl).ParseRssAdvanced(feed, "item");

            var item = Assert.Single(news);
            Assert.Equal("Heat wave", item.Title);
            Assert.Equal("Drink water.", item.Content);
            Assert.Equal(new DateTime(2026, 12, 9, 4, 30, 0, DateTimeKind.Utc), item.PublishDate);
            Assert.Equal(FeedType.RDF, item.FeedType);
        }

        [Fact]
        public async Task AtomReadsEntriesWithLinkHref()
        {
            string feed = """
                <feed xmlns="http://www.w3.org/2005/Atom">
                  <title>Channel</title>
                  <entry>
                    <title>Sleep well</title><link href="http://news.test/sleep" />
                    <summary>Eight hours.</summary><updated>2026-12-09T10:00:00Z</updated>
                  </entry>
                </feed>
                """;
            var news = await new FeedParser("title", "summary", "updated", "link", "", "", FeedUrl).ParseRssAdvanced(feed, "item");

            var item = Assert.Single(news);
            Assert.Equal("Sleep well", item.Title);
            Assert.Equal("Eight hours.", item.Content);
            Assert.Equal("http://news.test/sleep", item.Link);
            Assert.Equal(new DateTime(2026, 12, 9, 10, 0, 0, DateTimeKind.Utc), item.PublishDate);
            Assert.Equal(FeedType.Atom, item.FeedType);
        }

        [Fact]
        public async Task NotAFeedGivesNullAndAFeedWithoutItemsGivesEmpty()
        {
            var parser = new FeedParser("title", "description", "pubDate", "link", "", "", FeedUrl);

            Assert.Null(await parser.ParseRssAdvanced("<html><body>Not found</body></html>", "item"));
            Assert.Null(await parser.ParseRssAdvanced("Service unavailable", "item"));
            Assert.Empty(await parser.ParseRssAdvanced("<rss version=\"2.0\"><channel><title>Quiet</title></channel></rss>", "item"));
        }
    }
}
