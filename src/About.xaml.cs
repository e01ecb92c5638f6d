using HotNewsUpdates;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls;
using PrinceStars;

namespace HotNewsUpdates
{
    public class About : TabbedPage
    {
        public About()
        {
            // Each tab is built from this template as a new AboutAppPage.
            ItemTemplate = new DataTemplate(() =>
            {
                return new AboutAppPage("sdsdsd");
            });
            // One item, so the template makes the one tab.
            ItemsSource = new List<string> { "About" };


        }

    }
}
