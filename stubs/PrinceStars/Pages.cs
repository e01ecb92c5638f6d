// Stand-in for the PrinceStars framework: its set-up, about, communique and status pages.
namespace PrinceStars
{
    public class InitialSetUpInstructions
    {
        public InitialSetUpInstructions(string[] instructions, bool a, bool b, bool c)
        {
            Instructions = instructions;
        }

        public string[] Instructions { get; }

        public Page TargetPage { get; set; }
    }

    public class InitialSetUp : ContentPage
    {
        public InitialSetUp(bool passwordReset, string logo, string text, object account, InitialSetUpInstructions instructions)
        {
        }
    }

    public class AboutAppPage : ContentPage
    {
        public AboutAppPage(string body)
        {
        }
    }

    public class Communique : ContentPage
    {
        public Communique()
        {
        }
    }

    public class AppVersionExpired : ContentPage
    {
        public AppVersionExpired(Page next, object account)
        {
        }
    }

    public class AppDisabled : ContentPage
    {
        public AppDisabled(Page next, object account)
        {
        }
    }
}
