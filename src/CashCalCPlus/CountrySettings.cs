/*
 * Builds a single scrollable screen with a title, the running version and upgrade notes, and a
 * Start button. Pressing Start sets the chosen country and language on AppGlobal, saves setup as
 * completed through AppDatabase, and then makes AppShell the main page. The layout is handed to
 * the base page at the end of the constructor.
 */
using System;
using HotNewsUpdates;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using PrinceStars;

namespace CashCalCPlus
{
    public class CountrySettings : PrinceStarsPage
    {
        public CountrySettings()
        {

           StackLayout MainLayoutParent = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            Label lblWelcome = new Label
            {
                Text = "Health Updates",
                FontAttributes = FontAttributes.Bold,
                FontSize = 50,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = 60,
            };
            MainLayoutParent.Children.Add(lblWelcome);

            // TextType.Html makes the label render the b and br tags. AppInfo.VersionString is
            // read once, when the page is built.
            Label lblInitialSetUpInstructions = new Label
            {
                Text = "<b>Version " + AppInfo.VersionString + "</b><br/><br/><br/>App functionalities are upgraded.<br/><br/>Search process is more enhanced for the latest updates worldwide.<br/><br/>Share with us your feedback at feedback@healthnews.example<br/><br/>",
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextType = TextType.Html,
                Margin = 50,
                FontAttributes = FontAttributes.Bold,
            };
            MainLayoutParent.Children.Add(lblInitialSetUpInstructions);



            PrinceStarsButton btnStart = new PrinceStarsButton(false, 50)
            {
                Text = "Start",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = 10,
                ButtonWidth = 100
            };
            MainLayoutParent.Children.Add(btnStart);

            btnStart.Clicked += (s, e) =>
            {
                // The page swap is sent to the UI thread. The returned task is not awaited, so
                // Clicked returns before the work finishes.
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                   
                    // The country comes from AppGlobal.GetUserCountryName, not from a user choice
                    // on this page.
                    AppGlobal.UserSelectedCountryName = AppGlobal.GetUserCountryName;
                    AppGlobal.UserSelectedLanguage = "ENGLISH";
                    // This call is awaited before MainPage is replaced, so AppShell appears only
                    // after the completed status is saved. If the update throws, the page stays as
                    // it is.
                    await new AppDatabase().Update_UserSetUpCompletedStatus(true);
                    Application.Current.MainPage = new AppShell();
                });
            };

            // The scroll view lets the large fonts and margins fit on short screens.
            ScrollView MainLayout = new ScrollView()
            {
                Content = MainLayoutParent,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            SetPageContent(MainLayout);
        }


    }
}
