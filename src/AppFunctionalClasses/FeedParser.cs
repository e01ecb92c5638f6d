using PrinceStars.Models;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

namespace HotNewsUpdates.AppFunctionalClasses
{
    /// <summary>
    /// Reads a publisher's feed. The constructor takes the publisher's names of the feed elements
    /// (or attributes) that hold each field, as the service's feed settings give them.
    /// A field name is an element name as written in the feed, with its prefix if it has one
    /// ("title", "pubDate", "dc:date", "content:encoded", "media:content"), or "element@attribute"
    /// for a value held in an attribute ("enclosure@url", "media:content@url", "link@href").
    /// An element with no text gives its url attribute, or else its href attribute, so
    /// "media:content", "enclosure", "media:thumbnail" and an Atom "link" work without "@".
    /// An empty name leaves the field empty.
    /// </summary>
    public class FeedParser
    {
        private readonly string title, content, publishDate, link, imageUrl, videoUrl;
        private readonly Uri feedUri;

        public FeedParser(string title, string content, string publishDate, string link, string imageUrl, string videoUrl, string rssUrl)
        {
            this.title = title;
            this.content = content;
            this.publishDate = publishDate;
            this.link = link;
            this.imageUrl = imageUrl;
            this.videoUrl = videoUrl;
            // Links in a feed may be relative to the feed's own address.
            Uri.TryCreate(rssUrl, UriKind.Absolute, out feedUri);
        }

        /// <summary>
        /// The items of an RSS 2.0, RDF (RSS 1.0) or Atom feed, or null when the text is not a feed.
        /// Dates are returned in UTC, not local time.
        /// </summary>
        public Task<List<NewsItem>> ParseRssAdvanced(string feedText, string itemElement)
        {
            // A large feed is parsed off the caller's thread.
            return Task.Run(() => Parse(feedText, itemElement));
        }

        private List<NewsItem> Parse(string feedText, string itemElement)
        {
            XElement root;
            try
            {
                root = XDocument.Parse(feedText).Root;
            }
            catch (XmlException)
            {
                return null;
            }
            FeedType type;
            switch (root.Name.LocalName)
            {
                case "rss":
                    type = FeedType.RSS;
                    break;
                case "RDF":
                    type = FeedType.RDF;
                    break;
                case "feed":
                    // Atom items are always entries, whatever name the caller asks for.
                    type = FeedType.Atom;
                    itemElement = "entry";
                    break;
                default:
                    return null;
            }
            // Items at any depth: RSS 2.0 keeps them in the channel, RDF and Atom beside it.
            List<NewsItem> news = new List<NewsItem>();
            foreach (XElement item in root.Descendants().Where(e => e.Name.LocalName == itemElement))
            {
                string text = Read(item, content);
                news.Add(new NewsItem
                {
                    Title = Read(item, title),
                    Content = text,
                    description = text,
                    Link = Absolute(Read(item, link)),
                    ImageUrl = Absolute(Read(item, imageUrl)),
                    VideoUrl = Absolute(Read(item, videoUrl)),
                    PublishDate = ReadDate(Read(item, publishDate)),
                    FeedType = type,
                });
            }
            return news;
        }

        // The first non-empty value of the named element (or attribute) in the item, looking at the
        // item's own children before nested ones (media:group holds media:content).
        private static string Read(XElement item, string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return "";
            }
            string[] parts = field.Split('@', 2);
            IEnumerable<XElement> found = item.Elements().Concat(item.Descendants()).Where(e => Matches(e, parts[0]));
            foreach (XElement e in found)
            {
                string value = parts.Length == 2 ? (string)e.Attribute(AttributeName(e, parts[1])) : e.Value.Trim();
                if (string.IsNullOrEmpty(value) && parts.Length == 1)
                {
                    value = (string)e.Attribute("url") ?? (string)e.Attribute("href");
                }
                if (!string.IsNullOrWhiteSpace(value))
                {
                    return value.Trim();
                }
            }
            return "";
        }

        // Names are matched as prefix:localname against the prefix the feed declares for the
        // element's namespace; an unprefixed name matches an element in the default namespace.
        private static bool Matches(XElement e, string name)
        {
            int colon = name.IndexOf(':');
            string prefix = colon < 0 ? "" : name.Substring(0, colon);
            return e.Name.LocalName == name.Substring(colon + 1) && (e.GetPrefixOfNamespace(e.Name.Namespace) ?? "") == prefix;
        }

        private static XName AttributeName(XElement e, string name)
        {
            int colon = name.IndexOf(':');
            if (colon < 0)
            {
                return name;
            }
            XNamespace ns = e.GetNamespaceOfPrefix(name.Substring(0, colon)) ?? XNamespace.None;
            return ns + name.Substring(colon + 1);
        }

        private string Absolute(string url)
        {
            if (string.IsNullOrEmpty(url) || feedUri == null)
            {
                return url;
            }
            return Uri.TryCreate(feedUri, url, out Uri full) ? full.AbsoluteUri : url;
        }

        // RFC 822 dates ("Mon, 09 Dec 2026 10:00:00 +0000" or "GMT") and ISO 8601 dates
        // (dc:date, Atom updated). The weekday is dropped because a wrong one fails the parse.
        private static DateTime ReadDate(string text)
        {
            int comma = text.IndexOf(',');
            if (comma > 0 && comma < 5)
            {
                text = text.Substring(comma + 1);
            }
            return DateTimeOffset.TryParse(text.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTimeOffset date) ? date.UtcDateTime : DateTime.MinValue;
        }
    }
}
