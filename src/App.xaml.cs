using PrinceStars;
using HotNewsUpdates;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Storage;
using CommunityToolkit.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.HotReload;
using Microsoft.Maui.Platform;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Layouts;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics.Text;
using CashCalCPlus;

namespace HotNewsUpdates;

public partial class App : Application
{
    public App(IGraphicsServices g,IDeviceServices d)
    {
        InitializeComponent();
#if ANDROID
        Microsoft.Maui.Handlers.EntryHandler.Mapper.AppendToMapping("Entry", (handler, view) =>
        {
            handler.PlatformView.SetBackgroundColor(Microsoft.Maui.Graphics.Colors.Transparent.ToPlatform());
        });
        Microsoft.Maui.Handlers.PickerHandler.Mapper.AppendToMapping("Picker", (handler, view) =>
        {
            handler.PlatformView.SetBackgroundColor(Microsoft.Maui.Graphics.Colors.Transparent.ToPlatform());
        });
#endif
        AppGlobal.ProductLogoFileName = "s1437e7e303535e3c15f.pss";
        AppGlobal.ProductID_Android = "s1137e711529eb10d3e";
        AppGlobal.ProductID_WinUI = "337e317281233b1";
        AppGlobal.ProductID_iOS = "";
        AppGlobal.ProductID_macOS = "";

        AppGlobal.CanIgnoreSSL = false;  //only set to true during development




        string[] InitialInstructions = new string[]
        {                 "Get the latest health updates in one place",
                        "Search for any current health news for instant updates",
            "Easy to share any health update to anyone"};




        var InitialisationStatus = AppGlobal.GetStartUpStatus();

        if (InitialisationStatus != null)
        {
            if (InitialisationStatus == InitialisationStatus.Completed || InitialisationStatus == InitialisationStatus.CompletedAndFirstTimelogin)
            {
                //first time setup is done.
                InitialSetUpInstructions PageInstructions = new InitialSetUpInstructions(InitialInstructions, true, false, false)
                {
                    TargetPage = new CountrySettings(),
                };

                InitialSetUp Page = new InitialSetUp(false, "producticon.png", "", null, PageInstructions);
                AppGlobal.InitialisePrinceStars(Page, g, d, true);


                Application.Current.MainPage = Page;
            }
            else if (InitialisationStatus == InitialisationStatus.Completed_PasswordReset)
            {
                //first time setup is done.
                InitialSetUpInstructions PageInstructions = new InitialSetUpInstructions(InitialInstructions, true, false, false)
                {
                    TargetPage = new CountrySettings(),
                };

                InitialSetUp Page = new InitialSetUp(true, "producticon.png", "", null, PageInstructions);
                AppGlobal.InitialisePrinceStars(Page, g, d, true);


                Application.Current.MainPage = Page;
            }
            else if (InitialisationStatus == InitialisationStatus.VersionExpired)
            {
                AppVersionExpired Page = new AppVersionExpired(new AppShell(), null);
                AppGlobal.InitialisePrinceStars(Page, g, d, true);
                Application.Current.MainPage = Page;

            }
            else if (InitialisationStatus == InitialisationStatus.AppDisabled)
            {
                AppDisabled Page = new AppDisabled(new AppShell(), null);
                AppGlobal.InitialisePrinceStars(Page, g, d, true);
                Application.Current.MainPage = Page;

            }
            else
            {
                MainPage = new AppShell();
            }

        }
        else
        {
            InitialSetUpInstructions PageInstructions = new InitialSetUpInstructions(InitialInstructions, true, false, false)
            {
                TargetPage = new CountrySettings(),
            };

            InitialSetUp Page = new InitialSetUp(false, "", "", null, PageInstructions);
            AppGlobal.InitialisePrinceStars(Page, g, d, true);
            Application.Current.MainPage = Page;
        }


    }
}
