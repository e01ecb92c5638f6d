// Server stand-in for the maker's news service: answers the client's calls from the JSON data files,
// and serves the feed files, logos and story pictures. Text the client decrypts goes out encrypted.
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Extensions.FileProviders;
using PrinceStars;

namespace NewsService
{
    public static class NewsServer
    {
        record Feed(string LANG, string NEWSCATEGORY, string TITLE, string CONTENT, string PUBDATE, string LINK, string IMAGELINK, string VIDEOLINK, string LINKURL);
        record Publisher(string ID, string NAME, string WEBSITE, string COUNTRY, string LOGO, bool ACTIVE, string APPID, string MODIFIEDON, List<Feed> FEEDS);
        record Item(string ID, string PUB, string LANG, string TITLE, string SUMMARY, string IMAGE, string DATE);
        record Product(string ID, string MINVERSION, string DISABLED);
        record Communique(string PRODUCT, string TITLE, string MESSAGE, string POSTEDON);

        public static WebApplication Build(string[] urls, string dataDir)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(urls);
            WebApplication app = builder.Build();

            // Read on each request, so a test may edit a copied data folder while the service runs.
            T Load<T>(string name) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(dataDir, name)));
            List<Publisher> Active() => Load<List<Publisher>>("publishers.json").Where(p => p.ACTIVE).ToList();
            // "" and "WORLD" mean every country; "ALL" publishers are listed for every country.
            bool InCountry(Publisher p, string country) => country is "" or "WORLD" || p.COUNTRY == country || p.COUNTRY == "ALL";

            foreach (string folder in new[] { "files", "feeds" })
            {
                app.UseStaticFiles(new StaticFileOptions
                {
                    FileProvider = new PhysicalFileProvider(Path.Combine(Path.GetFullPath(dataDir), folder)),
                    RequestPath = "/" + folder,
                    ServeUnknownFileTypes = true,
                });
            }

            app.MapGet("/ping", () => "ok");
            app.MapGet("/story/{id}", (string id) => Results.Content($"<html><body><h1>Story {id}</h1></body></html>", "text/html"));

            app.MapPost("/api/providers", (List<string> p) =>
            {
                string country = Dec(At(p, 0)).ToUpper(), lang = Dec(At(p, 1));
                var rows = Active().Where(x => x.APPID == At(p, 2) && InCountry(x, country) && x.FEEDS.Any(f => f.LANG == lang));
                return Table(new[] { "ID", "NAME", "WEBSITE", "COUNTRY", "LOGOFILENAME", "MODIFIEDON" },
                    rows.Select(x => new[] { x.ID, Enc(x.NAME), Enc(x.WEBSITE), Enc(x.COUNTRY), Enc(x.LOGO), x.MODIFIEDON }));
            });

            app.MapPost("/api/countries", () =>
                Table(new[] { "COUNTRY" }, Active().Select(x => x.COUNTRY).Distinct().Order().Select(c => new[] { Enc(c) })));

            app.MapPost("/api/languages", (List<string> p) =>
            {
                string country = Dec(At(p, 0)).ToUpper();
                var langs = Active().Where(x => InCountry(x, country)).SelectMany(x => x.FEEDS).Select(f => f.LANG).Distinct().Order();
                return Table(new[] { "LANG" }, langs.Select(l => new[] { Enc(l) }));
            });

            app.MapPost("/api/links", (HttpRequest req, List<string> p) =>
            {
                string lang = Dec(At(p, 1));
                var feeds = Active().Where(x => x.ID == At(p, 0)).SelectMany(x => x.FEEDS).Where(f => f.LANG == lang);
                return Table(new[] { "NEWSCATEGORY", "TITLE", "CONTENT", "PUBDATE", "LINK", "IMAGELINK", "VIDEOLINK", "LINKURL" },
                    feeds.Select(f => new[] { f.NEWSCATEGORY, Enc(f.TITLE), Enc(f.CONTENT), Enc(f.PUBDATE), Enc(f.LINK), Enc(f.IMAGELINK), Enc(f.VIDEOLINK), Enc(Base(req) + f.LINKURL) }));
            });

            // Positions: [0] category, [4] count, [5] country ("" = all), [6] offset, [7] language.
            app.MapPost("/api/search", (HttpRequest req, List<string> p) =>
            {
                string country = Dec(At(p, 5)).ToUpper(), lang = Dec(At(p, 7));
                return Items(req, p, (item, pub) => At(p, 0) == "13" && item.LANG == lang && InCountry(pub, country));
            });

            // Positions: [0] keywords, [3] "1" = every keyword, [4] count, [5] country, [6] offset,
            // [7] "1" = whole words only.
            app.MapPost("/api/broadsearch", (HttpRequest req, List<string> p) =>
            {
                string[] words = Dec(At(p, 0)).ToLower().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                string country = Dec(At(p, 5)).ToUpper();
                bool every = At(p, 3) == "1", whole = At(p, 7) == "1";
                return Items(req, p, (item, pub) =>
                {
                    string text = (item.TITLE + " " + item.SUMMARY).ToLower();
                    string[] tokens = Regex.Split(text, @"[^\p{L}\p{M}\p{Nd}]+");
                    Func<string, bool> match = w => whole ? tokens.Contains(w) : text.Contains(w);
                    return words.Length > 0 && InCountry(pub, country) && (every ? words.All(match) : words.Any(match));
                });
            });

            // No ad service is rebuilt: every ad request is answered with no ads.
            app.MapPost("/api/ads", () => new List<List<string>>());

            // Positions: [0] product id, [1] app version (the client compares it with MINVERSION).
            app.MapPost("/api/product", (List<string> p) =>
                Table(new[] { "MINVERSION", "DISABLED" }, Load<List<Product>>("products.json").Where(x => x.ID == At(p, 0)).Select(x => new[] { x.MINVERSION, x.DISABLED })));

            app.MapPost("/api/communiques", (List<string> p) =>
                Table(new[] { "TITLE", "MESSAGE", "POSTEDON" }, Load<List<Communique>>("communiques.json").Where(x => x.PRODUCT == At(p, 0)).Select(x => new[] { x.TITLE, x.MESSAGE, x.POSTEDON })));

            // Items of active publishers that pass the filter, newest first, from the offset [6], at most
            // the count [4].
            object Items(HttpRequest req, List<string> p, Func<Item, Publisher, bool> filter)
            {
                Dictionary<string, Publisher> pubs = Active().ToDictionary(x => x.ID);
                string root = Base(req);
                return Load<List<Item>>("items.json")
                    .Where(i => pubs.ContainsKey(i.PUB) && filter(i, pubs[i.PUB]))
                    .OrderByDescending(i => i.DATE)
                    .Skip(int.TryParse(At(p, 6), out int o) ? o : 0)
                    .Take(int.TryParse(At(p, 4), out int c) ? c : 50)
                    .Select(i => new
                    {
                        i.ID,
                        Title = i.TITLE,
                        Content = i.SUMMARY,
                        description = i.SUMMARY,
                        ImageUrl = i.IMAGE == "" ? "" : root + i.IMAGE,
                        Link = root + "story/" + i.ID,
                        PublishDate = DateTime.Parse(i.DATE, null, System.Globalization.DateTimeStyles.RoundtripKind),
                        VideoUrl = "",
                        LOGOFILENAME = pubs[i.PUB].LOGO,
                        PROVIDERNAME = pubs[i.PUB].NAME,
                    }).ToList();
            }

            return app;
        }

        // Answers carry this service's own address, so data paths stay relative and any port works.
        static string Base(HttpRequest req) => $"{req.Scheme}://{req.Host}/";

        static string At(List<string> p, int i) => p != null && i < p.Count ? p[i] ?? "" : "";

        static string Enc(string s) => TextEncryption.Encrypt(s, PrinceStarsSettings.Password);

        static string Dec(string s) => TextEncryption.Decrypt(s, PrinceStarsSettings.Password);

        static object Table(string[] columns, IEnumerable<string[]> rows) => new { Columns = columns, Rows = rows.ToList() };
    }
}
