/*
 * Builds the rows of a news list in code: ad rows show an advertisement control, and news rows
 * show a card with title, text, picture, source logo and date inside a swipe view. The layout
 * depends on whether the screen is taller than wide when the template is chosen. Each template
 * closes over the news item it was built for, and reads and writes that item directly rather than
 * using bindings. Pictures and logos are fetched on a background task and then assigned on the
 * main thread. The resized picture's file path is stored back on the item so later views can reuse
 * the cached file. Swiping shares the item's link or saves its image to the Pictures folder.
 */
using static HotNewsUpdates.AppMainPage;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using PrinceStars;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
namespace HotNewsUpdates
{
    /// <summary>
    /// Chooses and builds a DataTemplate for each list item; every item is cast to NewsItemC, so
    /// the list must hold only that type.
    /// </summary>
    public class DataTemplateSelector_NewsItems : DataTemplateSelector
    {
        /// <summary>
        /// Opens the system share sheet with the item title as title and subject, the link plus a
        /// fixed message as text, and a fixed app page under the active web site as the URI. Being
        /// async void, callers cannot await it or catch its errors.
        /// </summary>
        async void sharelink(string title, string link)
        {
            // The share sheet must be requested from the UI thread; swipe handlers normally run
            // there, so the first branch is the usual one.
            if (MainThread.IsMainThread)
            {
                await Share.RequestAsync(new ShareTextRequest { Uri = AppGlobal.GetActiveWebSiteURL + "/Products/HealthUpdates/App", Title = title, Text = link + "\n\nHealth Updates - Get all latest health updates in one place.\nDownload App Now...", Subject = title }
           );
            }
            else
            {
                // Calls this same method again on the main thread, where the check above succeeds
                // and the share request is made.
                await MainThread.InvokeOnMainThreadAsync(() => sharelink(title, link));
            }
        }
        public PrinceStarsDataTemplate NormalItemTemplate { get; set; }
        /// <summary>
        /// Creates two swipe actions for this item, then returns an ad template if the item is
        /// flagged as an ad, otherwise a portrait or landscape card template. The swipe items are
        /// made once per call and captured by the template closure, so every view the returned
        /// template creates holds these same instances.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Right-swipe action; its handler reads the item's title and link when invoked, so
            // later changes to the item are picked up.
            SwipeItem share = new SwipeItem() { Text = "Share News Link", IconImageSource = "share.png", BackgroundColor = Colors.DarkGreen };
            share.Invoked += (s, e) =>
            {
                sharelink(((NewsItemC)item).Title, ((NewsItemC)item).Link);
            };
            // Left-swipe action. It is only attached when the item has an image URL.
            SwipeItem save = new SwipeItem() { Text = "Save Image", IconImageSource = "save.png", BackgroundColor = Colors.DarkBlue };
            // Saves the item's image to the public Pictures folder. Any exception falls through to
            // the catch below, which opens the image in the external browser instead.
            save.Invoked += async (s, e) =>
            {
                try
                {
                    string sdcarddir = "";
                    
                    // The public Pictures directory is the base of the target path; a file name is
                    // appended below.
                    sdcarddir = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures).AbsolutePath;
                    if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                    {
                        // Below Android 13 the storage write permission is checked and requested
                        // if missing. If it is still not granted, the handler returns without
                        // saving or telling the user.
                        if (OperatingSystem.IsAndroidVersionAtLeast(13) == false)
                        {
                            var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                            if (status != PermissionStatus.Granted)
                            {
                                status = await Permissions.RequestAsync<Permissions.StorageWrite>();
                            }
                            if (status != PermissionStatus.Granted)
                            {
                                return;
                            }
                        }
                    }


                    // Nothing is saved when the Pictures path or the image URL is empty.
                    if (string.IsNullOrEmpty(sdcarddir) == false && string.IsNullOrEmpty(((NewsItemC)item).ImageUrl) == false)
                    {
                        // The extension comes from the first of .jpg, .png, .webp, .gif or .tif
                        // found anywhere in the lower-cased URL, in that order. For example, a URL
                        // containing both ".png" and ".jpg" gets .jpg, and ".tiff" matches ".tif".
                        if (((NewsItemC)item).ImageUrl.ToLower().IndexOf(".jpg") != -1)
                        {
                            // Each name is "health-" plus a 16-digit timestamp running from a
                            // two-digit year down to ten-thousandths of a second, so saves made in
                            // quick succession still get distinct names.
                            sdcarddir = System.IO.Path.Combine(sdcarddir, "health-" + DateTime.Now.ToString("yyMMddHHmmssffff") + ".jpg");
                        }
                        else if (((NewsItemC)item).ImageUrl.ToLower().IndexOf(".png") != -1)
                        {
                            sdcarddir = System.IO.Path.Combine(sdcarddir, "health-" + DateTime.Now.ToString("yyMMddHHmmssffff") + ".png");
                        }
                        else if (((NewsItemC)item).ImageUrl.ToLower().IndexOf(".webp") != -1)
                        {
                            sdcarddir = System.IO.Path.Combine(sdcarddir, "health-" + DateTime.Now.ToString("yyMMddHHmmssffff") + ".webp");
                        }
                        else if (((NewsItemC)item).ImageUrl.ToLower().IndexOf(".gif") != -1)
                        {
                            sdcarddir = System.IO.Path.Combine(sdcarddir, "health-" + DateTime.Now.ToString("yyMMddHHmmssffff") + ".gif");
                        }
                        else if (((NewsItemC)item).ImageUrl.ToLower().IndexOf(".tif") != -1)
                        {
                            sdcarddir = System.IO.Path.Combine(sdcarddir, "health-" + DateTime.Now.ToString("yyMMddHHmmssffff") + ".tif");
                        }
                        else
                        {
                            // URLs with none of the listed extensions are saved with a .jpg name.
                            sdcarddir = System.IO.Path.Combine(sdcarddir, "health-" + DateTime.Now.ToString("yyMMddHHmmssffff") + ".jpg");
                        }



                        // If the URL does not begin with "http", "https:" is prepended, which
                        // completes a protocol-relative URL beginning with "//". This change is
                        // written back to the item and persists.
                        ClientPrinceStars clientLorraRo = new ClientPrinceStars();
                        if (((NewsItemC)item).ImageUrl.Substring(0, 4) != "http")
                        {
                            ((NewsItemC)item).ImageUrl = "https:" + ((NewsItemC)item).ImageUrl;
                        }
                        // A fresh token source is created here and never cancelled, so the
                        // download runs to completion or failure.
                        System.Threading.CancellationTokenSource cancellationtokenSource = new System.Threading.CancellationTokenSource();
                        // Streams the image to the chosen path with 65536 as the size argument and
                        // a progress callback that does nothing. A result of 1 is treated as
                        // success.
                        int isdownloadsucceed = await clientLorraRo.DownloadLargeWebFileAsync(((NewsItemC)item).ImageUrl, sdcarddir, cancellationtokenSource.Token, 65536, (a, b) =>
                        {
                        });

                        // On success the user sees the full saved path in a light-themed alert.
                        if (isdownloadsucceed == 1)
                        {
                            AppGlobal.DisplayAlert("Image Saved", "Image location : " + sdcarddir, "Ok", "", AppPathType.None, PrinceStarsTheme.Light);
                        }
                        else
                        {
                            // On any other result, the image is opened in the external browser if
                            // the URL contains "http", so the user can still reach it.
                            if (((NewsItemC)item).ImageUrl.IndexOf("http") != -1)
                             {
                                await Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(new Uri(((NewsItemC)item).ImageUrl), BrowserLaunchMode.External);
                            }
                        }
                    }
                }
                catch
                {
                    // The catch has no exception variable, so every failure, including a failed
                    // permission request or a bad path, ends here. If the URL is malformed, the
                    // Uri constructor throws again from inside this async handler.
                    if (string.IsNullOrEmpty(((NewsItemC)item).ImageUrl) == false)
                    {
                        await Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(new Uri(((NewsItemC)item).ImageUrl), BrowserLaunchMode.External);
                    }
                }
            };

