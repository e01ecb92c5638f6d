// Stand-in for the PrinceStars framework: the client of the maker's news service (HTTP to the
// configured addresses; the news service stand-in answers here).
using System.Data;
using System.Globalization;
using System.Net.Http.Json;
using PrinceStars.Models;

namespace PrinceStars
{
    public class ClientPrinceStars
    {
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        // Which configured address every client uses; moved on when a server stops answering.
        static int current;
        // Set by SwitchServer for this client only.
        string switched;

        // The service's wire form of a table: column names, then rows of text (null = DBNull).
        class TableAnswer
        {
            public List<string> Columns { get; set; }
            public List<List<string>> Rows { get; set; }
        }

        string Address
        {
            get
            {
                string[] all = PrinceStarsSettings.ServiceAddresses;
                string address = !string.IsNullOrEmpty(switched) ? switched : all.Length == 0 ? "" : all[current % all.Length];
                return address.TrimEnd('/');
            }
        }

        public async Task<bool> ChangeToNextAvailableServiceServer()
        {
            switched = null;
            string[] all = PrinceStarsSettings.ServiceAddresses;
            for (int i = 1; i <= all.Length; i++)
            {
                int next = (current + i) % all.Length;
                try
                {
                    // A quick probe, so a dead address does not hold the user up.
                    using CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(3));
                    using HttpResponseMessage r = await Http.GetAsync(all[next].TrimEnd('/') + "/ping", cts.Token);
                    if (r.IsSuccessStatusCode)
                    {
                        current = next;
                        return true;
                    }
                }
                catch
                {
                }
            }
            return false;
        }

        public Task<DataTable> GetActiveNewsProviders(List<string> parameters)
        {
            return PostTable("providers", parameters);
        }

        public Task<DataTable> GetNewsCountries(List<string> parameters)
        {
            return PostTable("countries", parameters);
        }

        public Task<DataTable> GetNewsLanguages(List<string> parameters)
        {
            return PostTable("languages", parameters);
        }

        public Task<DataTable> GetActiveNewsLinks(List<string> parameters)
        {
            return PostTable("links", parameters);
        }

        public Task<List<NewsItem>> NewsItemsBroadSearch(List<string> parameters)
        {
            return Post<List<NewsItem>>("broadsearch", parameters);
        }

        public Task<List<NewsItem>> SearchNewsItems(List<string> parameters)
        {
            return Post<List<NewsItem>>("search", parameters);
        }

        public async Task<string> ReadWebResponseStringAsync(string url, PrinceStars_FileTypes type)
        {
            try
            {
                return await Http.GetStringAsync(url);
            }
            catch
            {
                return "-11";
            }
        }

        public void SwitchServer(PrinceStarsServers server, bool keep)
        {
            switched = PrinceStarsSettings.Local2ServerAddress;
        }

        public Task<List<List<string>>> GetPrinceStarsTenAdvertisements(List<string> parameters)
        {
            return Post<List<List<string>>>("ads", parameters);
        }

        public Task<List<List<string>>> GetPrinceStarsFiveAdvertisements(List<string> parameters)
        {
            return Post<List<List<string>>>("ads", parameters);
        }

        public async Task<int> DownloadLargeWebFileAsync(string url, string destPath, CancellationToken token, int bufferSize, Action<long, long> progress)
        {
            try
            {
                using HttpResponseMessage r = await Http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token);
                r.EnsureSuccessStatusCode();
                long total = r.Content.Headers.ContentLength ?? -1, done = 0;
                Directory.CreateDirectory(Path.GetDirectoryName(destPath));
                // Written beside the file and moved into place, so cards asking for the same logo
                // at once each get it, and none reads it half written.
                string part = destPath + "." + Guid.NewGuid().ToString("N") + ".part";
                using (Stream source = await r.Content.ReadAsStreamAsync(token))
                using (FileStream target = File.Create(part))
                {
                    byte[] block = new byte[bufferSize];
                    int read;
                    while ((read = await source.ReadAsync(block, token)) > 0)
                    {
                        await target.WriteAsync(block.AsMemory(0, read), token);
                        done += read;
                        progress?.Invoke(done, total);
                    }
                }
                File.Move(part, destPath, true);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        public async Task<byte[]> DownloadWebImageAsync(string url)
        {
            try
            {
                return await Http.GetByteArrayAsync(url);
            }
            catch
            {
                return null;
            }
        }

        // Framework-internal: the start-up check's product status (lowest version allowed, disabled).
        public Task<DataTable> GetProductStatus(string productId, string version)
        {
            return WithRetry(() => PostTable("product", new List<string> { productId, version }), t => t == null);
        }

        // Framework-internal: the service's messages for this product (the Communique page).
        public Task<DataTable> GetCommuniques(string productId)
        {
            return WithRetry(() => PostTable("communiques", new List<string> { productId }), t => t == null);
        }

        // Framework-internal: a system file (logos) from the service's file endpoint; 1 = success.
        public Task<int> DownloadSystemFile(string fileName, string destPath)
        {
            string path = "/files/" + Uri.EscapeDataString(fileName);
            return WithRetry(() => DownloadLargeWebFileAsync(Address + path, destPath, default, 65536, null), done => done != 1);
        }

        // The framework's own calls retry once on the next server, as the app does for its calls.
        async Task<T> WithRetry<T>(Func<Task<T>> call, Func<T, bool> failed)
        {
            T answer = await call();
            return failed(answer) && await ChangeToNextAvailableServiceServer() ? await call() : answer;
        }

        async Task<T> Post<T>(string call, List<string> parameters) where T : class
        {
            try
            {
                using HttpResponseMessage r = await Http.PostAsJsonAsync(Address + "/api/" + call, parameters);
                return r.IsSuccessStatusCode ? await r.Content.ReadFromJsonAsync<T>() : null;
            }
            catch
            {
                return null;
            }
        }

        async Task<DataTable> PostTable(string call, List<string> parameters)
        {
            return ToTable(await Post<TableAnswer>(call, parameters));
        }

        static DataTable ToTable(TableAnswer answer)
        {
            if (answer == null)
            {
                return null;
            }
            DataTable table = new DataTable();
            foreach (string name in answer.Columns)
            {
                // The app reads MODIFIEDON with Convert.ToDateTime; every other column is text.
                table.Columns.Add(name, name == "MODIFIEDON" ? typeof(DateTime) : typeof(string));
            }
            foreach (List<string> row in answer.Rows)
            {
                DataRow r = table.NewRow();
                for (int i = 0; i < row.Count; i++)
                {
                    r[i] = row[i] == null ? DBNull.Value
                        : table.Columns[i].DataType == typeof(DateTime) ? DateTime.Parse(row[i], CultureInfo.InvariantCulture)
                        : row[i];
                }
                table.Rows.Add(r);
            }
            return table;
        }
    }
}
