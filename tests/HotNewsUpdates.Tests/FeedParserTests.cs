/*
 * Tests FeedParser.ParseRssAdvanced on RSS 2.0 text. Each test builds a parser from the element
 * names to read plus the feed's own address, then parses every element named "item". The first
 * test checks that a title is trimmed and that the plain link element is taken over an atom:link.
 * It also checks that media:content's url becomes the image and that dates with an offset or GMT
 * come out in UTC. The second checks that an "element@attribute" name reads an attribute, and that
 * a relative address is resolved against the feed's address.
 */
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
            // 10:00 at +05:30 is 04:30 UTC, so the offset in the pubDate is applied rather than
            // dropped.
            Assert.Equal(new DateTime(2026, 12, 9, 4, 30, 0, DateTimeKind.Utc), news[0].PublishDate);
            Assert.Equal(FeedType.RSS, news[0].FeedType);
            Assert.Equal(new DateTime(2026, 12, 10, 8, 30, 0, DateTimeKind.Utc), news[1].PublishDate);
            // The second item has no media:content, so its ImageUrl must be an empty string, not
            // null.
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

            // The relative url replaces the last segment of FeedUrl: health.xml under /feeds/
            // gives /feeds/pictures/a.jpg, while the absolute url in item B is kept unchanged.
            Assert.Equal("http://127.0.0.1/feeds/pictures/a.jpg", news[0].ImageUrl);
            Assert.Equal("https://cdn.test/b.jpg", news[1].ImageUrl);
        }
    }
}