            // Ad items skip the news card entirely; their view contains only an advertisement
            // control in a padded stack layout.
            if (((NewsItemC)item).IsAd == true)
            {
                return new DataTemplate(() =>
                {
                    StackLayout stackLayout = new StackLayout() { Padding = 2, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };

                    PrinceStarsAdvertisement banner = null;
                    // Portrait screens get a banner ad; landscape screens get a medium rectangle.
                    if (AppGlobal.ScreenDisplayHeight > AppGlobal.ScreenDisplayWidth)
                    {
                        // Width divided by density is compared with 400. For example, a width of
                        // 1200 at density 2.5 gives 480, so 400 is passed as the last constructor
                        // argument; a width of 900 at density 3 gives 300, so 0 is passed.
                        if (AppGlobal.ScreenDisplayWidth / AppGlobal.ScreenDisplayDensity > 400)
                        {
                            banner = new PrinceStarsAdvertisement(AdDisplayType.Banner, 0, 400);
                        }
                        else
                        {
                            banner = new PrinceStarsAdvertisement(AdDisplayType.Banner, 0, 0);
                        }
                    }
                    else
                    {
                        banner = new PrinceStarsAdvertisement(AdDisplayType.MediumRectangle, 0, 0);
                    }
                    // The control is added to the layout before the ad is requested with the
                    // item's ad data and an empty second argument.
                    stackLayout.Children.Add(banner.GetControl());
                    banner.RetrieveAndDisplayAd(((NewsItemC)item).AdDATA, "");
                    return stackLayout;
                });
            }


