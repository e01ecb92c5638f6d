// Server stand-in for the maker's news service: the program's start when run on its own.
using PrinceStars;

namespace NewsService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string urls = Environment.GetEnvironmentVariable("NEWSSERVICE_URLS");
            string data = Environment.GetEnvironmentVariable("NEWSSERVICE_DATA");
            NewsServer.Build(
                string.IsNullOrEmpty(urls) ? PrinceStarsSettings.ServiceAddresses : urls.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries),
                string.IsNullOrEmpty(data) ? Path.Combine(AppContext.BaseDirectory, "data") : data).Run();
        }
    }
}
