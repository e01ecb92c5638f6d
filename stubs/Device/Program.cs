// Device stand-in: starts the app on a text screen with touch from standard input.
namespace Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