            // The orientation is read once, when the template is selected. Views made later from
            // this template keep the chosen layout even if the screen rotates.
            if (AppGlobal.ScreenDisplayHeight > AppGlobal.ScreenDisplayWidth)
            {
                // Portrait card: one full-width column with four auto-height rows, holding title,
                // content, picture with a logo overlay, and date line. Any exception while
                // building returns an empty label, so a bad item becomes a blank row.
                return new DataTemplate(() =>
                {
                    try
                    {
                        Grid grid = new Grid { Margin = 5, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        Label titleLabel = new Label { FontSize = 18, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand };
                        titleLabel.Text = ((NewsItemC)item).Title;
                        titleLabel.TextColor = Colors.Black;

                        Label contentLabel = new Label { FontSize = 15, Padding = 5, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand };
                        contentLabel.Text = ((NewsItemC)item).Content;
                        contentLabel.TextColor = Colors.Black;

                        // The main picture starts with no source. It gets one only when the
                        // background task below has a cached file to show.
                        Microsoft.Maui.Controls.Image picture = new Image { Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.CenterAndExpand, Margin = 1 };
                        // Small source logo, hidden until a logo file has been found or
                        // downloaded.
                        Microsoft.Maui.Controls.Image img = new Microsoft.Maui.Controls.Image { HeightRequest = 30, Margin = 2, IsVisible = false, VerticalOptions = LayoutOptions.EndAndExpand, HorizontalOptions = LayoutOptions.EndAndExpand, Aspect = Aspect.AspectFit };

                        Label datelabel = new Label { FontSize = 14, HorizontalOptions = LayoutOptions.EndAndExpand, Padding = new Thickness(0, 0, 0, 5) };
                        // Image work is started only when the item has an image URL; items without
                        // one show no picture and no logo.
                        if (string.IsNullOrEmpty(((NewsItemC)item).ImageUrl) == false)
                        {
                            // Runs without being awaited, so the card is returned right away and
                            // the picture arrives later. The task only touches the controls
                            // through the main thread.
                            Task.Run(async () =>
                            {
                                byte[] imagedata;
                                // An earlier view may already have stored a resized copy's path on
                                // the item. In that case downloading and resizing are skipped, and
                                // the cached file is shown directly.
                                if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath))
                                {
                                    if (((NewsItemC)item).ImageUrl.Substring(0, 4) != "http")
                                    {
                                        ((NewsItemC)item).ImageUrl = "https:" + ((NewsItemC)item).ImageUrl;
                                    }
                                    ClientPrinceStars clientLorraRo = new ClientPrinceStars();
                                    // First tries to fetch the image into memory. A null result
                                    // triggers the file-download fallback below.
                                    imagedata = await clientLorraRo.DownloadWebImageAsync(((NewsItemC)item).ImageUrl);
                                    if (imagedata == null)
                                    {
                                        // The fallback writes to a uniquely named .jpg in the
                                        // shared cache, with 65000 as the size argument, and reads
                                        // the bytes back only when the download returns 1.
                                        string tempfile = AppGlobal.GetAppInternalDataPath(AppPathType.SharedCache, AppGlobal.GetUniqueID() + ".jpg");

                                        if (await clientLorraRo.DownloadLargeWebFileAsync(((NewsItemC)item).ImageUrl, tempfile, default, 65000, (t, d) => { }) == 1)
                                        {
                                            imagedata = await File.ReadAllBytesAsync(tempfile);
                                        }

                                    }
                                    // If both downloads fail, nothing is resized or saved. The UI
                                    // step below then finds no local path and leaves the picture
                                    // empty.
                                    if (imagedata != null)
                                    {
                                        // Four cases scale the image by its measured size while
                                        // keeping its aspect ratio. Images larger than 400 on a
                                        // side are reduced to 400 on that side; otherwise the
                                        // longer side is set to 300, which can enlarge small
                                        // images.
                                        Size imagesize = await AppGlobal.GraphicsServices.GetImageSizeAsync(imagedata);
                                        // Wide images: width over 400 and height at least 80. For
                                        // example, 800×600 becomes 400 by Convert.ToInt32(400 ×
                                        // 0.75) = 300.
                                        if (imagesize.Width > 400 && imagesize.Height >= 80)
                                        {
                                            // Width and Height are double values, so the ratio is
                                            // not truncated. Convert.ToInt32 rounds half to even.
                                            imagedata = await AppGlobal.GraphicsServices.ResizeImageAsync(imagedata, 400, Convert.ToInt32(400 * (imagesize.Height / imagesize.Width)));
                                            if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath))
                                            {
                                                ((NewsItemC)item).ImageLocalPath = AppGlobal.GetAppInternalDataPath(AppPathType.SharedCache, AppGlobal.GetUniqueID() + ".png");

                                                // Saves the resized bytes as PNG in the shared cache
                                                // and records the path on the item. That path is
                                                // what the picture is loaded from, and what later
                                                // views reuse.
                                                await AppGlobal.GraphicsServices.SaveImageAsync(imagedata, ((NewsItemC)item).ImageLocalPath, ImageFormat.Png, 400, Convert.ToInt32(400 * (imagesize.Height / imagesize.Width)));
                                            }
                                        }
                                        else if (imagesize.Height > 400 && imagesize.Width >= 80)
                                        {
                                            // Tall images: height over 400 and width at least 80.
                                            // For example, 300×600 becomes Convert.ToInt32(400 ×
                                            // 0.5) = 200 by 400.
                                            imagedata = await AppGlobal.GraphicsServices.ResizeImageAsync(imagedata, Convert.ToInt32(400 * (imagesize.Width / imagesize.Height)), 400);
                                            if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath))
                                            {
                                                ((NewsItemC)item).ImageLocalPath = AppGlobal.GetAppInternalDataPath(AppPathType.SharedCache, AppGlobal.GetUniqueID() + ".png");
                                                await AppGlobal.GraphicsServices.SaveImageAsync(imagedata, ((NewsItemC)item).ImageLocalPath, ImageFormat.Png, Convert.ToInt32(400 * (imagesize.Width / imagesize.Height)), 400);
                                            }
                                        }
                                        else if (imagesize.Width > imagesize.Height)
                                        {
                                            // Other images with width greater than height. For
                                            // example, 350×200 becomes 300 by Convert.ToInt32(300
                                            // × 0.5714…) = 171, and 100×50 is enlarged to 300×150.
                                            imagedata = await AppGlobal.GraphicsServices.ResizeImageAsync(imagedata, 300, Convert.ToInt32(300 * (imagesize.Height / imagesize.Width)));
                                            if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath))
                                            {
                                                ((NewsItemC)item).ImageLocalPath = AppGlobal.GetAppInternalDataPath(AppPathType.SharedCache, AppGlobal.GetUniqueID() + ".png");
                                                await AppGlobal.GraphicsServices.SaveImageAsync(imagedata, ((NewsItemC)item).ImageLocalPath, ImageFormat.Png, 300, Convert.ToInt32(300 * (imagesize.Height / imagesize.Width)));
                                            }
                                        }
                                        else
                                        {
                                            // Remaining images, including square ones. For
                                            // example, 200×350 becomes 171 by 300, and 120×120
                                            // becomes 300×300.
                                            imagedata = await AppGlobal.GraphicsServices.ResizeImageAsync(imagedata, Convert.ToInt32(300 * (imagesize.Width / imagesize.Height)), 300);
                                            if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath))
                                            {
                                                ((NewsItemC)item).ImageLocalPath = AppGlobal.GetAppInternalDataPath(AppPathType.SharedCache, AppGlobal.GetUniqueID() + ".png");
                                                await AppGlobal.GraphicsServices.SaveImageAsync(imagedata, ((NewsItemC)item).ImageLocalPath, ImageFormat.Png, Convert.ToInt32(300 * (imagesize.Width / imagesize.Height)), 300);
                                            }
                                        }
                                    }
                                }
                                // Controls can only be changed on the UI thread. Errors here are
                                // swallowed, so a missing or bad file leaves the picture blank.
                                await MainThread.InvokeOnMainThreadAsync(() =>
                                {
                                    try
                                    {
                                        if (item != null && picture != null)
                                        {
                                            picture.Opacity = 1;
                                            // The picture is loaded from the cached PNG path, not
                                            // from the bytes in memory, and only if that file
                                            // exists.
                                            if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath) == false && File.Exists(((NewsItemC)item).ImageLocalPath) == true)
                                            {
                                                picture.Source = ImageSource.FromFile(((NewsItemC)item).ImageLocalPath);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                });

                                // The logo is looked up by file name in the app's shared files. If
                                // it is not there, it is downloaded to that same path, so later
                                // cards find it locally. It is shown only when the file exists or
                                // the download returns 1.
                                if (string.IsNullOrEmpty(((NewsItemC)item).LOGOFILENAME) == false)
                                {
                                    string imagepath = AppGlobal.GetAppInternalDataPath(AppPathType.SharedFiles, ((NewsItemC)item).LOGOFILENAME);
                                    if (File.Exists(imagepath) == true)
                                    {
                                        await MainThread.InvokeOnMainThreadAsync(() =>
                                        {
                                            img.Source = ImageSource.FromFile(imagepath);
                                            img.IsVisible = true;
                                        });
                                    }
                                    else
                                    {
                                        if (await AppGlobal.DownloadSystemFile(((NewsItemC)item).LOGOFILENAME, imagepath, true) == 1)
                                        {
                                            await MainThread.InvokeOnMainThreadAsync(() =>
                                            {

                                                img.Source = ImageSource.FromFile(imagepath);
                                                img.IsVisible = true;
                                            });

                                        }
                                    }
                                }

                            });
                        }
                        // The date line is rendered as HTML so that the source name can be bold.
                        datelabel.TextType = TextType.Html;
                        // Uses the provider name in bold, or bold "Latest News" when none is set,
                        // then " | " and the publish time as day, short month, four-digit year and
                        // 12-hour time with AM/PM.
                        datelabel.Text = ((string.IsNullOrEmpty(((NewsItemC)item).PROVIDERNAME) == false) ? "<b>" + ((NewsItemC)item).PROVIDERNAME + "</b>" : "<b>Latest News</b>") + " | " + ((NewsItemC)item).PublishDate.ToString("d-MMM-yyyy hh:mm tt");

                        // Rows 0 to 3 hold title, content, picture and date. The logo border
                        // shares row 2 with the picture and sits at its lower right.
                        grid.Add(titleLabel, 0, 0);
                        grid.Add(contentLabel, 0, 1);
                        grid.Add(picture, 0, 2);
                        // The logo border is partly transparent and rounds only its top-left
                        // corner, so it reads as a tab over the picture's corner.
                        Border borderimage = new Border { Opacity = 0.75, StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(15, 0, 0, 0) }, BackgroundColor = Colors.White, VerticalOptions = LayoutOptions.EndAndExpand, HorizontalOptions = LayoutOptions.EndAndExpand, Content = img };
                        grid.Add(borderimage, 0, 2);
                        grid.Add(datelabel, 0, 3);

                        // Card frame: white rounded border with a vertical gradient stroke from
                        // cornflower blue to dark blue.
                        Border border = new Border { BackgroundColor = Colors.White, Margin = new Thickness(3, 1, 3, 1), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand };
                        border.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(15, 15, 15, 15) };
                        border.StrokeThickness = 2;
                        border.Stroke = new LinearGradientBrush { EndPoint = new Point(0, 1), GradientStops = new GradientStopCollection { new GradientStop { Color = Colors.CornflowerBlue, Offset = 0.1f },
                        new GradientStop { Color = Colors.DarkBlue, Offset = 1.0f } } };
                        border.Content = grid;
                        // Tapping the card plays a short press animation, then opens the details
                        // page for this item.
                        var tapGesture = new TapGestureRecognizer();
                        tapGesture.Tapped += async (s, e) =>
                        {
                            border.BackgroundColor = Colors.LightYellow;
                            // Shrinks to 0.9 and fades to 0.2 over 250 ms each, snaps back to full
                            // size, then fades in over 500 ms. Navigation waits until the
                            // animation has finished.
                            await border.ScaleTo(.9, 250);
                            await border.FadeTo(0.2, 250);
                            border.Scale = 1;
                            await border.FadeTo(1, 500);

                            // The details page gets the item's title and link. The highlight is
                            // cleared only after the push has completed.
                            await Shell.Current.Navigation.PushAsync(new NewsDetails(((NewsItemC)item).Title, ((NewsItemC)item).Link));
                            border.BackgroundColor = Colors.White;
                        };
                        border.GestureRecognizers.Add(tapGesture);
                        // The card sits inside a swipe view. The save action is added on the left
                        // only when there is an image URL, and share is always on the right.
                        SwipeView swipeView = new SwipeView();
                        if (string.IsNullOrEmpty(((NewsItemC)item).ImageUrl) == false)
                        {
                            swipeView.LeftItems = new SwipeItems(new List<SwipeItem> { save });

                        }
                        swipeView.RightItems = new SwipeItems(new List<SwipeItem> { share });
                        swipeView.Content = border;



                        return swipeView;
                    }
                    catch
                    {
                        // A failure while building the card gives an empty label instead of an
                        // exception, so the list still renders.
                        return new Label { Text = "" };
                    }
                });

            }
            else
            {
                // Landscape card: an auto-width picture column spanning three rows, beside a
                // star-width text column holding title, content and date. Errors also fall back to
                // an empty label.
                return new DataTemplate(() =>
                {
                    try
                    {
                        Grid grid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        Label titleLabel = new Label { Margin = 2, FontSize = 18, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand };
                        titleLabel.Text = ((NewsItemC)item).Title;
                        titleLabel.TextColor = Colors.Black;

                        Label contentLabel = new Label { FontSize = 15, Padding = 5, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand };
                        contentLabel.Text = ((NewsItemC)item).Content;
                        contentLabel.TextColor = Colors.Black;

                        // Zero margin here and again below, so the picture fills its column up to
                        // the card border.
                        Microsoft.Maui.Controls.Image picture = new Image { Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.CenterAndExpand, Margin = 0 };
                        Microsoft.Maui.Controls.Image img = new Microsoft.Maui.Controls.Image { HeightRequest = 30, Margin = 2, IsVisible = false, VerticalOptions = LayoutOptions.EndAndExpand, HorizontalOptions = LayoutOptions.EndAndExpand, Aspect = Aspect.AspectFit };

                        // Right padding of 5 keeps the date text off the card edge, since in this
                        // layout it ends at the card's right side.
                        Label datelabel = new Label { FontSize = 14, HorizontalOptions = LayoutOptions.EndAndExpand, Padding = new Thickness(0, 0, 5, 5) };
                        if (string.IsNullOrEmpty(((NewsItemC)item).ImageUrl) == false)
                        {
                            Task.Run(async () =>
                            {
                                // Starts as null so that a cached path whose file is missing
                                // leaves it unset and skips all resizing.
                                byte[] imagedata=null;
                                if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath))
                                {
                                    if (((NewsItemC)item).ImageUrl.Substring(0, 4) != "http")
                                    {
                                        ((NewsItemC)item).ImageUrl = "https:" + ((NewsItemC)item).ImageUrl;
                                    }
                                    ClientPrinceStars clientLorraRo = new ClientPrinceStars();
                                    imagedata = await clientLorraRo.DownloadWebImageAsync(((NewsItemC)item).ImageUrl);
                                    if (imagedata == null)
                                    {
                                        string tempfile = AppGlobal.GetAppInternalDataPath(AppPathType.SharedCache, AppGlobal.GetUniqueID() + ".jpg");

                                        if (await clientLorraRo.DownloadLargeWebFileAsync(((NewsItemC)item).ImageUrl, tempfile, default, 65000, (t, d) => { }) == 1)
                                        {
                                            imagedata = await File.ReadAllBytesAsync(tempfile);
                                        }

                                    }
                                }
                                else if (File.Exists(((NewsItemC)item).ImageLocalPath) == true)
                                {
                                    // Unlike the portrait path, a cached file is read back and
                                    // resized again. Since the item already has a path, nothing is
                                    // saved a second time.
                                    imagedata = await File.ReadAllBytesAsync(((NewsItemC)item).ImageLocalPath);
                                }
                                   
                                    // Sizing follows the same four cases and thresholds as the
                                    // portrait card. For example, 800×600 still becomes 400×300.
                                    if (imagedata != null)
                                {
                                    Size imagesize = await AppGlobal.GraphicsServices.GetImageSizeAsync(imagedata);
                                    if (imagesize.Width > 400 && imagesize.Height >= 80)
                                    {
                                        // The PNG is saved and its path stored only the first
                                        // time. Later views only resize in memory and then show
                                        // the saved file.
                                        imagedata = await AppGlobal.GraphicsServices.ResizeImageAsync(imagedata, 400, Convert.ToInt32(400 * (imagesize.Height / imagesize.Width)));
                                        if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath))
                                        {
                                            ((NewsItemC)item).ImageLocalPath = AppGlobal.GetAppInternalDataPath(AppPathType.SharedCache, AppGlobal.GetUniqueID() + ".png");
                                            await AppGlobal.GraphicsServices.SaveImageAsync(imagedata, ((NewsItemC)item).ImageLocalPath, ImageFormat.Png, 400, Convert.ToInt32(400 * (imagesize.Height / imagesize.Width)));
                                        }
                                    }
                                    else if (imagesize.Height > 400 && imagesize.Width >= 80)
                                    {
                                        imagedata = await AppGlobal.GraphicsServices.ResizeImageAsync(imagedata, Convert.ToInt32(400 * (imagesize.Width / imagesize.Height)), 400);
                                        if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath))
                                        {
                                            ((NewsItemC)item).ImageLocalPath = AppGlobal.GetAppInternalDataPath(AppPathType.SharedCache, AppGlobal.GetUniqueID() + ".png");
                                            await AppGlobal.GraphicsServices.SaveImageAsync(imagedata, ((NewsItemC)item).ImageLocalPath, ImageFormat.Png, Convert.ToInt32(400 * (imagesize.Width / imagesize.Height)), 400);
                                        }
                                    }
                                    else if (imagesize.Width > imagesize.Height)
                                    {
                                        imagedata = await AppGlobal.GraphicsServices.ResizeImageAsync(imagedata, 300, Convert.ToInt32(300 * (imagesize.Height / imagesize.Width)));
                                        if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath))
                                        {
                                            ((NewsItemC)item).ImageLocalPath = AppGlobal.GetAppInternalDataPath(AppPathType.SharedCache, AppGlobal.GetUniqueID() + ".png");
                                            await AppGlobal.GraphicsServices.SaveImageAsync(imagedata, ((NewsItemC)item).ImageLocalPath, ImageFormat.Png, 300, Convert.ToInt32(300 * (imagesize.Height / imagesize.Width)));
                                        }
                                    }
                                    else
                                    {
                                        imagedata = await AppGlobal.GraphicsServices.ResizeImageAsync(imagedata, Convert.ToInt32(300 * (imagesize.Width / imagesize.Height)), 300);
                                        if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath))
                                        {
                                            ((NewsItemC)item).ImageLocalPath = AppGlobal.GetAppInternalDataPath(AppPathType.SharedCache, AppGlobal.GetUniqueID() + ".png");
                                            await AppGlobal.GraphicsServices.SaveImageAsync(imagedata, ((NewsItemC)item).ImageLocalPath, ImageFormat.Png, Convert.ToInt32(300 * (imagesize.Width / imagesize.Height)), 300);
                                        }
                                    }
                                    // In this layout the picture update runs only when image bytes
                                    // were obtained, and errors in it are swallowed.
                                    await MainThread.InvokeOnMainThreadAsync(() =>
                                    {
                                        try
                                        {
                                            if (item != null && picture != null)
                                            {
                                                picture.Opacity = 1;
                                                // The picture gets a 300 width request whenever a
                                                // local path is recorded, even if the file turns out
                                                // to be missing. This reserves a fixed column width.
                                                if (string.IsNullOrEmpty(((NewsItemC)item).ImageLocalPath) == false)
                                                {
                                                    if (File.Exists(((NewsItemC)item).ImageLocalPath) == true)
                                                    {
                                                        picture.Source = ImageSource.FromFile(((NewsItemC)item).ImageLocalPath);
                                                    }
                                                    // Without this request the auto-width column would
                                                    // size to the image, so cards with different
                                                    // pictures would align differently.
                                                    picture.WidthRequest = 300;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    });
                                }

                                    // The logo is shown even when the picture could not be had.
                                    if (string.IsNullOrEmpty(((NewsItemC)item).LOGOFILENAME) == false)
                                    {
                                        // Logo lookup and download work as in the portrait card.
                                        // The main-thread calls here are not awaited, so the task
                                        // may end before the logo is set.
                                        string imagepath = AppGlobal.GetAppInternalDataPath(AppPathType.SharedFiles, ((NewsItemC)item).LOGOFILENAME);
                                        if(File.Exists(imagepath)==true)
                                        {
                                            MainThread.InvokeOnMainThreadAsync(() =>
                                            {
                                                img.Source = ImageSource.FromFile(imagepath);
                                                img.IsVisible = true;
                                            });
                                        }
                                        else
                                        {
                                            // A download result of 1 is treated as success; any
                                            // other result leaves the logo hidden.
                                            if (await AppGlobal.DownloadSystemFile(((NewsItemC)item).LOGOFILENAME, imagepath, true) == 1)
                                            {
                                                MainThread.InvokeOnMainThreadAsync(() =>
                                                {

                                                    img.Source = ImageSource.FromFile(imagepath);
                                                    img.IsVisible = true;
                                                });

                                            }
                                        }
                                    }
                               



                            });
                        }
                        // Same HTML date line as the portrait card: bold provider or "Latest
                        // News", then the formatted publish time.
                        datelabel.TextType = TextType.Html;
                        datelabel.Text = ((string.IsNullOrEmpty(((NewsItemC)item).PROVIDERNAME) == false) ? "<b>" + ((NewsItemC)item).PROVIDERNAME + "</b>" : "<b>Latest News</b>") + " | " + ((NewsItemC)item).PublishDate.ToString("d-MMM-yyyy hh:mm tt");


                        picture.Margin = 0;
                        grid.Add(titleLabel, 1, 0);
                        grid.Add(contentLabel, 1, 1);
                        // The picture occupies column 0 across all three rows. Title, content and
                        // date stack in rows 0 to 2 of column 1.
                        grid.Add(picture, 0, 0);
                        grid.SetRowSpan(picture, 3);
                        // The logo tab shares the picture's cell and row span, so it lands on the
                        // picture's lower-right corner.
                        Border borderimage = new Border { Opacity = 0.75, StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(15, 0, 0, 0) }, BackgroundColor = Colors.White, VerticalOptions = LayoutOptions.EndAndExpand, HorizontalOptions = LayoutOptions.EndAndExpand, Content = img };
                        grid.Add(borderimage, 0, 0);
                        grid.SetRowSpan(borderimage, 3);
                        grid.Add(datelabel, 1, 2);
                        // Same frame as the portrait card but with no outer margin, so landscape
                        // cards sit edge to edge.
                        Border border = new Border { BackgroundColor = Colors.White, Margin = new Thickness(0, 0, 0, 0), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand };
                        border.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(15, 15, 15, 15) };
                        border.StrokeThickness = 2;
                        border.Stroke = new LinearGradientBrush { EndPoint = new Point(0, 1), GradientStops = new GradientStopCollection { new GradientStop { Color = Colors.CornflowerBlue, Offset = 0.1f },
                        new GradientStop { Color = Colors.DarkBlue, Offset = 1.0f } } };
                        border.Content = grid;


                        // Same tap behavior as the portrait card: highlight, shrink, fade,
                        // restore, then open the details page with this item's title and link.
                        var tapGesture = new TapGestureRecognizer();
                        tapGesture.Tapped += async (s, e) =>
                        {
                            border.BackgroundColor = Colors.LightYellow;
                            await border.ScaleTo(.9, 250);
                            await border.FadeTo(0.2, 250);
                            border.Scale = 1;
                            await border.FadeTo(1, 500);

                            await Shell.Current.Navigation.PushAsync(new NewsDetails(((NewsItemC)item).Title, ((NewsItemC)item).Link));
                            border.BackgroundColor = Colors.White;
                        };
                        border.GestureRecognizers.Add(tapGesture);
                        // Same swipe actions: save on the left only when there is an image URL,
                        // and share always on the right.
                        SwipeView swipeView = new SwipeView();
                        if (string.IsNullOrEmpty(((NewsItemC)item).ImageUrl) == false)
                        {
                            swipeView.LeftItems = new SwipeItems(new List<SwipeItem> { save });
                        }
                        swipeView.RightItems = new SwipeItems(new List<SwipeItem> { share });
                        swipeView.Content = border;

                        // The swipe view wrapping the card is the root of each landscape row.
                        return swipeView;
                    }
                    catch
                    {
                        // A build failure yields an empty label, as in the portrait template.
                        return new Label { Text = "" };
                    }
                });
            }
        }

    }
}
