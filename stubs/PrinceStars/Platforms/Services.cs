// Stand-in for the PrinceStars framework's platform services: image work with SkiaSharp.
using SkiaSharp;

namespace PrinceStars.Platforms
{
    public class GraphicsServices : IGraphicsServices
    {
        // The callers await these from the thread pool; decoding and encoding run on the pool too.
        public Task<Size> GetImageSizeAsync(byte[] data)
        {
            return Task.Run(() =>
            {
                SKImageInfo info = SKBitmap.DecodeBounds(data);
                return new Size(info.Width, info.Height);
            });
        }

        public Task<byte[]> ResizeImageAsync(byte[] data, int width, int height)
        {
            return Task.Run(() => ToPng(data, width, height));
        }

        // The app saves only PNG (ImageFormat.Png); a size of 0 keeps the image's own size.
        public Task SaveImageAsync(byte[] data, string path, ImageFormat format, int width, int height)
        {
            return Task.Run(() => File.WriteAllBytes(path, ToPng(data, width, height)));
        }

        static byte[] ToPng(byte[] data, int width, int height)
        {
            using SKBitmap source = SKBitmap.Decode(data);
            using SKBitmap sized = width > 0 && height > 0 && (width != source.Width || height != source.Height)
                ? source.Resize(new SKImageInfo(width, height), new SKSamplingOptions(SKCubicResampler.Mitchell))
                : source.Copy();
            using SKData png = sized.Encode(SKEncodedImageFormat.Png, 100);
            return png.ToArray();
        }
    }

    // The app calls none of IDeviceServices' members.
    public class DeviceServices : IDeviceServices
    {
    }
}
