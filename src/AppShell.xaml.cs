/*
 * Builds the shell's whole flyout in code: a header that opens an about page, a footer that starts
 * a support email, and a pull-to-refresh list of news providers. RetrieveNewsProviders fills that
 * list on a background task by fetching provider rows from the remote service, decrypting their
 * text columns and adding each row to newsProviderItems on the main thread. When no country is
 * known, the load hands over to selectcountry, whose popup stores the chosen country and then
 * calls selectlanguage; the language popup stores the language and starts a fresh provider load.
 * Picking a provider marks it through changeselection, asks the main page to read that provider's
 * categories and closes the flyout.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Input;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Shapes;
using PrinceStars;


namespace HotNewsUpdates;

public partial class AppShell : Shell
{
    /// <summary>
    /// One entry in the flyout list. RetrieveNewsProviders takes ID from the raw ID column and
    /// decrypts the name, website, country and logo file name from their columns. ModifiedOn is
    /// converted from the MODIFIEDON column.
    /// </summary>
    public class NewsProvider
    {
        public string ID { get; set; }
        public string NewsProviderName { get; set; }
        public string LOGOFILENAME { get; set; }
        public int rank { get; set; }
        /// <summary>
        /// Set to false when a row is loaded, then switched by changeselection as the list
        /// selection moves.
        /// </summary>
        public bool isSelected { get; set; }
        public DateTime ModifiedOn { get; set; }
        public bool showTitle { get; set; }
        public string WebSite { get; set; }
        public string Country { get; set; }
    }

    /// <summary>
    /// The header tap animates this image, and the country popup points its Source at the chosen
    /// country's flag; both uses check for null first.
    /// </summary>
    private Microsoft.Maui.Controls.Image flag;
    /// <summary>
    /// Created inside the flyout content template, so it stays null until MAUI builds that
    /// template.
    /// </summary>
    private CollectionView newsproviderlist;
    /// <summary>
    /// Also created by the content template; the finally block of RetrieveNewsProviders checks it
    /// for null before it stops the refresh spinner.
    /// </summary>
    private RefreshView refreshView;
    /// <summary>
    /// Reassigned each time the header template builds, so the refresh command spins the most
    /// recently built header icon.
    /// </summary>
    private Border logo;
    // One provider load at a time: each clears and refills the same collection.
    private readonly SemaphoreSlim providersload = new SemaphoreSlim(1, 1);

    /// <summary>
    /// Created and bound as ItemsSource inside the content template. changeselection does nothing
    /// while it is null. RetrieveNewsProviders clears it and inserts into it only through
    /// main-thread calls.
    /// </summary>
    public ObservableCollection<NewsProvider> newsProviderItems { get; set; }
 

    /// <summary>
    /// Each flyout area is given as a DataTemplate factory, so its views, and the fields assigned
    /// inside those factories, exist only once MAUI builds the template.
    /// </summary>
    public AppShell()
    {
        InitializeComponent();

        // The header is a horizontal blue strip with the app icon and the app name, and the whole
        // strip responds to taps.
        FlyoutHeaderTemplate = new DataTemplate(() =>
        {
            var sl = new StackLayout
            {
                BackgroundColor = Color.FromHex("#0039A8"),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 100
            };

            // A 100 by 100 borderless frame around the product icon; the field keeps it so the
            // refresh command can rotate it.
            logo = new Border
            {
                Opacity = 1f,
                WidthRequest = 100,
                HeightRequest = 100,
                Padding = 0,
                Margin = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                StrokeThickness = 0f,
                Content = new Microsoft.Maui.Controls.Image
                {
                    Margin = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Source = $"producticon.png",
                    Aspect = Aspect.AspectFit
                },
                BackgroundColor = Colors.Transparent
            };
            sl.Children.Add(logo);

            // The title comes from AppInfo.Name, the application name the platform reports.
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Colors.White,
                Text = AppInfo.Name,
                FontSize = 25,
                Margin = 10,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            sl.Children.Add(label);

            var tap = new TapGestureRecognizer();
            // When the flag exists, it shrinks to 0.8 over 500 ms and then snaps back to full
            // size. The about text is then built and shown on its own page.
            tap.Tapped += async (s, e) =>
            {
                if (flag != null)
                {
                    await flag.ScaleTo(0.8, 500);

                    flag.Scale = 1;
                }
                // The empty start value is overwritten at once; the text is then built by
                // appending paragraphs and numbered, tab-indented feature lines.
                string aboutbody = "";

                aboutbody =
                    "Health app is for all individuals to keep themselves updated with all the latest health updates world-wide.  ";
                aboutbody += "\n\nIn this app, ";
                aboutbody += "\n1)\tGet a very simple, user-friendly and easy to use interface.";
                aboutbody += "\n2)\tGet the latest Health updates.";
                aboutbody += "\n3)\tSearch for any latest health update world wide.";
                aboutbody += "\n4)\tShare any latest update to anyone.";
                aboutbody += "\n5)\tSave the images in your phone.";
                aboutbody += "\n\nWe hope this application will help you in keeping yourself updated with all the latest health updates. ";
                aboutbody += "\n\nLorraRo\n\n";

                // The flyout is closed before the push so the about page is not left behind an
                // open flyout. The call is not awaited, so the tap handler finishes while the
                // navigation is still queued on the main thread.
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    FlyoutIsPresented = false;
                    await Navigation.PushAsync(new AboutAppPage(aboutbody), true);
                });
            };
            sl.GestureRecognizers.Add(tap);
            return sl;
        });

        // The footer is a 50-high blue strip that shows the support address; tapping it opens the
        // device mail composer.
        FlyoutFooterTemplate = new DataTemplate(() =>
        {
            var sl = new StackLayout
            {
                BackgroundColor = Color.FromHex("#0039A8"),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50
            };


            var tap = new TapGestureRecognizer();
            tap.Tapped += async (s, e) =>
            {
                try
                {
                    // Only devices that report compose support get a draft; any other device gets
                    // an explanatory alert instead.
                    if (Microsoft.Maui.ApplicationModel.Communication.Email.Default.IsComposeSupported)
                    {
                        // The subject follows the pattern "<app name> Ver:<version>- FeedBack
                        // (<os>)", so each feedback mail carries the app version and the user's
                        // OS.
                        string subject = AppInfo.Name + " Ver:" + AppInfo.VersionString + "- FeedBack (" +
                                         AppGlobal.GetUserOS + ")";
                        string body = "";
                        // The single recipient is the same support address the footer label shows.
                        string[] recipients =
                        {
                            AppGlobal.GetEmailAddress(PrinceStarsEmailTypes.SUPPORT)
                        };

                        var message = new Microsoft.Maui.ApplicationModel.Communication.EmailMessage
                        {
                            Subject = subject,
                            Body = body,
                            BodyFormat = Microsoft.Maui.ApplicationModel.Communication.EmailBodyFormat.PlainText,
                            To = new List<string>(recipients)
                        };
                        // Any exception raised while opening the composer falls to the catch
                        // below, which shows the full exception text in an alert.
                        await Microsoft.Maui.ApplicationModel.Communication.Email.Default.ComposeAsync(message);
                    }
                    else
                    {
                        AppGlobal.DisplayAlert("Email Compose",
                            "Unable to process the request as email compose is not supported in your device.", "Ok",
                            "", AppPathType.MAIN, PrinceStarsTheme.BLUE);
                    }
                }
                catch (Exception ex)
                {
                    AppGlobal.DisplayAlert("Error!", ex.ToString(), "Ok", "", AppPathType.MAIN,
                        PrinceStarsTheme.BLUE);
                }

                // The pulse to 1.2 and back comes after the try/catch, so it runs whether the mail
                // step worked, failed or was unsupported.
                await sl.ScaleTo(1.2, 500);

                sl.Scale = 1;
            };
            sl.GestureRecognizers.Add(tap);

            // The footer's visible text is the support address itself, in bold orange.
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Colors.Orange,
                Text = AppGlobal.GetEmailAddress(PrinceStarsEmailTypes.SUPPORT),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = "ARIAL",
                FontSize = 18
            };

            sl.Children.Add(label);
            return sl;
        });


        // The flyout body is a RefreshView that wraps the provider CollectionView, so pulling down
        // reloads the list.
        FlyoutContentTemplate = new DataTemplate(() =>
        {
            var sl = new StackLayout
            {
                BackgroundColor = Colors.Wheat,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // RetrieveNewsProviders returns at once, so the logo spin starts straight away.
            // Rotation is reset to 0 because RotateTo animates toward the absolute angle 360, and
            // a logo left at 360 would not turn on the next refresh. The refresh spinner is not
            // stopped here; the load's finally block turns it off.
            ICommand cmd = new Command(
                async () =>
                {
                    RetrieveNewsProviders();
                    await logo.RotateTo(360f, 1000);
                    logo.Rotation = 0;
                });

            refreshView = new RefreshView
            {
                Margin = 5,
                Command = cmd
            };
            newsproviderlist = new CollectionView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The handler first clears the old item's flag and sets the new one's, then hands the
            // new provider's ID, name, website and logo file name to the main page. If nothing is
            // selected now, FirstOrDefault yields null and all four arguments are null.
            newsproviderlist.SelectionChanged += (s, e) =>
            {
                // With an empty previous selection the ID passed is null, and changeselection then
                // matches only an item whose own ID is null.
                if (e.PreviousSelection != null) { changeselection((e.PreviousSelection.FirstOrDefault() as NewsProvider)?.ID,false); }
                if (e.CurrentSelection != null) { changeselection((e.CurrentSelection.FirstOrDefault() as NewsProvider)?.ID,true); }
                ((AppMainPage)(AppGlobal.AppMainPage)).readcategories((e.CurrentSelection.FirstOrDefault() as NewsProvider)?.ID, (e.CurrentSelection.FirstOrDefault() as NewsProvider)?.NewsProviderName,
                                                                      (e.CurrentSelection.FirstOrDefault() as NewsProvider)?.WebSite,(e.CurrentSelection.FirstOrDefault() as NewsProvider)?.LOGOFILENAME);
                // The flyout closes once the main page has been told about the choice.
                FlyoutIsPresented = false;

            };
            // Single mode means each change has at most one previous and one current item, which
            // is why only FirstOrDefault is read.
            newsproviderlist.SelectionMode = SelectionMode.Single;
            // Items are stacked vertically with one unit between them.
            newsproviderlist.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
            { ItemSpacing = 1 };
            // While the collection is empty, for example right after a load clears it or after a
            // failed load, the list shows a faded app icon instead.
            newsproviderlist.EmptyView = new ContentView
            {
                Content = new StackLayout
                {
                    Children =
                {
                    new Border
                    {
                        // At 40 percent opacity the icon looks like a watermark. A corner radius
                        // of 100 on a 200 by 200 border turns the square into a full circle.
                        Opacity=0.4f,
                        WidthRequest = 200,
                        HeightRequest = 200,
                        StrokeShape = new RoundRectangle
                           {
                           CornerRadius = new CornerRadius(100, 100, 100, 100)
                           },
                        Padding = 0,
                        Margin = 50,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                          Content = new Microsoft.Maui.Controls.Image
                        {
                            Margin = 0,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            Source = $"producticon.png",
                            Aspect = Aspect.AspectFit
                        },
                    }
                }
                }
            };

            // A fresh collection is made each time the template builds and is bound to the list
            // before it returns, so later loads fill whichever instance is on screen.
            newsProviderItems = new ObservableCollection<NewsProvider>();
            newsproviderlist.ItemsSource = newsProviderItems;
            // Each item's visual is chosen by the selector class rather than by one fixed
            // template.
            newsproviderlist.ItemTemplate = new DataTemplateSelector_providerlist();
            refreshView.Content = newsproviderlist;
            return refreshView;
        });

        // The color behind the flyout panels, as opposed to the wheat body set on the content
        // stack.
        FlyoutBackgroundColor = Colors.AliceBlue;
    }
 
     
    /// <summary>
    /// Scans the list in order and sets isSelected on the first item whose ID equals the given one,
    /// then stops. With duplicate IDs only the first is changed; when no ID matches, nothing
    /// changes.
    /// </summary>
    internal void changeselection(string ID,bool status)
    {
        if (newsProviderItems == null) { return; }
        for (int i = 0; i < newsProviderItems.Count; i++)
        {
            if (newsProviderItems[i].ID == ID)
            {
                newsProviderItems[i].isSelected = status;

                break;
            }
        }
    }
    /// <summary>
    /// A provider load starts each time the shell appears. Because RetrieveNewsProviders returns at
    /// once, appearing does not wait for the network.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        RetrieveNewsProviders();

    }

    /// <summary>
    /// Called from OnAppearing, from the pull-to-refresh command and from the language popup's Ok
    /// button.
    /// </summary>
    internal async void RetrieveNewsProviders()
    {
        // The whole load runs fire-and-forget on the thread pool, so callers return at once.
        // Repeated calls wait their turn, so a later load clears only after an earlier one ends.
        _ = Task.Run(async ()
            =>
        {
            // The semaphore is released in the finally block, and that block also runs on the
            // early return when no country is known, so a missing country never blocks later
            // loads.
            await providersload.WaitAsync();
            try
            {
                // The alert does not stop the load; execution still goes on to the clear and the
                // service call.
                if (AppGlobal.IsInternetAvailable == false)
                {
                    AppGlobal.DisplayAlert("No Internet", "Please connect to the internet and try again.", "Ok", "",
                        AppPathType.MAIN, PrinceStarsTheme.BLUE);
                }
                // The clear is posted to the main thread without awaiting; the row inserts further
                // down are posted after it.
                MainThread.InvokeOnMainThreadAsync(() =>
                                                   {
                                                       newsProviderItems.Clear();
                                                   });

                // Each load uses a new service client.
                ClientPrinceStars webREF = new ClientPrinceStars();

                List<string> pars = new List<string>();
                // The user's explicit choice wins, and the country AppGlobal reports for the user
                // is the fallback.
                string country = !string.IsNullOrEmpty(AppGlobal.UserSelectedCountryName)
                    ? AppGlobal.UserSelectedCountryName
                    : AppGlobal.GetUserCountryName;
                // Without any country the load waits one second, opens the country popup and ends.
                // The popup chain finishes by calling this method again, this time with a stored
                // country.
                if (string.IsNullOrEmpty(country))
                {
                    await Task.Delay(1000);
                    selectcountry();
                    return;
                }
                // The first parameter is empty when the user's stored choice is "WORLD" in any
                // case. Otherwise it is the encrypted upper-case country, so "India" is sent as
                // the encryption of "INDIA". The World check reads only the stored choice, not the
                // fallback.
                pars.Add(AppGlobal.UserSelectedCountryName.ToUpper() == "WORLD"
                    ? ""
                    : TextEncryption.Encrypt(country.ToUpper(), AppGlobal.GetPassword));
                // With no stored language, "ENGLISH" is used. The language is encrypted as it is,
                // without upper-casing it as the country is.
                string language = !string.IsNullOrEmpty(AppGlobal.UserSelectedLanguage)
                    ? AppGlobal.UserSelectedLanguage
                    : "ENGLISH";
                pars.Add(TextEncryption.Encrypt(language, AppGlobal.GetPassword));
                pars.Add("13"); //App ID for Health Updates
                pars.Add("");
                pars.Add("1");
                // The service reads the parameters in list order: country, language, the app id,
                // then the two fixed values. A null table is treated as a failed call.
                DataTable dt = await webREF.GetActiveNewsProviders(pars);
                // On failure the client switches server once and repeats the call. If the switch
                // is refused or the retry also returns null, dt stays null and the list stays
                // empty.
                if (dt == null)
                {
                    if (await webREF.ChangeToNextAvailableServiceServer())
                    {
                        dt = await webREF.GetActiveNewsProviders(pars);
                    }
                }

                if (dt != null)
                {
                    // Rows are compared with the active country, which may be the fallback,
                    // upper-cased once here so that every row comparison ignores case.
                    string COUNTRY = country.ToUpper();
                    // Counts the local rows placed so far, which is also the index for the next
                    // local row.
                    int localcount = 0;
                    foreach (DataRow drv in dt.Rows)
                    {
                        NewsProvider tmp = new();
                        // Each column is checked for DBNull. A null column leaves the property at
                        // its default, a null string or DateTime.MinValue.
                        if (drv[dt.Columns["ID"].Ordinal] != DBNull.Value)
                        {
                            // The ID is the only text field used without decryption.
                            tmp.ID = drv[dt.Columns["ID"].Ordinal].ToString();
                        }

                        if (drv[dt.Columns["NAME"].Ordinal] != DBNull.Value)
                        {
                            // Decryption uses the same AppGlobal password that encrypted the
                            // request parameters.
                            tmp.NewsProviderName = TextEncryption.Decrypt(
                                drv[dt.Columns["NAME"].Ordinal].ToString(),
                                AppGlobal.GetPassword);
                        }

                        if (drv[dt.Columns["WEBSITE"].Ordinal] != DBNull.Value)
                        {
                            tmp.WebSite = TextEncryption.Decrypt(
                                drv[dt.Columns["WEBSITE"].Ordinal].ToString(),
                                AppGlobal.GetPassword);
                        }

                        if (drv[dt.Columns["COUNTRY"].Ordinal] != DBNull.Value)
                        {
                            tmp.Country = TextEncryption.Decrypt(
                                drv[dt.Columns["COUNTRY"].Ordinal].ToString(),
                                AppGlobal.GetPassword);
                        }

                        tmp.isSelected = false;
                        // The logo also needs a non-empty value, so an empty column leaves
                        // LOGOFILENAME null instead of decrypting an empty string.
                        if (drv[dt.Columns["LOGOFILENAME"].Ordinal] != DBNull.Value &&
                            !string.IsNullOrEmpty(
                                drv[dt.Columns["LOGOFILENAME"].Ordinal].ToString()))
                        {
                            tmp.LOGOFILENAME = TextEncryption.Decrypt(
                                drv[dt.Columns["LOGOFILENAME"].Ordinal].ToString(),
                                AppGlobal.GetPassword);
                        }

                        if (drv[dt.Columns["MODIFIEDON"].Ordinal] != DBNull.Value)
                        {
                            // Convert.ToDateTime takes a stored date as it is; a string value
                            // would be parsed with the current culture.
                            tmp.ModifiedOn = Convert.ToDateTime(drv[dt.Columns["MODIFIEDON"].Ordinal]);
                        }

                        // Each row is awaited onto the main thread one at a time. The bound
                        // ObservableCollection must change on the UI thread, and awaiting keeps
                        // the insertion position localcount in step with the rows already placed.
                        await MainThread.InvokeOnMainThreadAsync(() =>
                                                                    {
                                                                        // Rows whose decrypted country matches the active
                                                                        // country are inserted at the running index localcount, so
                                                                        // local publishers stay first and in server order.
                                                                        // Every other row is appended after them. For
                                                                        // example, rows A(local), B(other), C(local) end up
                                                                        // as A, C, B.
                                                                        if (COUNTRY == tmp.Country?.ToUpper())
                                                                        {
                                                                            newsProviderItems.Insert(localcount++, tmp);
                                                                        }
                                                                        else { newsProviderItems.Add(tmp);}
                                                                        
                                                                    });
                    }
                }
            }
            catch
            {
                // A failed load shows as an empty list; the finally block below stops the spinner.
            }
            finally
            {
                 // The spinner stop is posted to the main thread after success, failure or the
                 // early return alike.
                 MainThread.InvokeOnMainThreadAsync(() =>
                                                        {
                                                            if (refreshView != null)
                                                            {
                                                                refreshView.IsRefreshing = false;
                                                            }
                                                        });
                 // Releasing here lets the next waiting load start its own clear and refill.
                 providersload.Release();
            }
        });
    }


    /// <summary>
    /// On a background task this builds a popup with a spinner, fetches the country list, then
    /// swaps the spinner for a picker and an Ok button. Ok stores the country, updates tab 0 and
    /// the flag, and chains on to selectlanguage.
    /// </summary>
    internal void selectcountry()
    {
        _ = Task.Run(async () =>
        {
            try
            {
                // Without internet only an alert appears and no popup is built.
                if (AppGlobal.IsInternetAvailable == false)
                {
                    AppGlobal.DisplayAlert("No Internet", "You are not connected to the internet!", "Ok", "", AppPathType.MAIN
                                    , PrinceStarsTheme.BLUE);
                }
                else
                {
                    // The popup body stacks the message, spinner, picker and button in that order.
                    StackLayout alertStack = new StackLayout
                    {
                        Padding = 5,
                        Orientation = StackOrientation.Vertical,
                        MinimumWidthRequest = 300,
                        BackgroundColor = Colors.White
                    };
                    Label m = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand, Margin = 10 };
                    m.Text = "Retrieving... ";

                    // The spinner plays while the country list is being fetched.
                    PrinceStarsProcessing processing = new PrinceStarsProcessing(40) { Margin = 10, WidthRequest = 50, HeightRequest = 50, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };

                    PrinceStarsPopUp alert = new PrinceStarsPopUp(AppGlobal.AppMainPage, "Country Name", alertStack, PrinceStarsTheme.BLUE);
                    Picker countries = new Picker { HorizontalOptions = LayoutOptions.CenterAndExpand, BackgroundColor = Colors.Yellow };
                    PrinceStarsButton b = new PrinceStarsButton(false, 50) { HorizontalOptions = LayoutOptions.CenterAndExpand };
                    // The picker and button stay hidden until the fetch ends. On failure only the
                    // button is shown.
                    countries.IsVisible = false;
                    b.IsVisible = false;
                    b.Clicked += (s, e) =>
                    {
                        try
                        {
                            // A selection exists only after a successful fetch, because the picker
                            // is filled and preselected only then.
                            if (countries.SelectedIndex >= 0)
                            {
                                AppGlobal.UserSelectedCountryName = countries.SelectedItem.ToString();
                                if (!string.IsNullOrEmpty(countries.SelectedItem.ToString()))
                                {
                                    // The flag file name is the country in lower case with spaces
                                    // removed, plus ".png", so "United States" becomes
                                    // "unitedstates.png"; it is used for the tab image and the
                                    // flag.
                                    string tmp = countries.SelectedItem.ToString().ToLower().Replace(" ", "") +
                                                 ".png";
                                    ((AppMainPage)(AppGlobal.AppMainPage)).SetTabImage(0, tmp,
                                                                                            AppPathType.FLAGS);
                                    // Names of more than one word go through AppGlobal.Abbreviate
                                    // to fit the tab; single words only get their first letter
                                    // capitalised.
                                    string tabtext = countries.SelectedItem.ToString();
                                    if (AppGlobal.WordCount(tabtext) > 1)
                                    {
                                        tabtext = AppGlobal.Abbreviate(tabtext, false);
                                    }
                                    else { tabtext = AppGlobal.GetFirstCharUpperCaseWords(tabtext); }
                                    ((AppMainPage)(AppGlobal.AppMainPage)).SetTabText(0,tabtext);

                                    if (flag != null)
                                    {
                                        flag.Source = ImageSource.FromFile(AppGlobal.GetAppFlagsPath(tmp));
                                    }
                                    // The language popup starts on its own background task before
                                    // this popup closes below.
                                    selectlanguage();
                                }
                            }
                            else
                            {
                                // A missing selection with a visible picker gets an error alert.
                                // With a hidden picker, which is the failure state's Close button,
                                // the popup just closes.
                                if (countries.IsVisible)
                                {
                                    AppGlobal.DisplayAlert("Error!",
                                        "Please select country name", "Ok", "", AppPathType.MAIN
                                        , PrinceStarsTheme.BLUE);
                                }
                            }

                            // The popup is closed on every path through the handler, including the
                            // exception path below.
                            alert.ClosePopUp();
                        }
                        catch (Exception ex)
                        {
                            alert.ClosePopUp();
                        }
                    };

                    alertStack.Children.Add(m);
                    alertStack.Children.Add(processing);
                    alertStack.Children.Add(countries);
                    alertStack.Children.Add(b);

                    // Showing the popup is posted to the main thread and not awaited, so the fetch
                    // below runs while the popup is open.
                    MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        AppGlobal.AppMainPage.ShowPopupAsync(alert);
                        processing.IsAnimationPlaying = true;
                    });

                    ClientPrinceStars dbs = new ClientPrinceStars();

                    // The country request takes a single fixed parameter.
                    List<string> pars = new List<string> { "50" };

                    var dtt = await dbs.GetNewsCountries(pars);
                    // The same single server switch and retry as the provider load.
                    if (dtt == null )
                    {
                        if (await dbs.ChangeToNextAvailableServiceServer())
                        {
                            dtt = await dbs.GetNewsCountries(pars);
                        }
                    }
                    if (dtt != null)
                    {
                        List<string> lt = new();
                        // "World" is added before the server entries, and entries that decrypt to
                        // "ALL" in any case are skipped. The sort then moves "World" to its
                        // alphabetical place rather than the top.
                        lt.Add("World");
                        foreach (DataRow drv in dtt.Rows)
                        {
                            if (drv[dtt.Columns["COUNTRY"].Ordinal] != DBNull.Value)
                            {
                                if (TextEncryption
                                    .Decrypt(drv[dtt.Columns["COUNTRY"].Ordinal].ToString(), AppGlobal.GetPassword)
                                    .ToUpper() != "ALL")
                                {
                                    lt.Add(TextEncryption.Decrypt(drv[dtt.Columns["COUNTRY"].Ordinal].ToString(),
                                                                  AppGlobal.GetPassword));
                                }
                            }
                        }

                        // Sorted with the default string comparer.
                        lt.Sort();

                        MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            m.HorizontalOptions = LayoutOptions.StartAndExpand;
                            m.Text = "Select COUNTRY to retrieve the list of news publishers.";
                            b.Text = "Ok";
                            b.ButtonWidth = 100;
                            countries.ItemsSource = lt;
                            countries.ItemsSource = countries.GetItemsAsArray();
                            processing.IsAnimationPlaying = false;
                            processing.IsVisible = false;
                            countries.IsVisible = true;
                            b.IsVisible = true;
                            b.ButtonWidth = 70;
                            b.Margin = 5;
                            b.ButtonTheme = PrinceStarsTheme.GREEN;

                            // The preselection matches the name whatever its case, so a mixed-case
                            // entry such as "World" is found again. If no item matches,
                            // SelectedIndex stays -1 and the first entry is chosen instead.
                            countries.SelectedIndex = lt.FindIndex(c => c.ToUpper() == (!string.IsNullOrEmpty(AppGlobal.UserSelectedCountryName) ? AppGlobal.UserSelectedCountryName : AppGlobal.GetUserCountryName).ToUpper());
                            if (countries.SelectedIndex == -1)
                            {
                                countries.SelectedIndex = 0;
                            }
                        });
                    }
                    else
                    {
                         // The failure state shows only the message and a red Close button. Its
                         // click finds no selection and a hidden picker, so it simply closes the
                         // popup.
                         MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            processing.IsAnimationPlaying = false;
                            processing.IsVisible = false;
                            b.IsVisible = true;
                            m.Text =
                                "Unable to retrieve the list.\nPlease try after sometime.";
                            b.Text = "Close";
                            b.ImageSource = ImageSource.FromFile(AppGlobal.GetAppIconPath("cancel.png"));
                            b.ButtonTheme = PrinceStarsTheme.RED;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the background task is shown as an alert with the full
                // exception text.
                AppGlobal.DisplayAlert("", ex.ToString(), "Ok", "", AppPathType.MAIN, PrinceStarsTheme.BLUE);
            }
        });
    }

    /// <summary>
    /// Follows the same popup pattern as selectcountry, but for languages. Ok stores the language,
    /// relabels tab 1, closes the popup, starts a provider load and asks the main page for its
    /// default items.
    /// </summary>
    internal void selectlanguage()
    {
        _ = Task.Run(async () =>
        {
            try
            {
                if (AppGlobal.IsInternetAvailable == false)
                {
                    AppGlobal.DisplayAlert("No Internet", "You are not connected to the internet!", "Ok", "", AppPathType.MAIN
                                    , PrinceStarsTheme.BLUE);
                }
                else
                {
                    StackLayout alertStack = new StackLayout
                    {
                        Padding = 5,
                        Orientation = StackOrientation.Vertical,
                        MinimumWidthRequest = 300,
                        BackgroundColor = Colors.White
                    };
                    Label m = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand, Margin = 10 };
                    m.Text = "Retrieving... ";

                    PrinceStarsProcessing processing = new PrinceStarsProcessing(40) { Margin = 10, WidthRequest = 50, HeightRequest = 50, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };

                    PrinceStarsPopUp alert = new PrinceStarsPopUp(AppGlobal.AppMainPage, "Language", alertStack, PrinceStarsTheme.YELLOW);
                    Picker languages = new Picker { HorizontalOptions = LayoutOptions.CenterAndExpand, BackgroundColor = Colors.Yellow };

                    PrinceStarsButton b = new PrinceStarsButton(false, 50) { HorizontalOptions = LayoutOptions.CenterAndExpand };
                    languages.IsVisible = false;
                    b.IsVisible = false;
                    b.Clicked += (s, e) =>
                    {
                        // A selection exists only after a successful fetch, because the picker is
                        // filled and preselected only then.
                        if (languages.SelectedIndex >= 0)
                        {
                            AppGlobal.UserSelectedLanguage = languages.SelectedItem.ToString();
                            ((AppMainPage)(AppGlobal.AppMainPage)).SetTabText(1,AppGlobal.GetFirstCharUpperCaseWords(languages.SelectedItem.ToString()));
                            alert.ClosePopUp();
                            // The new load reads the country and language that have just been
                            // stored.
                            RetrieveNewsProviders();
                            ((AppMainPage)(AppGlobal.AppMainPage)).ShowDefaultUserSpecificNewsItems();
                        }
                        else
                        {
                            // Unlike the country popup, a visible picker with no selection keeps
                            // the popup open and turns the message red and bold.
                            if (languages.IsVisible)
                            {
                                m.Text = "Please select your preferred language.";
                                m.TextColor = Colors.Red;
                                m.FontAttributes = FontAttributes.Bold;
                            }
                            else
                            {
                                // A hidden picker means the fetch failed, so the Close button just
                                // dismisses the popup.
                                alert.ClosePopUp();
                            }
                        }
                    };

                    alertStack.Children.Add(m);
                    alertStack.Children.Add(processing);
                    alertStack.Children.Add(languages);
                    alertStack.Children.Add(b);


                    // As in the country popup, the show is not awaited and the fetch below runs
                    // with the popup already open.
                    MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        AppGlobal.AppMainPage.ShowPopupAsync(alert);
                        processing.IsAnimationPlaying = true;
                    });

 

                    ClientPrinceStars dbs = new ClientPrinceStars();

                    List<string> pars = new List<string>();

                    // The stored country wins over the fallback and is upper-cased to match the
                    // provider request.
                    string country = string.IsNullOrEmpty(AppGlobal.UserSelectedCountryName)
                        ? AppGlobal.GetUserCountryName.ToUpper()
                        : AppGlobal.UserSelectedCountryName.ToUpper();
                    // With no country at all, the country popup opens and this method ends.
                    if (string.IsNullOrEmpty(country))
                    {
                        selectcountry();
                        return;
                    }
                    // Follows the same World rule as the provider load: an empty value replaces
                    // the encrypted country when the stored choice is "WORLD".
                    pars.Add(AppGlobal.UserSelectedCountryName.ToUpper() == "WORLD" ? "" : TextEncryption.Encrypt(country, AppGlobal.GetPassword));
                    DataTable dt = await dbs.GetNewsLanguages(pars);
                    if (dt == null)
                    {
                        if (await dbs.ChangeToNextAvailableServiceServer())
                        {
                            dt = await dbs.GetNewsLanguages(pars);
                        }
                    }
                    if (dt != null)
                    {
                        List<string> lt = new();
                        foreach (DataRow drv in dt.Rows)
                        {
                            // Rows with a null LANG column are skipped; each other row adds its
                            // decrypted language name.
                            if (drv[dt.Columns["LANG"].Ordinal] != DBNull.Value)
                            {
                                lt.Add(TextEncryption.Decrypt(drv[dt.Columns["LANG"].Ordinal].ToString(), AppGlobal.GetPassword));
                            }
                        }
                        // Sorted with the default comparer, with no extra entry added ahead of the
                        // server list.
                        lt.Sort();
                        MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            m.HorizontalOptions = LayoutOptions.StartAndExpand;
                            m.Text = "Select your preferred language to retrieve the list of news publishers.";
                            b.Text = "Ok";
                            b.ButtonWidth = 100;
                            languages.ItemsSource = lt;
                            languages.ItemsSource = languages.GetItemsAsArray();
                            languages.IsVisible = true;
                            processing.IsAnimationPlaying = false;
                            processing.IsVisible = false;
                            b.IsVisible = true;
                            b.ButtonWidth = 70;
                            b.Margin = 5;
                            b.ButtonTheme = PrinceStarsTheme.GREEN;
                            // The stored language is preselected by exact, case-sensitive match.
                            // If it is not in the list the index stays at -1 and the first entry
                            // is chosen.
                            if (!string.IsNullOrEmpty(AppGlobal.UserSelectedLanguage))
                            {
                                languages.SelectedItem = AppGlobal.UserSelectedLanguage;
                            }

                            if (languages.SelectedIndex == -1)
                            {
                                languages.SelectedIndex = 0;
                            }

                        });
                    }
                    else
                    {
                        // The failure state matches the country popup's: a red Close button that
                        // only dismisses.
                        MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            processing.IsAnimationPlaying = false;
                            processing.IsVisible = false;
                            b.IsVisible = true;
                            m.Text =
                                "Unable to retrieve the list of available languages.\nPlease try after sometime.";
                            b.Text = "Close";
                            b.ImageSource = ImageSource.FromFile(AppGlobal.GetAppIconPath("cancel.png"));
                            b.ButtonTheme = PrinceStarsTheme.RED;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the background task is shown as an alert with the full
                // exception text.
                AppGlobal.DisplayAlert("", ex.ToString(), "Ok", "", AppPathType.MAIN, PrinceStarsTheme.BLUE);
            }
        });
    }


}
