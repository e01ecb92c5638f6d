// Stand-in for the PrinceStars framework: the start-up status. A class with one shared instance per
// status, so that GetStartUpStatus() can answer null before set-up is saved.
namespace PrinceStars
{
    public sealed class InitialisationStatus
    {
        public static readonly InitialisationStatus Completed = new InitialisationStatus("Completed");
        public static readonly InitialisationStatus CompletedAndFirstTimelogin = new InitialisationStatus("CompletedAndFirstTimelogin");
        public static readonly InitialisationStatus Completed_PasswordReset = new InitialisationStatus("Completed_PasswordReset");
        public static readonly InitialisationStatus VersionExpired = new InitialisationStatus("VersionExpired");
        public static readonly InitialisationStatus AppDisabled = new InitialisationStatus("AppDisabled");

        static readonly InitialisationStatus[] all = { Completed, CompletedAndFirstTimelogin, Completed_PasswordReset, VersionExpired, AppDisabled };

        InitialisationStatus(string name)
        {
            Name = name;
        }

        public string Name { get; }

        // The stored name back to its shared instance; null when unknown.
        public static InitialisationStatus FromName(string name)
        {
            return all.FirstOrDefault(s => s.Name == name);
        }
    }
}
