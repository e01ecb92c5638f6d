// Stand-in for the PrinceStars framework: one news item, as the service and the feed parser give it.
namespace PrinceStars.Models
{
    public class NewsItem
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string description { get; set; }
        // Holds the app's own FeedType value, which this framework cannot name.
        public object FeedType { get; set; }
        public string ID { get; set; }
        public string ImageUrl { get; set; }
        public string Link { get; set; }
        public DateTime PublishDate { get; set; }
        public string VideoUrl { get; set; }
        public string LOGOFILENAME { get; set; }
        public string PROVIDERNAME { get; set; }
    }
}
