// Stand-in for the PrinceStars framework: the enums the app names, with the members it uses.
namespace PrinceStars
{
    public enum AppPathType
    {
        None, Absolute, MAIN, FLAGS, SharedCache, SharedFiles, Images
    }

    public enum PrinceStarsTheme
    {
        Light, Dark, BLUE, GREEN, RED, YELLOW
    }

    public enum PrinceStarsEmailTypes
    {
        SUPPORT
    }

    public enum AdDisplayType
    {
        Banner, MediumRectangle
    }

    public enum ProcessingAnimationType
    {
        Logo
    }

    public enum PrinceStarsServers
    {
        local2server
    }

    public enum PrinceStars_FileTypes
    {
        newsrss
    }

    public enum DeviceAccessMedium
    {
        Android, iOS, WinUI, macOS
    }
}
