// Stand-in for the PrinceStars framework's platform services: image work with SkiaSharp.
namespace PrinceStars.Platforms
{
    public class GraphicsServices : IGraphicsServices
    {
        public Task<Size> GetImageSizeAsync(byte[] data)
        {
            throw new NotImplementedException();
        }

        public Task<byte[]> ResizeImageAsync(byte[] data, int width, int height)
        {
            throw new NotImplementedException();
        }

        public Task SaveImageAsync(byte[] data, string path, ImageFormat format, int width, int height)
        {
            throw new NotImplementedException();
        }
    }

    public class DeviceServices : IDeviceServices
    {
    }
}
