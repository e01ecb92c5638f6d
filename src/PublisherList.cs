/*
 * Builds a scrolling page whose one HTML label is filled with a list of news publishers fetched
 * from a remote service. The constructor lays out the page first, then starts a background task.
 * That task waits briefly, checks connectivity and requests active providers with an encrypted
 * language, retrying once on another server if the first result is null. It appends each row's
 * decrypted name and website to the label on the main thread, and it stops the processing
 * indicator in finally.
 */
using System;

using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using PrinceStars;

namespace HotNewsUpdates
{
    public class PublisherList : PrinceStarsPage
    {
        public PublisherList()
        {           
            TitleText = "News Publisher List";

            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            
            var details = new Label
            {
                Padding = 10,
                Margin=10              
            };
            // Html text type makes the appended br, h3 and b tags render as formatting instead of
            // literal text.
            details.TextType = TextType.Html;
            layout.Children.Add(details);

            ScrollView scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = layout
            };

            SetPageContent(scrollView);

            // Running on a background task lets the constructor return with content set before any
            // fetching starts.
            Task.Run(async () =>
            {
                
                await Task.Delay(500);
                
                //If there is no internet connection then display alert and cancel getting the news providers
                if (AppGlobal.IsInternetAvailable == false)
                {
                    AppGlobal.DisplayAlert("No Internet", "Please connect to the internet and try again.", "Ok");
                    return;
                }
                try
                {                    
                    ShowProcessing();

                    ClientPrinceStars client = new ClientPrinceStars();

                    var dataToSend = new List<string>();

                    if (string.IsNullOrEmpty(AppGlobal.UserSelectedCountryName))
                        _ = AppGlobal.GetUserCountryName;

                    // The request list is positional: an empty first entry, the encrypted language
                    // second, then the fixed "13" third.
                    dataToSend.Add("");


                    // With no selected language the request falls back to ENGLISH, encrypted with
                    // the same password.
                    if (!string.IsNullOrEmpty(AppGlobal.UserSelectedLanguage))
                        dataToSend.Add(TextEncryption.Encrypt(AppGlobal.UserSelectedLanguage, AppGlobal.GetPassword));
                    else
                        dataToSend.Add(TextEncryption.Encrypt("ENGLISH", AppGlobal.GetPassword));


					dataToSend.Add("13");

					var providers = await client.GetActiveNewsProviders(dataToSend);
                    // A null result counts as failure, so the request is retried once after
                    // switching servers; a second null reaches the error alert.
                    if (providers == null)
                    {
                        await client.ChangeToNextAvailableServiceServer();
                        providers = await client.GetActiveNewsProviders(dataToSend);
                    }

                    if (providers != null)
                    {
                        foreach (DataRow Row in providers.Rows)
                        {
                            // Label text may only be changed on the UI thread. Each row is awaited,
                            // so a failure while it is written reaches the catch below.
                            await MainThread.InvokeOnMainThreadAsync(async () =>
                            {
                                details.Text += "<br/>";
                                // DBNull fields are skipped, so a row with no name or website
                                // still adds its surrounding breaks.
                                if (Row[providers.Columns["NAME"].Ordinal] != System.DBNull.Value)
                                {
                                    // Example: a row with both fields appends
                                    // "<br/><br/><h3><b>Name</b></h3><br/>site<br/>" after
                                    // decryption.
                                    details.Text += "<br/><h3><b>" + TextEncryption.Decrypt(Row[providers.Columns["NAME"].Ordinal].ToString(), AppGlobal.GetPassword) + "</b></h3>";
                                }

                                if (Row[providers.Columns["WEBSITE"].Ordinal] != System.DBNull.Value)
                                {
                                    details.Text += "<br/>" + TextEncryption.Decrypt(Row[providers.Columns["WEBSITE"].Ordinal].ToString(), AppGlobal.GetPassword);
                                }

                                details.Text += "<br/>";
                            });
                        }
                    }
                    else
                        AppGlobal.DisplayAlert("Error!", "Unable to retrieve data.", "Ok");
                }
                catch (Exception ex)
                {
                    // Any exception, including one from a row write, shows its full text in the
                    // alert.
                    AppGlobal.DisplayAlert("Error!", ex.ToString(), "Ok");
                }
                finally
                {
                    // Runs after success, after a null result and after an exception alike.
                    StopProcessing();
                }
            });
        }
    }
}
