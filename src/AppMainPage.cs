/*
 * Builds the app's main news page: a pull-to-refresh list of news items with an advert row after
 * every fifth item, a search popup, and four bottom tabs that open other pages, share the app or
 * show About. Items come from one of three sources, chosen from shared state: a keyword search
 * when searchText is set, a publisher's RSS feed when readcategories has stored a provider name
 * and decrypted feed fields, and otherwise the server's Health feed for the chosen country and
 * language. RetrieveNewsItems clears the list and loads the first page. RetrieveMoreNewsItems
 * appends the next page when the list scrolls near its end, and the flags isretrieving,
 * ismoreretrieving and nomoreitems keep the two from overlapping and stop appends once a source
 * runs out. Both work on background tasks, send every change to the bound collection to the main
 * thread, and order items by date and drop repeated titles before they are shown.
 */
using CommunityToolkit.Maui.Views;
using PrinceStars;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;

namespace HotNewsUpdates
{
    /// <summary>
    /// Main page of the app. Its constructor builds the whole UI and starts the first load, so
    /// creating the page is enough to fill the list.
    /// </summary>
    public class AppMainPage : PrinceStarsPage
    {
        /// <summary>
        /// Row model for the list. It adds to the shared news item the fields needed to tell real
        /// news rows from advert placeholders.
        /// </summary>
        public class NewsItemC : PrinceStars.Models.NewsItem
        {
            /// <summary>
            /// True only for the placeholder rows that the display loops insert after every fifth
            /// news item.
            /// </summary>
            public bool IsAd;
            /// <summary>
            /// One advert record taken in order from the advert service result. It stays null when
            /// the service returned fewer adverts than there are advert slots, or none at all.
            /// </summary>
            public List<string> AdDATA;
            public ICommand Clicked { get; set; }
            /// <summary>
            /// Each item is created with an empty string here by both display loops.
            /// </summary>
            public string ImageLocalPath { get; set; } = "";
            public NewsItemC()
            {
                IsAd = false;
                AdDATA = null;
            }
        }
        /// <summary>
        /// Bound as ItemsSource of the CollectionView, so adding or clearing it updates the list;
        /// every change to it is made on the main thread.
        /// </summary>
        public ObservableCollection<NewsItemC> newsItems { get; set; }

        /// <summary>
        /// Paging position for the current source and, for searches, the current stage. It is set
        /// to the number of news rows shown by a reload (advert rows are not counted), grows by
        /// each appended page, and goes back to 0 when a search moves to a wider stage.
        /// </summary>
        private int offset;

        /// <summary>
        /// True while RetrieveNewsItems is running; a second reload and any append return at once
        /// while it is set.
        /// </summary>
        private bool isretrieving;
        /// <summary>
        /// True while an append runs. RetrieveNewsItems waits for it to clear before it resets the
        /// list.
        /// </summary>
        private bool ismoreretrieving;
        /// <summary>
        /// Set when the current source has nothing more to give, so RetrieveMoreNewsItems returns
        /// at its first check; only a new reload sets it back to false.
        /// </summary>
        private bool nomoreitems;

        private RefreshView refreshView;
        private CollectionView newsitemslist;

        private PrinceStarsButton search;

        private ProcessingCircleAnimation logoanimation;

        /// <summary>
        /// Builds the list, search button and tabs, and ends with readcategories(), which loads the
        /// default feed. The feed and provider strings start empty, so until a publisher is chosen
        /// the default or search source is selected.
        /// </summary>
        public AppMainPage(IGraphicsServices g, IDeviceServices d)
        {
            currentNewsProviderID = "";
            currentNewsProviderName = "";
            CurrentNewsProviderWebSite = "";
            CurrentNewsproviderLogoFilename = "";
            searchText = "";

            // The decrypted publisher feed values stay empty until readcategories reads a
            // publisher's Health row and fills them.
            TITLE = "";
            CONTENT = "";
            PUBLISHDATE = "";
            LINK = "";
            IMAGEURL = "";
            VIDEOURL = "";
            RSS_URL = "";

            // Called before any UI is built, because SetPageContent, AddBottomTab and
            // AddTitlebarIconButton below go through the base page it sets up.
            AppGlobal.InitialisePrinceStars(this, g, d, false);

            refreshView = new Microsoft.Maui.Controls.RefreshView();
            refreshView.Margin = new Thickness(5, 0);
            // Pull-to-refresh reloads the whole list from the current source; the finally block of
            // RetrieveNewsItems clears IsRefreshing again.
            refreshView.Command = new Command(() =>
            {
                RetrieveNewsItems();
            });

            defaultcategories = new List<string>();

            newsitemslist = new CollectionView();
            newsitemslist.VerticalOptions = LayoutOptions.FillAndExpand;
            newsitemslist.HorizontalOptions = LayoutOptions.FillAndExpand;
            newsitemslist.SelectionMode = SelectionMode.None;
            newsitemslist.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 1 };
            // The threshold command fires when five or fewer items are left below the visible
            // area, and these counts include advert rows.
            newsitemslist.RemainingItemsThreshold = 5;
            // An append is not started while a pull-to-refresh is showing, since the reload is
            // about to clear the list anyway. Any error is swallowed so scrolling never ends in an
            // exception.
            newsitemslist.RemainingItemsThresholdReachedCommand = new Command(async () =>
            {
                try
                {
                    if (!refreshView.IsRefreshing)
                    {
                        RetrieveMoreNewsItems();
                    }
                }
                catch (Exception) { }
            });
            logoanimation = new ProcessingCircleAnimation(200, "", ProcessingAnimationType.Logo);
            logoanimation.HorizontalOptions = LayoutOptions.CenterAndExpand;
            logoanimation.VerticalOptions = LayoutOptions.CenterAndExpand;
            // The logo animation is shown through the empty view, so it is visible only while
            // newsItems has no rows, for example right after a reload clears it.
            newsitemslist.EmptyView = new ContentView() { Content = new StackLayout() { Children = { logoanimation }, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand } };

            newsItems = new ObservableCollection<NewsItemC>();
            newsitemslist.ItemsSource = newsItems;
            // The selector picks the item template for each NewsItemC row.
            newsitemslist.ItemTemplate = new DataTemplateSelector_NewsItems();
            refreshView.Content = newsitemslist;

            SetPageContent(refreshView);

            // The tabs are added in this order, and the handler below relies on it: index 0 is the
            // first icon, 1 Publishers, 2 Refer/Share and 3 About.
            AddBottomTab("", "Communique.png", AppPathType.Absolute);
            AddBottomTab("Publishers", "news.png", AppPathType.Absolute);
            AddBottomTab(" Refer/Share", "refer.png", AppPathType.Absolute);
            AddBottomTab(" About", AppGlobal.ProductLogoFileName, AppPathType.Absolute);

