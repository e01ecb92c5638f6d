// Server stand-in for the maker's news service.
namespace NewsService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
