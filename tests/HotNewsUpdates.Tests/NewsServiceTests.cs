using System.Data;
using NewsService;
using PrinceStars;
using PrinceStars.Models;

namespace HotNewsUpdates.Tests
{
    // The client and the news service stand-in together: the rules the jobs' service calls rest on.
    [Collection("Device")]
    public class NewsServiceTests
    {
        static string Enc(string s) => TextEncryption.Encrypt(s, AppGlobal.GetPassword);

        // Runs the test against a service on a free port, with the client pointed at the given addresses.
        static async Task WithService(Func<string, Task> test)
        {
            string live = TestHost.FreeAddresses(1)[0];
            string saved = Environment.GetEnvironmentVariable("PRINCESTARS_ServiceAddresses");
            var app = NewsServer.Build(new[] { live }, Path.Combine(AppContext.BaseDirectory, "data"));
            await app.StartAsync();
            try
            {
                Environment.SetEnvironmentVariable("PRINCESTARS_ServiceAddresses", live);
                await test(live);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PRINCESTARS_ServiceAddresses", saved);
                await app.StopAsync();
            }
        }

        [Fact]
        public Task FailedCallIsRetriedOnTheNextServerThatAnswers() => WithService(async live =>
        {
            ClientPrinceStars client = new ClientPrinceStars();
            // With only the live address, moving on lands on it: the shared index is now 0.
            Assert.True(await client.ChangeToNextAvailableServiceServer());
            string dead = TestHost.FreeAddresses(1)[0];
            Environment.SetEnvironmentVariable("PRINCESTARS_ServiceAddresses", dead + ";" + live);

            Assert.Null(await client.GetNewsCountries(new List<string> { "50" }));
            Assert.True(await client.ChangeToNextAvailableServiceServer());
            DataTable countries = await client.GetNewsCountries(new List<string> { "50" });
            List<string> names = countries.Rows.Cast<DataRow>().Select(r => TextEncryption.Decrypt(r["COUNTRY"].ToString(), AppGlobal.GetPassword)).ToList();
            Assert.Equal(new[] { "ALL", "INDIA", "UNITED KINGDOM", "UNITED STATES" }, names);

            Environment.SetEnvironmentVariable("PRINCESTARS_ServiceAddresses", dead);
            Assert.False(await client.ChangeToNextAvailableServiceServer());
        });

        [Fact]
        public Task BroadSearchStagesGiveDifferentResults() => WithService(async live =>
        {
            ClientPrinceStars client = new ClientPrinceStars();
            Task<List<NewsItem>> Search(string words, string every, string whole) => client.NewsItemsBroadSearch(
                new List<string> { Enc(words), "1", "0", every, "50", Enc("World"), "0", whole });

            List<NewsItem> and = await Search("heart diet", "1", "1");
            List<NewsItem> or = await Search("heart diet", "0", "1");
            Assert.NotEmpty(and);
            Assert.All(and, i => Assert.Contains("diet", (i.Title + i.Content).ToLower()));
            Assert.True(or.Count > and.Count);
            Assert.Empty(await Search("vaccin", "0", "1"));
            Assert.NotEmpty(await Search("vaccin", "0", "0"));
        });

        [Fact]
        public Task SearchPagesNewestFirstWithinCountryAndLanguage() => WithService(async live =>
        {
            ClientPrinceStars client = new ClientPrinceStars();
            Task<List<NewsItem>> Page(string country, string offset) => client.SearchNewsItems(
                new List<string> { "13", "", "1", "0", "50", country == "" ? "" : Enc(country), offset, Enc("ENGLISH"), "1" });

            List<NewsItem> first = await Page("INDIA", "0");
            List<NewsItem> second = await Page("INDIA", "50");
            Assert.Equal(50, first.Count);
            Assert.NotEmpty(second);
            List<NewsItem> all = first.Concat(second).ToList();
            Assert.Equal(all.OrderByDescending(i => i.PublishDate).Select(i => i.ID), all.Select(i => i.ID));
            Assert.StartsWith(live + "/story/", all[0].Link);

            List<NewsItem> uk = await Page("UNITED KINGDOM", "0");
            Assert.Contains(uk, i => i.PROVIDERNAME == "Britain Wellbeing Post");
            Assert.DoesNotContain(uk, i => i.PROVIDERNAME == "India Health Times");
            Assert.True((await Page("", "0")).Count == 50);
        });
    }
}
