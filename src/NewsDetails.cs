/*
 * Shows a news article in a web view below a progress bar, under the given title, and lets the
 * user share the link. Without an internet connection it shows a fixed offline HTML message and
 * stops building, so no share controls are added. Navigation events drive the bar and the page's
 * processing indicator. Sharing is always carried out on the main thread.
 */
using System;
using PrinceStars;

namespace HotNewsUpdates
{
    public class NewsDetails : PrinceStarsPage
    {
        ProgressBar? pb;
        bool isopenned = false;
        WebView? wv;
        int clickcount = 0;
        /// <summary>
        /// The bar creeps toward 0.98 over five seconds as a loading cue; the Navigated handler
        /// later finishes it at 1 and hides it.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();            
            if (pb != null)
                await pb.ProgressTo(0.98, 5000, Easing.CubicIn);
        }
        public NewsDetails(string title, string link)
        {
            if (wv == null)
            {
                wv = new WebView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
            }
            this.TitleText = title;
            pb = new() { Progress = 0.05 };

            StackLayout sl = new()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Padding = 0
            };
            sl.Children.Add(pb);
            sl.Children.Add(wv);
            this.SetPageContent(sl);

            // Returning here skips the navigation handlers, the bottom share tab and the title bar
            // share button.
            if (!AppGlobal.IsInternetAvailable)
            {
                wv.Source = new HtmlWebViewSource { Html = "<html><body style='background-color:lightgray;' /><center><h1>Contents not available</H1> </center> </body></html>" };
                return;
            }
            else
            {
                wv.Navigating += async (ss, ee) =>
                {
                    pb.IsVisible = true;
                    ShowProcessing();
                };
                // On failure the content is replaced with the same offline message. In every case
                // the bar is completed, then hidden, and the processing indicator is stopped.
                wv.Navigated += async (ss, ee) =>
                {
                    if (ee.Result == WebNavigationResult.Failure)
                    {
                        wv.Source = new HtmlWebViewSource { Html = "<html><body style='background-color:lightgray;' /><center><h1>Contents not available</H1> </center> </body></html>" };
                    }
                    await pb.ProgressTo(1, 300, Easing.CubicIn);
                    pb.IsVisible = false;
                    isopenned = true;
                    StopProcessing();
                };
                // The handlers are attached before Source is set so that the first navigation
                // raises them.
                wv.Source = link;
                this.ShowProcessing();                
            }

            this.AddBottomTab("", "share.png");
            // Tab index 0 is treated as the share action.
            this.GetTabsControl.TabClicked += async (s, e) =>
            {
                if(e.TabIndex == 0)
                {
                    sharelink(title, link);
                }
            };
            PrinceStarsButton sharebutton = new PrinceStarsButton(true)
            {
                BackGroundColour = Colors.Transparent,
                ImageSource = ImageSource.FromFile(AppGlobal.GetAppIconPath("share.png")),
            };
            this.AddTitlebarIconButton(sharebutton);
            sharebutton.Clicked += (s, e) =>
            {
                sharelink(title, link);
            };

        }
        /// <summary>
        /// Off the main thread, the method calls itself again through MainThread, so
        /// Share.RequestAsync is only reached on the UI thread. The shared Uri is the active
        /// website URL plus a fixed path, and the text is the article link followed by a fixed
        /// promotional message.
        /// </summary>
        async void sharelink(string title, string link)
        {
            if (MainThread.IsMainThread)
            {
                ShareTextRequest str = new ShareTextRequest
                {
                    Uri = AppGlobal.GetActiveWebSiteURL + "/Products/HealthUpdates/App",
                    Title = title,
                    Text = link + "\n\nHealth Updates - Get all latest health updates in one place.\nDownload App Now...",
                    Subject = title
                };
                await Share.RequestAsync(str);
            }
            else
            {
                await MainThread.InvokeOnMainThreadAsync(() => {
                    sharelink(title, link);
                });
            }
        }
    }    
}
