// Stand-in for the PrinceStars framework: the client of the maker's news service (HTTP to the
// configured addresses; the news service stand-in answers here).
using System.Data;
using PrinceStars.Models;

namespace PrinceStars
{
    public class ClientPrinceStars
    {
        public Task<bool> ChangeToNextAvailableServiceServer()
        {
            throw new NotImplementedException();
        }

        public Task<DataTable> GetActiveNewsProviders(List<string> parameters)
        {
            throw new NotImplementedException();
        }

        public Task<DataTable> GetNewsCountries(List<string> parameters)
        {
            throw new NotImplementedException();
        }

        public Task<DataTable> GetNewsLanguages(List<string> parameters)
        {
            throw new NotImplementedException();
        }

        public Task<DataTable> GetActiveNewsLinks(List<string> parameters)
        {
            throw new NotImplementedException();
        }

        public Task<List<NewsItem>> NewsItemsBroadSearch(List<string> parameters)
        {
            throw new NotImplementedException();
        }

        public Task<List<NewsItem>> SearchNewsItems(List<string> parameters)
        {
            throw new NotImplementedException();
        }

        public Task<string> ReadWebResponseStringAsync(string url, PrinceStars_FileTypes type)
        {
            throw new NotImplementedException();
        }

        public void SwitchServer(PrinceStarsServers server, bool keep)
        {
            throw new NotImplementedException();
        }

        public Task<List<List<string>>> GetPrinceStarsTenAdvertisements(List<string> parameters)
        {
            throw new NotImplementedException();
        }

        public Task<List<List<string>>> GetPrinceStarsFiveAdvertisements(List<string> parameters)
        {
            throw new NotImplementedException();
        }

        public Task<int> DownloadLargeWebFileAsync(string url, string destPath, CancellationToken token, int bufferSize, Action<long, long> progress)
        {
            throw new NotImplementedException();
        }

        public Task<byte[]> DownloadWebImageAsync(string url)
        {
            throw new NotImplementedException();
        }

        // Framework-internal: the start-up check's product status (lowest version allowed, disabled).
        public Task<DataTable> GetProductStatus(string productId, string version)
        {
            throw new NotImplementedException();
        }

        // Framework-internal: the service's messages for this product (the Communique page).
        public Task<DataTable> GetCommuniques(string productId)
        {
            throw new NotImplementedException();
        }

        // Framework-internal: a system file (logos) from the service's file endpoint; 1 = success.
        public Task<int> DownloadSystemFile(string fileName, string destPath)
        {
            throw new NotImplementedException();
        }
    }
}
