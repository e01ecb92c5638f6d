/*
 * Builds the card shown for each news provider in a list. Every selection returns a template whose
 * factory makes a rounded, bordered card holding a grid, where a bold blue name label and a logo
 * image share one cell. If the provider has a logo file name and that file already exists locally,
 * the logo replaces the name at once. Otherwise the file is downloaded in the background and
 * swapped in later on the main thread. The second class is a DataTemplate that only carries an
 * object.
 */
using Microsoft.Maui.Controls.Shapes;
using PrinceStars;

namespace HotNewsUpdates
{
    // Datatemplate selector
    public class DataTemplateSelector_providerlist : DataTemplateSelector
    {
        public PrinceStarsDataTemplate NormalItemTemplate { get; set; }

        public DataTemplateSelector_providerlist()
        {
            // The label factory is only stored on the template object as its DataItem.
            NormalItemTemplate = new PrinceStarsDataTemplate(new Func<object, Label>((object item) =>
            {
                return new Label() { Text = "Haha" };
            }));
        }

        /// <summary>
        /// A new DataTemplate is created on each call, and its factory captures item, so every card
        /// it builds shows that item. item must be an AppShell.NewsProvider, or the casts throw
        /// InvalidCastException when the factory runs.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var template = new DataTemplate(() =>
            {
                Grid grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,

                };
                grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                grid.RowDefinitions.Add(new RowDefinition(GridLength.Star));

                Label pname = new()
                {
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold, 
                    VerticalOptions= LayoutOptions.CenterAndExpand, 
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                
                pname.Text = ((AppShell.NewsProvider)item).NewsProviderName;
                pname.TextColor= Colors.Blue;

                Image img = new Image
                {
                    IsVisible = false,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions=LayoutOptions.FillAndExpand, 
                    Aspect=Aspect.AspectFit,
                };

                // A null or empty logo name leaves the name label visible and the image hidden.
                if (!string.IsNullOrEmpty(((AppShell.NewsProvider)item).LOGOFILENAME))
                {
                    // The logo is looked up in the app's image data folder under its own file
                    // name. The same path is the download target below, so cards built after a
                    // successful download find the file already present.
                    string imagepath=AppGlobal.GetAppInternalDataPath(AppPathType.Images,((AppShell.NewsProvider)item).LOGOFILENAME );
                    if (File.Exists(imagepath))
                    {
                        img.Source = ImageSource.FromFile( imagepath); ;
                        pname.IsVisible = false;
                        img.IsVisible = true;
                    }
                    else
                    {
                        // The download runs off the UI thread so the card renders at once with the
                        // name. The image and label are toggled only when the call returns 1, and
                        // that must go through the main thread because they are UI elements.
                        Task.Run(async () =>
                        {
                            int status = await AppGlobal.DownloadSystemFile(((AppShell.NewsProvider)item).LOGOFILENAME,imagepath, true, false);
                            if (status == 1)
                            {
                                await MainThread.InvokeOnMainThreadAsync( () =>
                                {
                                    img.Source= ImageSource.FromFile(imagepath);
                                    pname.IsVisible = false;
                                    img.IsVisible= true;
                                });
                            }
                        });
                    }
                }
                

                // Both views sit in cell 0,0 and overlap, so IsVisible decides which one is seen.
                grid.Add( pname,0 ,0);
                grid.Add(img, 0, 0);


                // HeightRequest 70 fixes each card's height. The stroke gradient runs top to
                // bottom because EndPoint is (0,1) and StartPoint keeps its default of (0,0).
                var border = new Border
                {
                    BackgroundColor = Colors.White,                    
                    Margin = new Thickness(3, 1,3, 1), 
                    HorizontalOptions=LayoutOptions.FillAndExpand,
                    VerticalOptions=LayoutOptions.StartAndExpand, 
                    HeightRequest=70,
                    Padding=3,                    
                    StrokeShape = new RoundRectangle
                    {
                        CornerRadius = new CornerRadius(15, 15, 15, 15)
                    },
                    StrokeThickness = 2,
                    Stroke = new LinearGradientBrush
                    {
                        EndPoint = new Point(0, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop { Color = Colors.CornflowerBlue, Offset = 0.1f },
                            new GradientStop { Color = Colors.DarkBlue, Offset = 1.0f }
                        }
                    }
                };

                border.Content = grid;
                

                return border;
                
            });          
                      
            return template;
        }
    }
    // Datatemplate storage class
    public class PrinceStarsDataTemplate : DataTemplate
    {
        /// <summary>
        /// Holds whatever object was passed to the constructor; no template content is built from
        /// it here.
        /// </summary>
        public object DataItem;
        public PrinceStarsDataTemplate(object item) : base()
        {
            this.DataItem = item;
        }
    }
}
