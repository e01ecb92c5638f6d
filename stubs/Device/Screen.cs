// Device stand-in: the phone's screen as text. It walks what the top page, an open flyout and the top
// popup show, builds list rows as a renderer does, and numbers each element so touch can name it.
using System.Runtime.CompilerServices;
using System.Text;
using CommunityToolkit.Maui.Views;

namespace Device
{
    public sealed partial class PhoneDevice
    {
        sealed class Shown
        {
            public int No;
            public Element Element;
            public string Text;
            public int Layer;
            public Shown Row;
            public object Item;
            public ItemsView List;
        }

        // Row views are built once per item and kept, as a renderer keeps realized cells.
        readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> rows = new();
        List<Shown> shown = new List<Shown>();
        StringBuilder screen;
        int layer;
        Shown currentRow;

        public string Screen() => loop.Run(BuildScreen);

        Page TopPage()
        {
            Page page = window.Navigation.ModalStack.LastOrDefault() ?? window.Page;
            return page is Shell s ? s.Navigation.ModalStack.LastOrDefault() ?? s.CurrentPage ?? s : page;
        }

        string BuildScreen()
        {
            Realize();
            shown = new List<Shown>();
            screen = new StringBuilder();
            layer = 0;
            Page page = TopPage();
            screen.AppendLine($"== {page?.Title} [{page?.GetType().Name}] ==");
            Walk(page, 0);
            if (window.Page is Shell shell && shell.FlyoutIsPresented)
            {
                layer = 1;
                screen.AppendLine("-- flyout --");
                var flyout = (IShellController)shell;
                Walk(flyout.FlyoutHeader, 0);
                Walk(flyout.FlyoutContent, 0);
                Walk(flyout.FlyoutFooter, 0);
            }
            Popup popup = Popup.OpenPopups.LastOrDefault();
            if (popup != null)
            {
                layer = 2;
                screen.AppendLine("-- popup --");
                Walk(popup, 0);
            }
            return screen.ToString();
        }

        void Walk(Element e, int depth)
        {
            if (e == null || (e is VisualElement ve && !ve.IsVisible))
            {
                return;
            }
            switch (e)
            {
                case Label l:
                    Add(l, l.Text, depth);
                    return;
                case Button b:
                    Add(b, b.Text, depth, $"[ {b.Text} ]");
                    return;
                case InputView input:
                    string hint = string.IsNullOrEmpty(input.Placeholder) ? "" : $" ({input.Placeholder})";
                    Add(input, string.IsNullOrEmpty(input.Text) ? input.Placeholder : input.Text, depth, $"entry: {input.Text}{hint}");
                    return;
                case Picker p:
                    string chosen = p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "";
                    Add(p, string.IsNullOrEmpty(p.Title) ? chosen : p.Title, depth,
                        $"picker{(string.IsNullOrEmpty(p.Title) ? "" : " " + p.Title)}: {chosen} {{ {string.Join(" | ", p.Items)} }}");
                    return;
                case Image img:
                    string name = ImageName(img.Source);
                    if (name != null)
                    {
                        Add(img, name, depth, $"[image {name}]");
                    }
                    return;
                case WebView web:
                    string url = web.Source is UrlWebViewSource u ? u.Url : web.Source is HtmlWebViewSource h ? h.Html : "";
                    Add(web, url, depth, $"web {url}");
                    return;
                case ProgressBar bar:
                    Add(bar, null, depth, $"progress {bar.Progress:0%}");
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                    {
                        Add(busy, null, depth, "(busy)");
                    }
                    return;
                case ItemsView list:
                    ShowList(list, depth);
                    return;
                case SwipeView swipe:
                    Add(swipe, null, depth, "swipe:" + SwipeText(" left ", swipe.LeftItems) + SwipeText(" right ", swipe.RightItems));
                    break;
                case RefreshView refresh:
                    Add(refresh, null, depth, refresh.IsRefreshing ? "refresh (refreshing)" : "refresh");
                    break;
            }
            foreach (var child in ((IVisualTreeElement)e).GetVisualChildren())
            {
                Walk(child as Element, depth);
            }
        }

        void ShowList(ItemsView list, int depth)
        {
            var items = list.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            Add(list, null, depth, $"list ({items.Count} rows)");
            if (items.Count == 0)
            {
                // An EmptyView that is a string becomes null through this cast and shows nothing
                // here, whereas a MAUI CollectionView displays a string EmptyView as its text.
                Walk(list.EmptyView as View, depth + 1);
                return;
            }
            var views = rows.GetValue(list, _ => new Dictionary<object, View>(ReferenceEqualityComparer.Instance));
            foreach (var gone in views.Keys.Except(items, ReferenceEqualityComparer.Instance).ToList())
            {
                views.Remove(gone);
            }
            // Every item gets a row view and a screen line, whereas a real CollectionView realizes
            // views only for the items that are in view.
            foreach (var item in items)
            {
                if (!views.TryGetValue(item, out View view))
                {
                    // What a renderer does for each item it shows.
                    DataTemplate template = list.ItemTemplate is DataTemplateSelector selector
                        ? selector.SelectTemplate(item, list)
                        : list.ItemTemplate;
                    view = template == null ? new Label { Text = item?.ToString() } : (View)template.CreateContent();
                    view.BindingContext = item;
                    view.Parent = list;
                    views[item] = view;
                }
                // Only SelectedItem is compared, so rows chosen under SelectionMode.Multiple,
                // which MAUI keeps in SelectedItems, are not marked as selected.
                bool selected = list is SelectableItemsView s && s.SelectedItem == item;
                Shown row = Add(view, null, depth + 1, selected ? "row (selected)" : "row");
                row.Item = item;
                row.List = list;
                Shown outer = currentRow;
                currentRow = row;
                Walk(view, depth + 2);
                currentRow = outer;
            }
        }

        Shown Add(Element e, string text, int depth, string line = null)
        {
            line ??= text;
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }
            var s = new Shown { No = shown.Count + 1, Element = e, Text = text, Layer = layer, Row = currentRow };
            shown.Add(s);
            screen.Append($"{s.No,3} ").Append(' ', depth * 2).AppendLine(line);
            return s;
        }

        static string ImageName(ImageSource source) => source switch
        {
            FileImageSource f => Path.GetFileName(f.File),
            UriImageSource u => u.Uri?.ToString(),
            null => null,
            _ => "picture"
        };

        static string SwipeText(string side, SwipeItems items) =>
            items?.Count > 0 ? side + string.Join(", ", items.OfType<SwipeItem>().Select(i => i.Text)) : "";
    }
}
