// The picture size rules of the news card (DataTemplateSelector_NewsItems): the card downloads the
// story picture, resizes it by its shape, caches it as a PNG and shows that file.
using SkiaSharp;
using static HotNewsUpdates.AppMainPage;

namespace HotNewsUpdates.Tests
{
    [Collection("Device")]
    public class PictureRulesTests
    {
        static IEnumerable<Image> Images(IVisualTreeElement element)
        {
            return element.GetVisualChildren().SelectMany(c => c is Image i ? new[] { i } : Images(c));
        }

        [Theory]
        [InlineData(800, 600, 400, 300)]   // wide over 400: width 400
        [InlineData(100, 500, 80, 400)]    // tall over 400: height 400
        [InlineData(1000, 50, 300, 15)]    // wide but under 80 high: the wide 300 rule, width 300
        [InlineData(60, 500, 36, 300)]     // tall but under 80 wide: the other 300 rule, height 300
        public void CardShowsPictureResizedByItsShape(int width, int height, int shownWidth, int shownHeight)
        {
            using var host = TestHost.Start(data =>
            {
                using var bitmap = new SKBitmap(width, height);
                bitmap.Erase(SKColors.SteelBlue);
                using SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
                File.WriteAllBytes(Path.Combine(data, "files", "picture.png"), png.ToArray());
            });
            var item = new NewsItemC
            {
                Title = "Story",
                Content = "Summary",
                Link = host.Urls[0] + "/story/1",
                ImageUrl = host.Urls[0] + "/files/picture.png",
                PublishDate = DateTime.Now,
                LOGOFILENAME = "",
                PROVIDERNAME = "Daily Health",
            };
            // The card as the list builds it; its first image is the picture, the second the logo.
            Image picture = host.Device.OnMain(() =>
            {
                var card = (View)new DataTemplateSelector_NewsItems().SelectTemplate(item, null).CreateContent();
                card.BindingContext = item;
                return Images(card).First();
            });
            string file = null;
            for (int waited = 0; file == null && waited < 20000; waited += 100)
            {
                Thread.Sleep(100);
                file = host.Device.OnMain(() => (picture.Source as FileImageSource)?.File);
            }
            Assert.NotNull(file);
            Assert.EndsWith(".png", file);
            SKImageInfo shown = SKBitmap.DecodeBounds(File.ReadAllBytes(file));
            Assert.Equal((shownWidth, shownHeight), (shown.Width, shown.Height));
        }
    }
}
