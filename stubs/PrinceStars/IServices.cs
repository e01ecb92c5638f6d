// Stand-in for the PrinceStars framework: the services the app receives from DI.
namespace PrinceStars
{
    public interface IGraphicsServices
    {
        Task<Size> GetImageSizeAsync(byte[] data);

        Task<byte[]> ResizeImageAsync(byte[] data, int width, int height);

        Task SaveImageAsync(byte[] data, string path, ImageFormat format, int width, int height);
    }

    // The app calls none of its members.
    public interface IDeviceServices
    {
    }
}
