// Device stand-in: touch and keys, given as text commands. Each does what the phone's platform does
// for that gesture, on the main thread.
using System.Reflection;
using CommunityToolkit.Maui.Views;

namespace Device
{
    public sealed partial class PhoneDevice
    {
        public const string Help =
@"commands (an element is its number on the screen or its text; quote text with spaces in type/pick):
  tap <element>               tap a button, a tappable view or a list row
  type <element> <text>       put text into an entry
  pick <element> <item>       choose an item of a picker
  select <element>            select the list row holding the element
  swipe left|right <element>  invoke the left or right swipe item of the row
  pull [element]              pull to refresh
  scroll [element]            scroll to the end of a list
  enter [element]             the keyboard's return key in an entry
  back                        the phone's back button
  flyout [open|close]         open or close the menu
  offline on|off              switch the network off or on
  mail on|off                 install or remove the mail app
  wait [ms]                   let the app work (default 1000 ms)
  screen | help | quit
";

        static readonly MethodInfo SendTapped =
            typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);

        // Runs one command and returns the screen after it (with a line saying why, when it failed).
        public string Send(string command)
        {
            string[] parts = (command ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = parts.Length > 0 ? parts[0].ToLowerInvariant() : "screen";
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (verb)
            {
                case "help":
                    return Help;
                case "quit":
                case "screen":
                    return Screen();
                case "wait":
                    Thread.Sleep(int.TryParse(rest, out int ms) ? ms : 1000);
                    return Screen();
            }
            string error;
            try
            {
                error = loop.Run(() => Do(verb, rest));
            }
            catch (Exception e)
            {
                error = "ERROR " + e;
            }
            string now = Screen();
            return error == null ? now : $"? {error}\n{now}";
        }

        string Do(string verb, string rest)
        {
            string value;
            Shown target;
            switch (verb)
            {
                case "tap":
                    return (target = Find(rest)) == null ? $"no element '{rest}'" : Tap(target);
                case "select":
                    target = Find(rest);
                    Shown row = target?.Item != null ? target : target?.Row;
                    if (row == null || row.List is not SelectableItemsView list)
                    {
                        return $"no list row at '{rest}'";
                    }
                    // The row is selected whatever the list's SelectionMode is, while a finger on
                    // the phone selects nothing when the mode is None; the tap path below does
                    // check it.
                    list.SelectedItem = row.Item;
                    return null;
                case "type":
                    (target, value) = FindWithValue(rest);
                    if (Near<InputView>(target) is not InputView input)
                    {
                        return $"no entry at '{rest}'";
                    }
                    // Text is set in one step without checking IsReadOnly, whereas the phone's
                    // keyboard cannot write into a read-only entry and changes the text key by
                    // key, raising TextChanged for each key.
                    input.Text = value;
                    return null;
                case "pick":
                    (target, value) = FindWithValue(rest);
                    if (Near<Picker>(target) is not Picker picker)
                    {
                        return $"no picker at '{rest}'";
                    }
                    int index = picker.Items.ToList().FindIndex(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        return $"no item '{value}'";
                    }
                    picker.SelectedIndex = index;
                    return null;
                case "swipe":
                    string[] side = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    if (side.Length < 2 || (side[0] != "left" && side[0] != "right"))
                    {
                        return "swipe left|right <element>";
                    }
                    if (Near<SwipeView>(Find(side[1])) is not SwipeView swipe)
                    {
                        return $"no swipe view at '{side[1]}'";
                    }
                    var item = (side[0] == "left" ? swipe.LeftItems : swipe.RightItems)?.FirstOrDefault();
                    if (item == null)
                    {
                        return $"nothing to swipe {side[0]}";
                    }
                    ((Microsoft.Maui.ISwipeItem)item).OnInvoked();
                    return null;
                case "pull":
                    if (Near<RefreshView>(rest == "" ? TopMost<RefreshView>() : Find(rest)) is not RefreshView refresh)
                    {
                        return "nothing to pull";
                    }
                    refresh.IsRefreshing = true;
                    return null;
                case "scroll":
                    if (Near<ItemsView>(rest == "" ? TopMost<ItemsView>() : Find(rest)) is not ItemsView items)
                    {
                        return "no list to scroll";
                    }
                    // The event is raised whatever RemainingItemsThreshold says, while MAUI raises
                    // it only when scrolling comes near the end, and never when the threshold is
                    // -1, which is its default.
                    items.SendRemainingItemsThresholdReached();
                    return null;
                case "enter":
                    if (Near<Entry>(rest == "" ? TopMost<Entry>() : Find(rest)) is not Entry entry)
                    {
                        return "no entry";
                    }
                    ((IEntry)entry).Completed();
                    return null;
                case "back":
                    ((IWindow)window).BackButtonClicked();
                    return null;
                case "flyout":
                    if (window.Page is not Shell shell)
                    {
                        return "no flyout on this page";
                    }
                    shell.FlyoutIsPresented = rest == "" ? !shell.FlyoutIsPresented : rest == "open";
                    return null;
                case "offline":
                    essentials.Offline = rest != "off";
                    return null;
                case "mail":
                    essentials.MailApp = rest != "off";
                    return null;
            }
            return $"unknown command '{verb}' (try help)";
        }

        // A tap goes to the nearest element, from the touched one outwards, that takes taps.
        string Tap(Shown target)
        {
            for (Element e = target.Element; e != null && e is not Page; e = e.Parent)
            {
                if (e is VisualElement v && !v.IsEnabled)
                {
                    return "it is disabled";
                }
                if (e is Button button)
                {
                    ((IButtonController)button).SendClicked();
                    return null;
                }
                var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (taps?.Count > 0)
                {
                    foreach (var tap in taps)
                    {
                        // Each recognizer fires once, whatever its NumberOfTapsRequired or Buttons
                        // are, where the platform fires it only after the required number of taps.
                        SendTapped.Invoke(tap, new object[] { e, null });
                    }
                    return null;
                }
                if (target.Row?.Element == e && target.Row.List is SelectableItemsView list && list.SelectionMode != SelectionMode.None)
                {
                    list.SelectedItem = target.Row.Item;
                    return null;
                }
                if (e is Popup)
                {
                    break;
                }
            }
            return "nothing there takes a tap";
        }

        // By number: the element of the last screen; by text: the top layer's first exact match, else
        // the first element containing the text.
        Shown Find(string name)
        {
            if (int.TryParse(name, out int no))
            {
                if (shown.Count == 0) { BuildScreen(); }
                return shown.FirstOrDefault(s => s.No == no);
            }
            BuildScreen();
            var named = shown.Where(s => !string.IsNullOrEmpty(s.Text)).OrderByDescending(s => s.Layer).ToList();
            return named.FirstOrDefault(s => string.Equals(s.Text.Trim(), name, StringComparison.OrdinalIgnoreCase))
                ?? named.FirstOrDefault(s => s.Text.Contains(name, StringComparison.OrdinalIgnoreCase));
        }

        (Shown, string) FindWithValue(string rest)
        {
            string name, value;
            if (rest.StartsWith('"') && rest.IndexOf('"', 1) > 0)
            {
                int end = rest.IndexOf('"', 1);
                name = rest.Substring(1, end - 1);
                value = rest.Substring(end + 1).Trim();
            }
            else
            {
                string[] p = rest.Split(' ', 2);
                name = p[0];
                value = p.Length > 1 ? p[1] : "";
            }
            return (Find(name), value);
        }

        Shown TopMost<T>()
        {
            BuildScreen();
            return shown.Where(s => s.Element is T).OrderByDescending(s => s.Layer).FirstOrDefault();
        }

        // The element itself or an enclosing one of type T, else the first one inside it.
        static T Near<T>(Shown target) where T : Element
        {
            for (Element e = target?.Element; e != null; e = e.Parent)
            {
                if (e is T found) { return found; }
            }
            var queue = new Queue<Element>();
            if (target?.Element != null) { queue.Enqueue(target.Element); }
            while (queue.Count > 0)
            {
                var e = queue.Dequeue();
                if (e is T found) { return found; }
                foreach (var child in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>())
                {
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
