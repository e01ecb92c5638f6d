// Stand-in for the PrinceStars framework: its settings, read from princestars.settings.json beside
// the app. Each value can be overridden by an environment variable of the same name with the prefix
// PRINCESTARS_ (for example PRINCESTARS_ServiceAddresses), so tests and the device point it here.
using System.Text.Json;

namespace PrinceStars
{
#if NEWSSERVICE
    internal static class PrinceStarsSettings
#else
    public static class PrinceStarsSettings
#endif
    {
        static Dictionary<string, string> values;

        static string Get(string name)
        {
            string env = Environment.GetEnvironmentVariable("PRINCESTARS_" + name);
            if (!string.IsNullOrEmpty(env))
            {
                return env;
            }
            if (values == null)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "princestars.settings.json");
                values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
            }
            return values.TryGetValue(name, out string v) ? v : "";
        }

        // The news service's addresses, tried in this order.
        public static string[] ServiceAddresses
        {
            get { return Get("ServiceAddresses").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries); }
        }

        public static string Local2ServerAddress { get { return Get("Local2ServerAddress"); } }

        public static string WebSiteURL { get { return Get("WebSiteURL"); } }

        public static string Password { get { return Get("Password"); } }
    }
}