            try
            {
                BottomTabs tabs = GetTabsControl;
                // Maps the tab index to an action. Navigation runs on the main thread after a
                // half-second pause, and failed pushes are swallowed.
                tabs.TabClicked += async (s, e) =>
                {
                    if (e.TabIndex == 1)
                    {
                        // The half-second delay runs before each push, and the push is then
                        // dispatched to the main thread because the handler may resume on another
                        // thread after the await.
                        await Task.Delay(500);
                        MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            try
                            {
                                // The publisher list is pushed through the Shell navigation stack,
                                // while tabs 0 and 3 push onto this page's own Navigation.
                                await Shell.Current.Navigation.PushAsync(new PublisherList());
                            }
                            catch (Exception) { }
                        });
                    }
                    else if (e.TabIndex == 0)
                    {
                        await Task.Delay(500);
                        MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            try
                            {
                                await this.Navigation.PushAsync(new Communique());
                            }
                            catch (Exception) { }
                        });
                    }
                    else if (e.TabIndex == 2)
                    {
                        // ReferApp switches itself to the main thread when needed, so no delay or
                        // dispatch is used here.
                        ReferApp();
                    }
                    else if (e.TabIndex == 3)
                    {
                        await Task.Delay(500);
                        // The About text is built by plain concatenation, with \n and \t for
                        // layout, and passed whole to AboutAppPage.
                        var aboutbody = "";
                        aboutbody = "Health Updates app is for all individuals to keep themselves updated with all the latest health news world-wide.  ";
                        aboutbody += "\n\nIn this app, ";
                        aboutbody += "\n1)\tGet a very simple, user-friendly and easy to use interface.";
                        aboutbody += "\n2)\tGet the latest health updates.";
                        aboutbody += "\n3)\tSearch for any latest news update world wide.";
                        aboutbody += "\n4)\tShare any latest update to anyone.";
                        aboutbody += "\n5)\tSave the images in your phone.";
                        aboutbody += "\n\nWe hope this application will help you in keeping yourself updated with all the latest health updates. ";
                        aboutbody += "\n\nBrightwave Apps\n\n";

                        MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            await this.Navigation.PushAsync(new AboutAppPage(aboutbody));
                        });
                    }
                };
            }
            catch (Exception) { }

            search = new PrinceStarsButton(false, 40);
            search.BackGroundColour = Colors.White;
            search.ImageSource = ImageSource.FromFile(AppGlobal.GetAppIconPath("search.png"));
            AddTitlebarIconButton(search);
            // Opens the search popup. The internet check runs on a background task, and the popup
            // is then built and shown on the main thread.
            search.Clicked += async (object sender, TappedEventArgs e) =>
            {
                Task.Run(async () =>
                {
                    // Without a connection an alert is shown and the popup never opens.
                    if (!AppGlobal.IsInternetAvailable)
                    {
                        AppGlobal.DisplayAlert("No Internet", "You are not connected to the internet!", "Ok", "", AppPathType.Absolute, PrinceStarsTheme.Dark);
                        return;
                    }
                    try
                    {
                        // All popup controls are created inside this main-thread call, because
                        // they are UI elements.
                        MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            StackLayout popupLayout = new StackLayout()
                            {
                                Padding = 5,
                                Orientation = StackOrientation.Vertical,
                                MinimumWidthRequest = 300,
                                MaximumWidthRequest = 500,
                                BackgroundColor = Colors.White,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.StartAndExpand
                            };

                            Label message = new Label();
                            message.HorizontalOptions = LayoutOptions.CenterAndExpand;
                            message.Margin = 10;
                            message.FontSize = 18;
                            message.Text = "Search for any news world wide ... ";
                            PrinceStarsEntry entrybox = new PrinceStarsEntry(true, 50);
                            entrybox.BackgroundColor = Colors.LightYellow;
                            entrybox.entry.ReturnType = ReturnType.Search;
                            entrybox.HorizontalOptions = LayoutOptions.FillAndExpand;
                            entrybox.MaxLength = 200;
                            entrybox.EntryWidth = 300;
                            // The entry starts with the last search, so reopening the popup lets
                            // the user edit it.
                            entrybox.Text = searchText;
                            entrybox.Margin = 5;
                            PrinceStarsPopUp alert = new PrinceStarsPopUp(AppGlobal.AppMainPage, "Search News", popupLayout);
                            PrinceStarsButton b = new PrinceStarsButton(false, 50);
                            b.HorizontalOptions = LayoutOptions.CenterAndExpand;
                            b.Text = " Search ";
                            b.ImageSource = search.ImageSource;
                            b.ButtonTheme = PrinceStarsTheme.Dark;
                            // Checks the input before searching. Empty text and text that
                            // filtersearch reduces to nothing both keep the popup open with a red
                            // message; otherwise the search starts and the popup closes.
                            b.Clicked += (object s, TappedEventArgs e) => {
                                if (string.IsNullOrEmpty(entrybox.Text))
                                {
                                    message.Text = "Please enter keywords to search.";
                                    message.TextColor = Colors.Red;
                                    message.FontAttributes = FontAttributes.Bold;
                                    entrybox.Focus();
                                    return;
                                }
                                // For example "what is this" loses every word in filtersearch and
                                // returns an empty string, so the entry's border turns pink and no
                                // request is sent.
                                if (string.IsNullOrEmpty(filtersearch(entrybox.Text)))
                                {
                                    message.Text = "Please enter valid keyword(s).";
                                    message.TextColor = Colors.Red;
                                    message.FontAttributes = FontAttributes.Bold;
                                    entrybox.backdropborder.BackgroundColor = Colors.LightPink;
                                    entrybox.Focus();
                                    return;
                                }
                                // The raw text is stored. filtersearch runs again each time a
                                // request is built, so the stop-word filter never changes what the
                                // entry shows.
                                searchText = entrybox.Text;
                                RetrieveNewsItems();
                                alert.ClosePopUp();
                            };
                            // Pressing the keyboard's search key runs the same checks as tapping
                            // the button.
                            entrybox.entry.ReturnCommand = new Command(() => { b.PerformClick(); });

                            popupLayout.Children.Add(message);
                            popupLayout.Children.Add(entrybox);

                            popupLayout.Children.Add(b);
                            AppGlobal.AppMainPage.ShowPopupAsync(alert);
                            entrybox.entry.Focus();
                        });
                    }
                    catch (Exception) { }
                });
            };

            // TitleText may later be replaced by readcategories with the category name in the
            // user's language.
            Title = "Health Updates";
            TitleText = "Health Updates";

            // No arguments, so readcategories takes its default branch and RetrieveNewsItems loads
            // the Health feed.
            readcategories();
        }

        private List<string> defaultcategories;
        private DataTable newslinks;

        private string currentNewsProviderID;
        private string currentNewsProviderName;
        private string CurrentNewsProviderWebSite;
        private string CurrentNewsproviderLogoFilename;

        private string searchText;
        private string? TITLE;
        private string? CONTENT;
        private string? PUBLISHDATE;
        private string? LINK;
        private string? IMAGEURL;
        private string? VIDEOURL;
        private string? RSS_URL;

        /// <summary>
        /// Search widening stages. A search starts at And, and when a stage yields too little it
        /// moves on to Or and then AnyMatch, each time with offset reset to 0. None is the value
        /// set by every reload.
        /// </summary>
        private enum Searchstage
        {
            None,
            And,
            AndAllWordsPartialMatch,
            Or,
            AnyMatch
        }
        /// <summary>
        /// Read by both loaders to build request parameters at index 3 and 7 and to decide whether
        /// an append may move to the next stage.
        /// </summary>
        private Searchstage currentsearchstage;

        /// <summary>
        /// While a search is active, Back ends it instead of leaving the page: search and provider
        /// fields are cleared and the default feed reloads. Returning true tells MAUI the press was
        /// handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (!string.IsNullOrEmpty(searchText))
            {
                searchText = "";
                currentNewsProviderID = "";
                CurrentNewsProviderWebSite = "";
                CurrentNewsproviderLogoFilename = "";
                currentNewsProviderName = "";
                // With searchText and currentNewsProviderName both empty, RetrieveNewsItems takes
                // its default Health-feed branch.
                RetrieveNewsItems();
                return true;
            }
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Opens the system share sheet with a link to the product page and a short promotional
        /// text.
        /// </summary>
        private async void ReferApp()
        {
            // Share.RequestAsync is called from the main thread. From any other thread the method
            // calls itself again through InvokeOnMainThreadAsync and takes this branch.
            if (MainThread.IsMainThread)
            {
                string shareText = "";

                shareText = "Health Updates" + Environment.NewLine;
                shareText = shareText + "=================" + Environment.NewLine;
                shareText = shareText + "Get all the latest health updates in one place." + Environment.NewLine;
                shareText = shareText + "Easy to share any latest update link to anyone." + Environment.NewLine;
                shareText = shareText + "Search for any current news for instant updates worldwide." + Environment.NewLine + Environment.NewLine;
                shareText = shareText + "Download App Now... " + Environment.NewLine;

                // The share Uri and the text both start with the active web site address returned
                // by AppGlobal.
                var shareurl = AppGlobal.GetActiveWebSiteURL + "/Products/HealthUpdates/App";

                await Share.RequestAsync(new ShareTextRequest
                {
                    Uri = shareurl,
                    Title = "Health Updates",
                    Text = AppGlobal.GetActiveWebSiteURL + "/Products/HealthUpdates" + "\n\n" + shareText,
                    Subject = "Health Updates"
                });
            }
            else
            {
                // The re-entrant call is not awaited inside the lambda, so this await completes
                // once ReferApp has been started on the main thread.
                await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    ReferApp();
                });
            }
        }

        /// <summary>
        /// Ends any search and reloads the default feed through readcategories' empty-ID branch,
        /// which also clears the provider name.
        /// </summary>
        public void ShowDefaultUserSpecificNewsItems()
        {
            searchText = "";
            readcategories();
        }
        /// <summary>
        /// Loads a publisher's feed settings. When NewsProviderId is empty, as the constructor and
        /// ShowDefaultUserSpecificNewsItems call it, the default feed is loaded instead. The call only sets
        /// TitleText and the decrypted feed fields for the first row in category 13, and then
        /// starts RetrieveNewsItems.
        /// </summary>
        public async void readcategories(string NewsProviderId = "", string NewsProviderName = "", string website = "", string logofilename = "")
        {
            // A publisher ID means its feed settings must first be fetched from the server;
            // without one the default feed is loaded straight away.
            if (!string.IsNullOrEmpty(NewsProviderId))
            {
                // The whole publisher lookup runs on a background task and is not awaited, so
                // readcategories returns before the feed is loaded.
                Task.Run(async () =>
                {
                    try
                    {
                        ShowProcessing();
                        if (logoanimation != null)
                        {
                            logoanimation.ShowProcessingAnimation();
                        }
                        // This return still runs the finally block below, so the processing
                        // indicators are stopped.
                        if (!AppGlobal.IsInternetAvailable)
                        {
                            AppGlobal.DisplayAlert("No Internet", "Please connect to the internet and try again.", "Ok", "", AppPathType.Absolute, PrinceStarsTheme.Dark);
                            return;
                        }
                        searchText = "";
                        currentNewsProviderID = NewsProviderId;
                        CurrentNewsProviderWebSite = website;
                        CurrentNewsproviderLogoFilename = logofilename;
                        currentNewsProviderName = NewsProviderName;
                        // The list is cleared on the main thread before the lookup, so the logo
                        // animation in the empty view shows while the publisher's rows are
                        // fetched.
                        await MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            newsItems.Clear();
                        });
                        // An empty language falls back to ENGLISH. The same value is sent to the
                        // server, encrypted, and chooses the enum used for the title below.
                        var lang = !string.IsNullOrEmpty(AppGlobal.UserSelectedLanguage) ? AppGlobal.UserSelectedLanguage : "ENGLISH";
                        ClientPrinceStars cp = new ClientPrinceStars();
                        List<string> paramlist = new List<string>();
                        paramlist.Add(NewsProviderId);
                        paramlist.Add(TextEncryption.Encrypt(lang,AppGlobal.GetPassword));
                        newslinks = await cp.GetActiveNewsLinks(paramlist);
                        // A null table is treated as a server failure: the client moves to the
                        // next server and, if it managed to switch, the same request is sent once
                        // more.
                        if (newslinks == null)
                        {
                            if (await cp.ChangeToNextAvailableServiceServer())
                            {
                                newslinks = await cp.GetActiveNewsLinks(paramlist);
                            }
                        }
                        if (newslinks != null)
                        {
                            if (newslinks.Rows.Count > 0)
                            {
                                foreach (DataRow r in newslinks.Rows)
                                {
                                    // Rows with a null category or any category other than Health (13)
                                    // are skipped.
                                    if ((r[newslinks.Columns["NEWSCATEGORY"].Ordinal] == System.DBNull.Value) || r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString() != ((int)NewsCategory.Health).ToString())
                                    {
                                        continue;
                                    }
                                    // The category number of the row is cast to the enum for the
                                    // user's language, and its member name becomes the page title.
                                    // The title is set on the main thread because TitleText is
                                    // shown in the UI.
                                    await MainThread.InvokeOnMainThreadAsync(() =>
                                    {
                                        if (lang == "HINDI")
                                        {
                                            TitleText = ((NewsCategory_Hindi)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "PUNJABI")
                                        {
                                            TitleText = ((NewsCategory_Punjabi)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "MARATHI")
                                        {
                                            TitleText = ((NewsCategory_Marathi)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "BENGALI")
                                        {
                                            TitleText = ((NewsCategory_Bengali)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "GUJARATI")
                                        {
                                            TitleText = ((NewsCategory_Gujarati)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "TAMIL")
                                        {
                                            TitleText = ((NewsCategory_Tamil)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "FRENCH")
                                        {
                                            TitleText = ((NewsCategory_French)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "KANNADA")
                                        {
                                            TitleText = ((NewsCategory_Kannada)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "RUSSIAN")
                                        {
                                            TitleText = ((NewsCategory_Russian)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "TELUGU")
                                        {
                                            TitleText = ((NewsCategory_Telugu)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "DANISH")
                                        {
                                            TitleText = ((NewsCategory_Danish)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "CHINESE_TRADITIONAL")
                                        {
                                            TitleText = ((NewsCategory_ChineseTraditional)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "CHINESE_SIMPLIFIED")
                                        {
                                            TitleText = ((NewsCategory_ChineseSimplified)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "JAPANESE")
                                        {
                                            TitleText = ((NewsCategory_Japanese)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "SINHALA")
                                        {
                                            TitleText = ((NewsCategory_Sinhala)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "SWAHILI")
                                        {
                                            TitleText = ((NewsCategory_Swahili)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "FINNISH")
                                        {
                                            TitleText = ((NewsCategory_Finnish)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "HUNGARIAN")
                                        {
                                            TitleText = ((NewsCategory_Hungarian)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "NEPALI")
                                        {
                                            TitleText = ((NewsCategory_Nepali)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "DUTCH")
                                        {
                                            TitleText = ((NewsCategory_Dutch)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "FILIPINO")
                                        {
                                            TitleText = ((NewsCategory_Filipino)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "ROMANIAN")
                                        {
                                            TitleText = ((NewsCategory_Romanian)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "PORTUGUESE")
                                        {
                                            TitleText = ((NewsCategory_Portuguese)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "ITALIAN")
                                        {
                                            TitleText = ((NewsCategory_Italian)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else if (lang == "SPANISH")
                                        {
                                            TitleText = ((NewsCategory_Spanish)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                        else
                                        {
                                            // Languages not listed above, ENGLISH included, use
                                            // the base NewsCategory names.
                                            TitleText = ((NewsCategory)Convert.ToInt16(r[newslinks.Columns["NEWSCATEGORY"].Ordinal].ToString())).ToString();
                                        }
                                    });
                                    // Each feed field is decrypted with the app password when
                                    // present, and becomes an empty string when the column is
                                    // DBNull. The seven values are handed later to FeedParser.
                                    TITLE = r[newslinks.Columns["TITLE"].Ordinal] != System.DBNull.Value ? TextEncryption.Decrypt(r[newslinks.Columns["TITLE"].Ordinal].ToString(),AppGlobal.GetPassword) : "";
                                    CONTENT = r[newslinks.Columns["CONTENT"].Ordinal] != System.DBNull.Value ? TextEncryption.Decrypt(r[newslinks.Columns["CONTENT"].Ordinal].ToString(), AppGlobal.GetPassword) : "";
                                    PUBLISHDATE = r[newslinks.Columns["PUBDATE"].Ordinal] != System.DBNull.Value ? TextEncryption.Decrypt(r[newslinks.Columns["PUBDATE"].Ordinal].ToString(), AppGlobal.GetPassword) : "";
                                    LINK = r[newslinks.Columns["LINK"].Ordinal] != System.DBNull.Value ? TextEncryption.Decrypt(r[newslinks.Columns["LINK"].Ordinal].ToString(), AppGlobal.GetPassword) : "";
                                    IMAGEURL = r[newslinks.Columns["IMAGELINK"].Ordinal] != System.DBNull.Value ? TextEncryption.Decrypt(r[newslinks.Columns["IMAGELINK"].Ordinal].ToString(), AppGlobal.GetPassword) : "";
                                    VIDEOURL = r[newslinks.Columns["VIDEOLINK"].Ordinal] != System.DBNull.Value ? TextEncryption.Decrypt(r[newslinks.Columns["VIDEOLINK"].Ordinal].ToString(), AppGlobal.GetPassword) : "";
                                    RSS_URL = r[newslinks.Columns["LINKURL"].Ordinal] != System.DBNull.Value ? TextEncryption.Decrypt(r[newslinks.Columns["LINKURL"].Ordinal].ToString(), AppGlobal.GetPassword) : "";
                                    // RetrieveNewsItems reads the fields just set. It finds
                                    // currentNewsProviderName non-empty and takes its RSS branch.
                                    RetrieveNewsItems();
                                    // Only the first Health row is used; any later rows are
                                    // ignored. If no row passes the category filter, no alert is
                                    // shown and the list stays empty.
                                    break;
                                }
                            }
                            else
                            {
                                // A table with no rows gets its own alert; a null table after the
                                // retry gets the alert further down.
                                AppGlobal.DisplayAlert(currentNewsProviderName, "There is no category currently available from selected news publisher.", "Ok", "", AppPathType.Absolute, PrinceStarsTheme.Dark);
                            }
                        }
                        else
                        {
                            AppGlobal.DisplayAlert(currentNewsProviderName, "Unable to retrieve list of news categories from selected news publisher.", "Ok", "", AppPathType.Absolute, PrinceStarsTheme.Dark);
                        }
                    }
                    catch { }
                    finally
                    {
                        // Runs on every exit, including the early return for no internet and any
                        // swallowed exception.
                        StopProcessing();
                        if (logoanimation != null)
                        {
                            logoanimation.StopProcessingAnimation();
                        }
                    }
                });
            }
            else
            {
                // No publisher chosen: the default feed of the country and language is shown.
                currentNewsProviderName = "";
                RetrieveNewsItems();
            }
        }
        /// <summary>
        /// Reloads the list from scratch. It clears the items, resets offset, the end-of-feed flag
        /// and the search stage, then loads the first page from one of three sources, chosen in
        /// this order: a search when searchText is set, the publisher's RSS feed when a provider
        /// name is set, and otherwise the default category feed. A call made while another reload
        /// is running returns at once. A page append still running is waited for, so its rows
        /// never land in the reloaded list.
        /// </summary>
        internal async void RetrieveNewsItems()
        {
            // Single-reload guard. A reload requested while one is running is dropped, not queued.
            if (isretrieving)
            {
                return;
            }
            // The flag is set before the task starts, so a second call made at once already sees
            // it, and RetrieveMoreNewsItems returns at its isretrieving check.
            isretrieving = true;
            Task.Run(async () =>
            {
                List<PrinceStars.Models.NewsItem> _news = null;
                // Polls every 50 ms until a running append ends, so the append cannot add rows
                // after the list below is cleared.
                while (ismoreretrieving)
                {
                    await Task.Delay(50);
                }
                try
                {
                    // The alert is shown without returning, so the requests below still run and
                    // their null results decide what is displayed.
                    if (!AppGlobal.IsInternetAvailable)
                    {
                        AppGlobal.DisplayAlert("No Internet", "Please connect to the internet and try again.", "Ok", "", AppPathType.Absolute, PrinceStarsTheme.Dark);
                    }
                    if (logoanimation != null)
                    {
                        logoanimation.ShowProcessingAnimation();
                    }
                    ShowProcessing();
                    // Reset on the main thread because newsItems is bound to the list. nomoreitems
                    // and offset start fresh for the new source.
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        nomoreitems = false;
                        offset = 0;
                        newsItems.Clear();
                        currentsearchstage = Searchstage.None;
                    });
                    IList<PrinceStars.Models.NewsItem> news = null;
                    ClientPrinceStars cp = new ClientPrinceStars();
                    // The source is chosen in a fixed order: search first, then publisher RSS,
                    // then the default feed, so a search wins even while a publisher is selected.
                    if (!string.IsNullOrEmpty(searchText))
                    {
                        // A search clears the provider fields, so later reloads and appends do not
                        // fall into the RSS branch and items get no publisher fallback name or
                        // logo.
                        CurrentNewsproviderLogoFilename = "";
                        currentNewsProviderName = "";
                        currentNewsProviderID = "";
                        List<string> param = new List<string>();
                        // Eight parameters: the filtered keywords encrypted, fixed flags, a page
                        // size of 50, the encrypted selected country, the offset (0 here) and a
                        // stage flag. Index 3 and 7 are the values changed as the search widens.
                        param.Add(TextEncryption.Encrypt(filtersearch(searchText), AppGlobal.GetPassword));
                        param.Add("1");
                        param.Add("0");
                        param.Add("1");
                        param.Add("50");
                        param.Add(TextEncryption .Encrypt(AppGlobal.UserSelectedCountryName,AppGlobal.GetPassword));
                        param.Add(offset.ToString());
                        param.Add("1");
                        // The first attempt is the narrowest stage; each empty answer below moves
                        // one step wider.
                        currentsearchstage = Searchstage.And;
                        news = await cp.NewsItemsBroadSearch(param);
                        // A null answer means a failed request: switch server and retry once at
                        // the same stage. An empty list means nothing matched: the parameters are
                        // widened instead.
                        if (news == null)
                        {
                            if (await cp.ChangeToNextAvailableServiceServer())
                            {
                                news = await cp.NewsItemsBroadSearch(param);
                            }
                        }
                        else if (news.Count == 0)
                        {
                            // This second request also accepts part-word matches, while
                            // currentsearchstage stays And.
                            param[3] = "1";
                            param[7] = "0";
                            news = await cp.NewsItemsBroadSearch(param);
                            if (news == null)
                            {
                                if (await cp.ChangeToNextAvailableServiceServer())
                                {
                                    news = await cp.NewsItemsBroadSearch(param);
                                }
                            }
                            else if(news.Count == 0)
                            {
                                // Third attempt. It sets the stage to Or, so a later append
                                // continues from the Or stage.
                                param[3] = "0";
                                param[7] = "1";
                                currentsearchstage = Searchstage.Or;
                                news = await cp.NewsItemsBroadSearch(param);
                                if (news == null)
                                {
                                    if (await cp.ChangeToNextAvailableServiceServer())
                                    {
                                        news = await cp.NewsItemsBroadSearch(param);
                                    }
                                }
                                else if (news.Count == 0)
                                {
                                    // Last stage. If this still returns an empty list, the only
                                    // step left is one retry on the next server.
                                    param[7] = "0";
                                    currentsearchstage = Searchstage.AnyMatch;
                                    news = await cp.NewsItemsBroadSearch(param);
                                    if (news == null)
                                    {
                                        if (await cp.ChangeToNextAvailableServiceServer())
                                        {
                                            news = await cp.NewsItemsBroadSearch(param);
                                        }
                                    }
                                    else if (news.Count == 0 && await cp.ChangeToNextAvailableServiceServer())
                                    {
                                        news = await cp.NewsItemsBroadSearch(param);
                                    }
                                }
                            }
                        }
                        // Both an empty list and a null answer mark the search as finished and
                        // show the same alert. An empty list still gives _news an empty list, so
                        // the code below runs but adds nothing.
                        if (news != null)
                        {
                            if (news.Count == 0)
                            {
                                AppGlobal.DisplayAlert("Search Result", "No news update found.", "Ok", "", AppPathType.Absolute, PrinceStarsTheme.Dark);
                                nomoreitems = true;
                            }
                            // sort orders the results newest first and drops repeated titles it
                            // meets.
                            _news = sort(news);
                        }
                        else
                        {
                            AppGlobal.DisplayAlert("Search Result", "No news update found.", "Ok", "", AppPathType.Absolute, PrinceStarsTheme.Dark);
                            nomoreitems = true;
                        }
                    }
                    else if (!string.IsNullOrEmpty(currentNewsProviderName))
                    {
                        string? result = null;
                        // The publisher's feed is downloaded whole from RSS_URL; this branch does
                        // no paging.
                        result = await cp.ReadWebResponseStringAsync(RSS_URL,PrinceStars_FileTypes.newsrss);
                        if (!string.IsNullOrEmpty(result))
                        {
                            // This result value is handled as a failed download: the feed is
                            // marked finished and an alert is shown. The return still runs the
                            // finally block.
                            if (result == "-11")
                            {
                                nomoreitems = true;
                                AppGlobal.DisplayAlert(currentNewsProviderName, "Unable to retrieve the latest updates.", "Ok", "", AppPathType.Absolute, PrinceStarsTheme.Dark);
                                return;
                            }
                            // The parser receives the publisher's decrypted field values together
                            // with the downloaded text, and reads the elements named item.
                            AppFunctionalClasses.FeedParser parser = new AppFunctionalClasses.FeedParser(TITLE, CONTENT, PUBLISHDATE, LINK, IMAGEURL, VIDEOURL, RSS_URL);
                            news = await parser.ParseRssAdvanced(result, "item");
                            if (news == null)
                            {
                                nomoreitems = true;
                                AppGlobal.DisplayAlert(currentNewsProviderName, "No news update retrieved.", "Ok", "", AppPathType.Absolute, PrinceStarsTheme.Dark);
                                return;
                            }
                            if (news.Count == 0)
                            {
                                AppGlobal.DisplayAlert(currentNewsProviderName, "No news update available.", "Ok", "", AppPathType.Absolute, PrinceStarsTheme.Dark);
                                return;
                            }
                            _news = sort(news);
                            // The whole feed is shown at once, so appends are switched off for
                            // this source.
                            nomoreitems = true;
                        }
                    }
                    else
                    {
                        // Default feed. The provider fields are cleared so items show only the
                        // provider name and logo that come with each item.
                        CurrentNewsproviderLogoFilename = "";
                        currentNewsProviderName = "";
                        currentNewsProviderID = "";
                        List<string> param = new List<string>();
                        // Health (13) is the only category readcategories accepts, so both the
                        // default feed and the publisher feed stay within it.
                        param.Add(((int)NewsCategory.Health).ToString());
                        param.Add("");
                        param.Add("1");
                        param.Add("0");
                        param.Add("50");
                        // WORLD sends an empty country. Otherwise the selected country is
                        // encrypted, falling back to the user's own country when none is selected.
                        param.Add(AppGlobal.UserSelectedCountryName.ToUpper() == "WORLD" ? "" : TextEncryption.Encrypt( !string.IsNullOrEmpty(AppGlobal.UserSelectedCountryName) ? AppGlobal.UserSelectedCountryName : AppGlobal.GetUserCountryName,AppGlobal.GetPassword));
                        param.Add("0");
                        // The same ENGLISH fallback is used for the language here as in
                        // readcategories.
                        param.Add(TextEncryption.Encrypt(!string.IsNullOrEmpty(AppGlobal.UserSelectedLanguage) ? AppGlobal.UserSelectedLanguage : "ENGLISH", AppGlobal.GetPassword));
                        param.Add("1");
                        // For INDIA with a non-English language the client is switched to the
                        // server named local2server before the request.
                        if (AppGlobal.UserSelectedCountryName == "INDIA")
                        {
                            if ((!string.IsNullOrEmpty(AppGlobal.UserSelectedLanguage) ? AppGlobal.UserSelectedLanguage : "ENGLISH") != "ENGLISH")
                            {
                                cp.SwitchServer(PrinceStarsServers.local2server, true);
                            }
                        }
                        news = await cp.SearchNewsItems(param);
                        // Unlike search, an empty list here is also retried on the next server,
                        // because there is no wider stage to try.
                        if (news == null)
                        {
                            if (await cp.ChangeToNextAvailableServiceServer())
                            {
                                news = await cp.SearchNewsItems(param);
                            }
                        }
                        else if (news.Count == 0)
                        {
                            if (await cp.ChangeToNextAvailableServiceServer())
                            {
                                news = await cp.SearchNewsItems(param);
                            }
                        }
                        if (news != null)
                        {
                            if (news.Count > 0)
                            {
                                _news = sort(news);
                            }
                            else
                            {
                                nomoreitems = true;
                            }
                        }
                        else
                        {
                            nomoreitems = true;
                        }
                    }
                    // _news stays null when nothing came in, and then nothing is shown.
                    if (_news != null)
                    {
                        // Removes later items that repeat an earlier title. For example, titles A,
                        // B, A, C, B become A, B, C; j is advanced only when nothing was removed,
                        // so the item moved into slot j is checked too.
                        for(int i=0;i< _news.Count; i++)
                        {
                            int j = i + 1;
                            while (j < _news.Count)
                            {
                                if(_news[i].Title == _news[j].Title)
                                {
                                    _news.RemoveAt(j);
                                }
                                else
                                {
                                    j++;
                                }
                            }
                        }
                        // Parameters for the advert request: device ID and country are encrypted,
                        // region and city come from the local database, and the last value is 0 in
                        // portrait and 1 otherwise.
                        AppDatabase aps = new AppDatabase();
                        List<List<string>> adresult = null;
                        List<string> adparam = new List<string>();
                        adparam.Add("");
                        adparam.Add(TextEncryption.Encrypt(AppGlobal.GetDeviceID(), AppGlobal.GetPassword));
                        adparam.Add(!string.IsNullOrEmpty(AppGlobal.GetUserCountryName) ? TextEncryption.Encrypt(AppGlobal.GetUserCountryName, AppGlobal.GetPassword) : await aps.GetUserCountryName());
                        adparam.Add(AppGlobal.GetProductID());
                        adparam.Add(((int)AppGlobal.GetUserDeviceAccessMedium()).ToString());
                        adparam.Add("27,6,8,10,13,14,25,9");
                        adparam.Add(await aps.GetUserRegionName());
                        adparam.Add(await aps.GetUserCityName());
                        adparam.Add(AppGlobal.ScreenDisplayOrientation == DisplayOrientation.Portrait ? "0" : "1");
                        ClientPrinceStars _cp = new ClientPrinceStars();
                        // The number of adverts fetched depends on page size: ten for 45 or more
                        // items, five for 20 to 44, none below 20. Advert slots are still inserted
                        // when nothing was fetched; they just have no data.
                        if (AppGlobal.PrinceStarsAdvertisementStatus)
                        {
                            if (_news.Count >= 45)
                            {
                                adresult = await _cp.GetPrinceStarsTenAdvertisements(adparam);
                            }
                            else if (_news.Count >= 20)
                            {
                                adresult = await _cp.GetPrinceStarsFiveAdvertisements(adparam);
                            }
                        }
                        // adsadded indexes the next unused advert; displayedcount is both the loop
                        // index and, at the end, the number of news rows shown.
                        int adsadded = 0;
                        int displayedcount = 0;
                        // Stopped before the rows arrive, since the empty view hides as soon as
                        // the first row is added.
                        if (logoanimation != null)
                        {
                            logoanimation.StopProcessingAnimation();
                        }
                        while (displayedcount < _news.Count)
                        {
                            var a = _news[displayedcount];
                            // Server items have their date converted to local time, while RSS
                            // items from a publisher keep the parsed date. Missing logo and
                            // provider name fall back to the current publisher's values.
                            var res = new NewsItemC
                            {
                                Content = a.Content,
                                description = a.description,
                                FeedType = a.FeedType,
                                ID = a.ID,
                                ImageUrl = a.ImageUrl,
                                Link = a.Link,
                                PublishDate = (string.IsNullOrEmpty(currentNewsProviderName) ? a.PublishDate.ToLocalTime() : a.PublishDate),
                                Title = a.Title,
                                VideoUrl = a.VideoUrl,
                                LOGOFILENAME = !string.IsNullOrEmpty(a.LOGOFILENAME) ? a.LOGOFILENAME : CurrentNewsproviderLogoFilename,
                                PROVIDERNAME = !string.IsNullOrEmpty(a.PROVIDERNAME) ? a.PROVIDERNAME : currentNewsProviderName,
                                ImageLocalPath = "",
                            };
                            // Awaiting each add before displayedcount++ means the lambda reads the
                            // index of this item, and rows appear in order one by one.
                            await MainThread.InvokeOnMainThreadAsync(async () =>
                            {
                                newsItems.Add(res);
                                // An advert row follows item indexes 4, 9, 14 and so on. For
                                // example, 30 items give six slots; with five fetched adverts the
                                // sixth slot has AdDATA null.
                                if (displayedcount % 5 == 4 && AppGlobal.PrinceStarsAdvertisementStatus)
                                {
                                    NewsItemC ad = new NewsItemC();
                                    ad.IsAd = true;
                                    if (adresult != null && adresult.Count > adsadded)
                                    {
                                        ad.AdDATA = adresult[adsadded++];
                                    }
                                    newsItems.Add(ad);
                                }
                                return true;
                            });
                            displayedcount++;
                        }
                        // Offset counts shown news rows only, after duplicates were removed, and
                        // is sent as the paging position of the next append.
                        offset = displayedcount;
                        // The follow-up append is asked for only for a search still at stage And
                        // or Or that has produced five or fewer rows.
                        if (offset <= 5 && !string.IsNullOrEmpty(searchText))
                        {
                            if (currentsearchstage == Searchstage.And || currentsearchstage == Searchstage.Or)
                            {
                                RetrieveMoreNewsItems();
                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    // Runs on every exit, including the early returns in the RSS branch. The
                    // reload flag is cleared before the indicators stop.
                    isretrieving = false;
                    MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        // Stops the pull-to-refresh spinner on the main thread, whatever started
                        // the reload.
                        refreshView.IsRefreshing = false;
                    });
                    StopProcessing();
                    if (logoanimation != null)
                    {
                        logoanimation.StopProcessingAnimation();
                    }
                }
            });
        }
        /// <summary>
        /// Appends the next page of the current source to the list. It is started by the scroll
        /// threshold, by a small search result, or by itself when a page added nothing.
        /// </summary>
        internal async void RetrieveMoreNewsItems()
        {
            // The three guards mean appends stop after the end of a source, never run during a
            // reload and never run two at a time.
            if (nomoreitems) { return; }
            if (isretrieving) { return; }
            if (ismoreretrieving) { return; }
            // Set before the task starts, so a threshold command that fires again right away
            // returns at the guard above.
            ismoreretrieving = true;
            Task.Run(async () =>
            {
                List<PrinceStars.Models.NewsItem> _news = null;
                // Set when the next page is asked for once this append has ended.
                bool fetchnext = false;
                try
                {
                    if (!AppGlobal.IsInternetAvailable)
                    {
                        AppGlobal.DisplayAlert("No Internet", "Please connect to the internet and try again.", "Ok", "", AppPathType.Absolute, PrinceStarsTheme.Dark);
                    }
                    ShowProcessing();
                    IList<PrinceStars.Models.NewsItem> news = null;
                    ClientPrinceStars cp = new ClientPrinceStars();
                    if (!string.IsNullOrEmpty(searchText))
                    {
                        CurrentNewsproviderLogoFilename = "";
                        currentNewsProviderName = "";
                        currentNewsProviderID = "";
                        // Fewer than 50 rows shown at a stage means that stage is used up. The
                        // search moves one stage wider from offset 0, and after AnyMatch it is
                        // marked finished. For example, And with 12 rows shown moves to Or; And
                        // with 50 shown stays at And and asks from offset 50.
                        if(offset < 50)
                        {
                            if (currentsearchstage == Searchstage.And)
                            {
                                currentsearchstage = Searchstage.Or;
                                offset = 0;
                            }
                            else if (currentsearchstage == Searchstage.Or)
                            {
                                currentsearchstage = Searchstage.AnyMatch;
                                offset = 0; 
                            }
                            else if (currentsearchstage == Searchstage.AnyMatch)
                            {
                                // This return also runs the finally block, which clears
                                // ismoreretrieving and stops processing again.
                                nomoreitems = true;
                                ismoreretrieving = false;
                                StopProcessing();
                                return;
                            }
                        }
                        // Same layout as the first search request, but index 3 is 1 only at And,
                        // index 7 is 1 at And or Or, and index 6 carries the current offset.
                        List<string> param = new List<string>();
                        param.Add(TextEncryption.Encrypt(filtersearch(searchText), AppGlobal.GetPassword));
                        param.Add("1");
                        param.Add("0");
                        param.Add(currentsearchstage == Searchstage.And ? "1" : "0");
                        param.Add("50");
                        param.Add(TextEncryption.Encrypt(AppGlobal.UserSelectedCountryName, AppGlobal.GetPassword));
                        param.Add(offset.ToString());
                        param.Add((currentsearchstage == Searchstage.And || currentsearchstage == Searchstage.Or) ? "1" : "0");
                        news = await cp.NewsItemsBroadSearch(param);
                        // A null answer retries once on the next server at the same stage and
                        // offset.
                        if (news == null)
                        {
                            if (await cp.ChangeToNextAvailableServiceServer())
                            {
                                news = await cp.NewsItemsBroadSearch(param);
                            }
                        }
                        else if (news.Count == 0)
                        {
                            // An empty page moves to the next stage with offset 0 and sends the
                            // request again.
                            if (currentsearchstage == Searchstage.And)
                            {
                                // An empty page at And: index 3 and the offset at index 6 are
                                // reset and the stage becomes Or. Index 7 stays 1, as the Or stage
                                // uses.
                                param[3] = "0";
                                param[6] = "0";
                                offset = 0;
                                currentsearchstage = Searchstage.Or;
                                news = await cp.NewsItemsBroadSearch(param);
                                if (news == null)
                                {
                                    if (await cp.ChangeToNextAvailableServiceServer())
                                    {
                                        news = await cp.NewsItemsBroadSearch(param);
                                    }
                                }
                                else if (news.Count == 0)
                                {
                                    // Or also came back empty, so index 7 is cleared for AnyMatch
                                    // and the request is sent from offset 0.
                                    param[7] = "0";
                                    param[6] = "0";
                                    offset = 0;
                                    currentsearchstage = Searchstage.AnyMatch;
                                    news = await cp.NewsItemsBroadSearch(param);
                                    if (news == null)
                                    {
                                        if (await cp.ChangeToNextAvailableServiceServer())
                                        {
                                            news = await cp.NewsItemsBroadSearch(param);
                                        }
                                    }
                                    else if (news.Count == 0 && await cp.ChangeToNextAvailableServiceServer())
                                    {
                                        news = await cp.NewsItemsBroadSearch(param);
                                    }
                                }
                            }
                            else if(currentsearchstage == Searchstage.Or)
                            {
                                // An empty page at Or goes straight to AnyMatch with offset 0.
                                param[7] = "0";
                                param[6] = "0";
                                offset = 0;
                                currentsearchstage = Searchstage.AnyMatch;
                                news = await cp.NewsItemsBroadSearch(param);
                                if (news == null)
                                {
                                    if (await cp.ChangeToNextAvailableServiceServer())
                                    {
                                        news = await cp.NewsItemsBroadSearch(param);
                                    }
                                }
                                else if (news.Count == 0 && await cp.ChangeToNextAvailableServiceServer())
                                {
                                    news = await cp.NewsItemsBroadSearch(param);
                                }
                            }
                            else if (await cp.ChangeToNextAvailableServiceServer())
                            {
                                news = await cp.NewsItemsBroadSearch(param);
                            }
                        }
                        // An empty or failed page ends the search. At AnyMatch a page shorter than
                        // 50 is the last one, but it is still shown.
                        if (news != null)
                        {
                            if (news.Count > 0)
                            {
                                _news = sort(news);
                                if (currentsearchstage == Searchstage.AnyMatch && news.Count() < 50)
                                {
                                    nomoreitems = true;
                                }
                            }
                            else
                            {
                                nomoreitems = true;
                                return;
                            }
                        }
                        else
                        {
                            nomoreitems = true;
                            return;
                        }
                    }
                    else if (!string.IsNullOrEmpty(currentNewsProviderName))
                    {
                        // The publisher feed is downloaded again whole. RemoveDuplicate below
                        // keeps only items whose titles are not already in the list.
                        string? result = null;
                        result = await cp.ReadWebResponseStringAsync(RSS_URL, PrinceStars_FileTypes.newsrss);
                        if (!string.IsNullOrEmpty(result))
                        {
                            // A failed download or a null parse returns without changing
                            // nomoreitems or the list.
                            if (result == "-11")
                            {
                                return;
                            }
                            AppFunctionalClasses.FeedParser parser = new AppFunctionalClasses.FeedParser(TITLE, CONTENT, PUBLISHDATE, LINK, IMAGEURL, VIDEOURL, RSS_URL);
                            news = await parser.ParseRssAdvanced(result, "item");
                            if (news == null)
                            {
                                return;
                            }
                            _news = sort(news);
                        }
                    }
                    else
                    {
                        // Same request as the first default page, except that index 6 carries
                        // offset so the server returns the next page.
                        CurrentNewsproviderLogoFilename = "";
                        currentNewsProviderName = "";
                        currentNewsProviderID = "";
                        List<string> param = new List<string>();
                        param.Add(((int)NewsCategory.Health).ToString());
                        param.Add("");
                        param.Add("1");
                        param.Add("0");
                        param.Add("50");
                        param.Add(AppGlobal.UserSelectedCountryName.ToUpper() == "WORLD" ? "" : TextEncryption.Encrypt(!string.IsNullOrEmpty(AppGlobal.UserSelectedCountryName) ? AppGlobal.UserSelectedCountryName : AppGlobal.GetUserCountryName, AppGlobal.GetPassword));
                        // The server is asked for items starting at this position, which is the
                        // count of rows shown so far plus any pages skipped because they held only
                        // duplicates.
                        param.Add(offset.ToString());
                        param.Add(TextEncryption.Encrypt(!string.IsNullOrEmpty(AppGlobal.UserSelectedLanguage) ? AppGlobal.UserSelectedLanguage : "ENGLISH", AppGlobal.GetPassword));
                        param.Add("1");
                        if (AppGlobal.UserSelectedCountryName == "INDIA")
                        {
                            if ((!string.IsNullOrEmpty(AppGlobal.UserSelectedLanguage) ? AppGlobal.UserSelectedLanguage : "ENGLISH") != "ENGLISH")
                            {
                                cp.SwitchServer(PrinceStarsServers.local2server,true);
                            }
                        }
                        news = await cp.SearchNewsItems(param);
                        if (news == null)
                        {
                            if (await cp.ChangeToNextAvailableServiceServer())
                            {
                                news = await cp.SearchNewsItems(param);
                            }
                        }
                        else if (news.Count == 0)
                        {
                            if (await cp.ChangeToNextAvailableServiceServer())
                            {
                                news = await cp.SearchNewsItems(param);
                            }
                        }
                        if (news != null)
                        {
                            if (news.Count > 0)
                            {
                                _news = sort(news);
                            }
                            else
                            {
                                nomoreitems = true;
                                return;
                            }
                        }
                        else
                        {
                            nomoreitems = true;
                            return;
                        }
                    }
                    // _news is null only when the RSS download returned an empty string; that case
                    // is handled in the else branch at the end.
                    if (_news != null)
                    {
                        // An empty page without a search marks the source finished. This is
                        // checked before duplicates are removed.
                        if (_news.Count == 0 && string.IsNullOrEmpty(searchText))
                        {
                            nomoreitems = true;
                        }
                        // Drops every item whose title already appears in the list, advert rows
                        // included in the comparison.
                        RemoveDuplicate(ref _news);
                        // Every item on this page was already shown, so the next page is requested
                        // 50 further on, once this append has ended. Execution then falls through
                        // to the loop below, which adds nothing, and offset is not advanced a second
                        // time.
                        if (_news.Count == 0 && string.IsNullOrEmpty(searchText))
                        {
                            offset = offset + 50;
                            fetchnext = true;
                        }
                        // A search page that lost all its items to duplicates: at And or Or
                        // another append is requested, where the offset check may move to the next
                        // stage; at AnyMatch the search ends.
                        if (_news.Count == 0 && !string.IsNullOrEmpty(searchText))
                        {
                            if (currentsearchstage == Searchstage.And || currentsearchstage == Searchstage.Or)
                            {
                                fetchnext = true;
                                return;
                            }
                            else
                            {
                                // The return still runs the finally block, and fetchnext stays
                                // false.
                                nomoreitems = true;
                                return;
                            }
                        }
                        AppDatabase aps = new AppDatabase();
                        List<List<string>> adresult = null;
                        List<string> adparam = new List<string>();
                        adparam.Add("");
                        adparam.Add(TextEncryption.Encrypt(AppGlobal.GetDeviceID(), AppGlobal.GetPassword));
                        adparam.Add(!string.IsNullOrEmpty(AppGlobal.GetUserCountryName) ? TextEncryption.Encrypt(AppGlobal.GetUserCountryName, AppGlobal.GetPassword) : await aps.GetUserCountryName());
                        adparam.Add(AppGlobal.GetProductID());
                        adparam.Add(((int)AppGlobal.GetUserDeviceAccessMedium()).ToString());
                        adparam.Add("27,6,8,10,13,14,25,9");
                        adparam.Add(await aps.GetUserRegionName());
                        adparam.Add(await aps.GetUserCityName());
                        adparam.Add(AppGlobal.ScreenDisplayOrientation == DisplayOrientation.Portrait ? "0" : "1");
                        ClientPrinceStars _cp = new ClientPrinceStars();
                        if (AppGlobal.PrinceStarsAdvertisementStatus)
                        {
                            if (_news.Count >= 45)
                            {
                                adresult = await _cp.GetPrinceStarsTenAdvertisements(adparam);
                            }
                            else if (_news.Count >= 20)
                            {
                                adresult = await _cp.GetPrinceStarsFiveAdvertisements(adparam);
                            }
                        }
                        // Same interleaving as in RetrieveNewsItems, but displayedcount starts at
                        // 0 on each page, so advert slots follow every fifth item of this page,
                        // not of the whole list.
                        int adsadded = 0;
                        int displayedcount = 0;
                        while (displayedcount < _news.Count)
                        {
                            var a = _news[displayedcount];
                            var res = new NewsItemC
                            {
                                Content = a.Content,
                                description = a.description,
                                FeedType = a.FeedType,
                                ID = a.ID,
                                ImageUrl = a.ImageUrl,
                                Link = a.Link,
                                PublishDate = (string.IsNullOrEmpty(currentNewsProviderName) ? a.PublishDate.ToLocalTime() : a.PublishDate),
                                Title = a.Title,
                                VideoUrl = a.VideoUrl,
                                LOGOFILENAME = !string.IsNullOrEmpty(a.LOGOFILENAME) ? a.LOGOFILENAME : CurrentNewsproviderLogoFilename,
                                PROVIDERNAME = !string.IsNullOrEmpty(a.PROVIDERNAME) ? a.PROVIDERNAME : currentNewsProviderName,
                                ImageLocalPath = "",
                            };
                            // Awaited so each row and its advert are in place before the next item
                            // is copied.
                            await MainThread.InvokeOnMainThreadAsync(async () =>
                            {
                                newsItems.Add(res);
                                if (displayedcount % 5 == 4 && AppGlobal.PrinceStarsAdvertisementStatus)
                                {
                                    NewsItemC ad = new NewsItemC();
                                    ad.IsAd = true;
                                    if (adresult != null && adresult.Count > adsadded)
                                    {
                                        ad.AdDATA = adresult[adsadded++];
                                    }
                                    newsItems.Add(ad);
                                }
                                return true;
                            });
                            displayedcount++;
                        }
                        // Offset grows by the rows shown, after duplicates were removed.
                        offset = offset + displayedcount;
                        return;
                    }
                    else
                    {
                        // No parsed items at all ends appends for this source until the next
                        // reload.
                        StopProcessing();
                        nomoreitems = true;
                        return;
                    }
                }
                catch { }
                finally
                {
                    // ismoreretrieving is cleared before the follow-up call, otherwise that call
                    // would return at its own guard. The follow-up starts a new task, so it does
                    // not nest inside this one.
                    ismoreretrieving = false;
                    StopProcessing();
                    if (fetchnext)
                    {
                        RetrieveMoreNewsItems();
                    }
                }
            });
        }

        /// <summary>
        /// Builds a new list ordered newest first by insertion: each item goes in front of the
        /// first kept item with an earlier date, or at the end. An item is skipped when a kept item
        /// before that point has the same title. Any exception returns the part sorted so far.
        /// </summary>
        private List<PrinceStars.Models.NewsItem> sort(IList<PrinceStars.Models.NewsItem> news)
        {
            List<PrinceStars.Models.NewsItem> _news = new List<PrinceStars.Models.NewsItem>();
            try
            {
                int i = 0;
                bool contains = false;
                if (news.Count > 0)
                {
                    foreach (var a in news)
                    {
                        // The first item starts the list with no comparison.
                        if (_news.Count == 0)
                        {
                            _news.Add(a);
                        }
                        else
                        {
                            i = 0;
                            contains = false;
                            foreach (var b in _news)
                            {
                                // The title check runs before the date check at each kept item, so
                                // a repeat seen before the insertion point is dropped.
                                if (a.Title == b.Title)
                                {
                                    contains = true;
                                    break;
                                }
                                // b is earlier than a, so a goes in front of it. For example,
                                // dates 10:00, 12:00, 11:00 give [10], then [12,10], then
                                // [12,11,10]. Equal dates do not insert, so a later item with the
                                // same date goes after the earlier one.
                                if ((b.PublishDate - a.PublishDate).TotalSeconds < 0)
                                {
                                    _news.Insert(i, a);
                                    contains = true;
                                    break;
                                }
                                i = i + 1;
                            }
                            // a is older than every kept item, or the list had no earlier one, so
                            // it goes at the end.
                            if (!contains)
                            {
                                _news.Add(a);
                            }
                        }
                    }
                }
            }
            catch { }
            // An empty input gives an empty list, never null, so callers can still read Count.
            return _news;
        }

        /// <summary>
        /// Removes from items, in place, every entry whose title matches any row already in
        /// newsItems. The ref argument is the same list the caller keeps using.
        /// </summary>
        private void RemoveDuplicate(ref List<PrinceStars.Models.NewsItem> items)
        {
            int i = 0;
            // For each shown row the whole incoming list is scanned, and i moves on only when
            // nothing was removed, so the item shifted into slot i is also checked.
            foreach (var a in newsItems)
            {
                i = 0;
                while(i < items.Count())
                {
                    if (items[i].Title == a.Title)
                    {
                        items.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }
        
        /// <summary>
        /// Turns free text into the keyword string sent to the server: lower case, split on
        /// punctuation and spaces, stop words removed, the rest joined with single spaces. For
        /// example "Covid cases in Delhi" becomes "covid cases delhi"; an empty result means
        /// nothing usable was typed.
        /// </summary>
        public string filtersearch(string SearchText)
        {
            // Matching is by whole token, so "?" and "." are removed only when they stand alone.
            // All 26 single letters and the empty string are in the list, which drops one-letter
            // words and the empty tokens that repeated separators produce.
            var stopwords = new string[] { "about", "above", "across", "after", "ago", "at", "below", "by", "down","during", "for", "from", "in", "into", "off","on", "over","past","since","through", "to","under","until","up","with","amid","atop","inside","into","onto","outside","throughout","upon","within","without","according","close","due","near","owing","prior","relative","subsequent","thanks","ahead","because","inside","instead","of","out","outside","right","apart","as","aside","except","out","as","rather","where","considering","concerning","during","excluding","following","including","regarding","exception","regard","top","addition","well","soon","long","far","before","above", "beside", "what","how","is","why","what","are","have","had","has","?",".","you","your","i","am","myself","me","my","name","he","she","they","these","this","get","getting","a","their","there","q","w","e","r","t","y","u","o","p","s","d","f","g","h","j","k","l","z","x","c","v","b","n","m","too","if","and","or","" };
            // Splitting happens after lowering the case, so stop words match whatever capitals
            // were typed.
            List<string> searches = new List<string>(SearchText.ToLower().Split(new char[] { ',', ':', '`', ';', ' ', '-', '+', '&', '%', '#', '@', '|', '/','\\','=','(',')','*','[',']','{','}' }));
            int i = 0;
            // Each stop word is removed from every position; words listed twice just find nothing
            // the second time.
            foreach(var x in stopwords)
            {
                i = 0;
                while (i < searches.Count)
                {
                    if (searches[i] == x)
                    {
                        searches.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            // The kept tokens are joined in their original order with one space between them.
            string searchtext = "";
            foreach(var x in searches)
            {
                if (!string.IsNullOrEmpty(searchtext))
                {
                    searchtext = searchtext + " ";
                }
                searchtext = searchtext + x;
            }
            return searchtext;
        }
    }
}
