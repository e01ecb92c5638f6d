// Stand-in for the PrinceStars framework's local database: state kept across restarts, held in one
// JSON file in the app data folder.
using System.Text.Json;

namespace PrinceStars
{
    public class AppDatabase
    {
        internal sealed class State
        {
            public bool SetUpCompleted { get; set; }
            public string UserSelectedCountryName { get; set; }
            public string UserSelectedLanguage { get; set; } = "ENGLISH";
            public string ServiceStatus { get; set; }
            public string DeviceID { get; set; }
            public string UserCountryName { get; set; } = "";
        }

        // Callers are on the thread pool as well as the main thread, so each read and each
        // read-modify-write of the file happens under this lock.
        static readonly object gate = new object();

        static string FilePath
        {
            get { return Path.Combine(FileSystem.AppDataDirectory, "appdatabase.json"); }
        }

        static State Load()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<State>(File.ReadAllText(FilePath)) : new State();
        }

        internal static T Read<T>(Func<State, T> get)
        {
            lock (gate)
            {
                return get(Load());
            }
        }

        internal static void Change(Action<State> change)
        {
            lock (gate)
            {
                State state = Load();
                change(state);
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(state));
            }
        }

        public Task Update_UserSetUpCompletedStatus(bool done)
        {
            // The country known at set-up is kept as the user's country for later ad requests.
            string country = AppGlobal.GetUserCountryName;
            Change(s =>
            {
                s.SetUpCompleted = done;
                s.UserCountryName = country;
            });
            return Task.CompletedTask;
        }

        // Encrypted, as the ad parameters send it.
        public Task<string> GetUserCountryName()
        {
            return Task.FromResult(TextEncryption.Encrypt(Read(s => s.UserCountryName), AppGlobal.GetPassword));
        }

        // Only the framework's sign-in, which is not rebuilt, would learn the user's region and city.
        public Task<string> GetUserRegionName()
        {
            return Task.FromResult("");
        }

        public Task<string> GetUserCityName()
        {
            return Task.FromResult("");
        }
    }
}
