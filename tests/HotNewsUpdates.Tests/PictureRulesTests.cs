// The picture size rules of the news card (DataTemplateSelector_NewsItems): the card downloads the
// story picture, resizes it by its shape, caches it as a PNG and shows that file.
using System.Net;
using Device;
using SkiaSharp;
using static HotNewsUpdates.AppMainPage;

namespace HotNewsUpdates.Tests
{
    [Collection("Device")]
    public class PictureRulesTests : IClassFixture<PictureRulesTests.Pictures>
    {
        // A portrait phone and a web server answering /<width>x<height>.png with a picture of that size.
        public sealed class Pictures : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            public string Url { get; } = StartUpTests.FreeAddress() + "/";
            public PhoneDevice Phone { get; }

            public Pictures()
            {
                listener.Prefixes.Add(Url);
                listener.Start();
                Task.Run(Serve);
                Phone = PhoneDevice.Start(new DeviceOptions { DataDir = StartUpTests.NewDir() });
            }

            async Task Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    string[] size = Path.GetFileNameWithoutExtension(context.Request.Url.AbsolutePath).Split('x');
                    using var bitmap = new SKBitmap(int.Parse(size[0]), int.Parse(size[1]));
                    bitmap.Erase(SKColors.SteelBlue);
                    using SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
                    context.Response.ContentType = "image/png";
                    context.Response.OutputStream.Write(png.ToArray());
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                Phone.Dispose();
                listener.Stop();
            }
        }

        readonly Pictures pictures;

        public PictureRulesTests(Pictures pictures)
        {
            this.pictures = pictures;
        }

        static IEnumerable<Image> Images(IVisualTreeElement element)
        {
            return element.GetVisualChildren().SelectMany(c => c is Image i ? new[] { i } : Images(c));
        }

        [Theory]
        [InlineData(800, 600, 400, 300)]   // wide over 400: width 400
        [InlineData(100, 500, 80, 400)]    // tall over 400: height 400
        [InlineData(1000, 50, 300, 15)]    // a thin strip skips the 400 rules: width 300
        [InlineData(60, 500, 36, 300)]     // too narrow for the tall rule: height 300
        [InlineData(150, 100, 300, 200)]   // small and wide: enlarged to width 300
        [InlineData(120, 120, 300, 300)]   // small and square: height 300
        public void CardShowsPictureResizedByItsShape(int width, int height, int shownWidth, int shownHeight)
        {
            var item = new NewsItemC
            {
                Title = "Story",
                Content = "Summary",
                Link = pictures.Url + "story",
                ImageUrl = pictures.Url + width + "x" + height + ".png",
                PublishDate = DateTime.Now,
                LOGOFILENAME = "",
                PROVIDERNAME = "Daily Health",
            };
            // The card as the list builds it; its first image is the picture, the second the logo.
            Image picture = pictures.Phone.OnMain(() =>
            {
                var card = (View)new DataTemplateSelector_NewsItems().SelectTemplate(item, null).CreateContent();
                card.BindingContext = item;
                return Images(card).First();
            });
            string file = null;
            for (int waited = 0; file == null && waited < 20000; waited += 100)
            {
                Thread.Sleep(100);
                file = pictures.Phone.OnMain(() => (picture.Source as FileImageSource)?.File);
            }
            Assert.NotNull(file);
            Assert.EndsWith(".png", file);
            SKImageInfo shown = SKBitmap.DecodeBounds(File.ReadAllBytes(file));
            Assert.Equal((shownWidth, shownHeight), (shown.Width, shown.Height));
        }
    }
}
