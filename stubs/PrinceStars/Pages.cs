// Stand-in for the PrinceStars framework: its set-up, about, communique and status pages.
using System.Data;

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

    // The sign-in part of the set-up is not rebuilt: the page shows the logo and the instructions and
    // goes on to the target page.
    public class InitialSetUp : ContentPage
    {
        public InitialSetUp(bool passwordReset, string logo, string text, object account, InitialSetUpInstructions instructions)
        {
            var stack = new VerticalStackLayout { Padding = 20, Spacing = 15 };
            // Without the product's logo the framework's own is shown.
            stack.Children.Add(new Image { Source = string.IsNullOrEmpty(logo) ? "logo.png" : logo, WidthRequest = 150, HeightRequest = 150 });
            foreach (string line in instructions.Instructions)
            {
                stack.Children.Add(new Label { Text = line, FontSize = 18, HorizontalTextAlignment = TextAlignment.Center });
            }
            var next = new PrinceStarsButton(false, 50) { Text = "Continue", ButtonTheme = PrinceStarsTheme.BLUE, HorizontalOptions = LayoutOptions.Center };
            next.Clicked += (s, e) => MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage = instructions.TargetPage);
            stack.Children.Add(next);
            Content = new ScrollView { Content = stack };
        }
    }

    public class AboutAppPage : PrinceStarsPage
    {
        public AboutAppPage(string body)
        {
            TitleText = "About";
            SetPageContent(new ScrollView
            {
                Content = new VerticalStackLayout
                {
                    Padding = 15,
                    Spacing = 10,
                    Children =
                    {
                        new Label { Text = AppInfo.Name, FontSize = 25, FontAttributes = FontAttributes.Bold },
                        new Label { Text = "Version " + AppInfo.VersionString },
                        new Label { Text = body }
                    }
                }
            });
        }
    }

    // The service's messages for this product, loaded each time the page appears.
    public class Communique : PrinceStarsPage
    {
        readonly VerticalStackLayout messages = new VerticalStackLayout { Padding = 15, Spacing = 10 };

        public Communique()
        {
            TitleText = "Communique";
            SetPageContent(new ScrollView { Content = messages });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            messages.Children.Clear();
            if (!AppGlobal.IsInternetAvailable)
            {
                messages.Children.Add(new Label { Text = "No Internet" });
                return;
            }
            ShowProcessing();
            Task.Run(async () =>
            {
                DataTable dt = await new ClientPrinceStars().GetCommuniques(AppGlobal.GetProductID());
                MainThread.BeginInvokeOnMainThread(() => Show(dt));
                StopProcessing();
            });
        }

        void Show(DataTable dt)
        {
            if (dt == null)
            {
                messages.Children.Add(new Label { Text = "Unable to retrieve the messages. Please try after sometime." });
                return;
            }
            if (dt.Rows.Count == 0)
            {
                messages.Children.Add(new Label { Text = "No messages" });
            }
            foreach (DataRow row in dt.Rows)
            {
                messages.Children.Add(new Label { Text = row["TITLE"].ToString(), FontSize = 18, FontAttributes = FontAttributes.Bold });
                messages.Children.Add(new Label { Text = row["MESSAGE"].ToString() });
            }
        }
    }

    // Shown while the service says this version may not run. They offer no way on to the page they
    // are given: only a new start with an allowed version passes the check.
    public class AppVersionExpired : ContentPage
    {
        public AppVersionExpired(Page next, object account)
        {
            Content = StatusPages.Message("This version of " + AppInfo.Name + " has expired. Please update the app.");
        }
    }

    public class AppDisabled : ContentPage
    {
        public AppDisabled(Page next, object account)
        {
            Content = StatusPages.Message(AppInfo.Name + " is disabled.");
        }
    }

    static class StatusPages
    {
        public static View Message(string text)
        {
            return new VerticalStackLayout
            {
                Padding = 30,
                VerticalOptions = LayoutOptions.Center,
                Children = { new Label { Text = text, FontSize = 20, HorizontalTextAlignment = TextAlignment.Center } }
            };
        }
    }
}
