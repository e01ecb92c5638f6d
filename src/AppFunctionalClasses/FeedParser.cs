using PrinceStars.Models;

namespace HotNewsUpdates.AppFunctionalClasses
{
    /// <summary>
    /// Reads a publisher's feed. The constructor takes the publisher's names of the feed elements
    /// (or attributes) that hold each field, as the service's feed settings give them.
    /// </summary>
    public class FeedParser
    {
        public FeedParser(string title, string content, string publishDate, string link, string imageUrl, string videoUrl, string rssUrl)
        {
        }

        public Task<List<NewsItem>> ParseRssAdvanced(string feedText, string itemElement)
        {
            throw new NotImplementedException();
        }
    }
}
