// The phone, not the SDK's emulator: it starts the app, takes the user's touches as commands and prints the screen.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.UserData;
using WindowsPhone;

namespace Emulator
{
    public class EmulatedPhone
    {
        public readonly Quick_Dialing.App App;

        /// <summary>Fills the address book from the contacts file (name|number[,number…]|picture), then starts the app.</summary>
        public EmulatedPhone(bool light, string contactsFile)
        {
            Phone.LightTheme = light;
            Phone.AddressBook.Clear();
            foreach (var line in contactsFile == null ? new string[0] : File.ReadAllLines(contactsFile).Where(l => l.Trim() != ""))
            {
                var fields = line.Split('|');
                byte[] picture = fields.Length > 2 && fields[2].Trim() != ""
                    ? File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(contactsFile)), fields[2].Trim())) : null;
                Phone.AddressBook.Add(new Contact(fields[0].Trim(), fields[1].Split(',').Select(n => n.Trim()), picture));
            }
            App = Phone.Launch(() => new Quick_Dialing.App(), app => app.RootFrame, "/MainPage.xaml");
        }

        public PhoneApplicationPage Page => App.RootFrame.Content as PhoneApplicationPage;

        /// <summary>Runs one command of the user's; the reason when it can't, else null.</summary>
        public string Do(string command)
        {
            var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string argument = string.Join(" ", words.Skip(1));
            switch (words.FirstOrDefault())
            {
                case null:
                    return null;
                case "tap":
                case "hold":
                    var element = Find(argument);
                    if (element == null || (element as Control)?.IsEnabled == false)
                        return "nothing to " + words[0] + " named " + argument;
                    Phone.Touch(() =>
                    {
                        if (words[0] == "hold")
                            element.RaiseHold();
                        else if (element is Button button)
                            button.RaiseClick();
                        else
                            element.Tap();
                    });
                    return null;
                case "select":
                    int index = 0;
                    var selector = words.Length == 3 ? Find(words[1]) as Selector : null;
                    if (selector == null || !int.TryParse(words[2], out index) || index < 0 || index >= selector.Items.Count)
                        return "nothing to select at " + argument;
                    Phone.Touch(() => selector.SelectedIndex = index);
                    return null;
                case "appbar":
                    var bar = Page?.ApplicationBar;
                    var item = bar == null || !bar.IsVisible ? null
                        : bar.Buttons.Concat<ApplicationBarMenuItem>(bar.MenuItems).FirstOrDefault(i => i.Text == argument && i.IsEnabled);
                    if (item == null)
                        return "no app bar item " + argument;
                    Phone.Touch(item.RaiseClick);
                    return null;
                case "back":
                    Phone.Back(App.RootFrame);
                    return null;
                default:
                    return "unknown command " + words[0];
            }
        }

        /// <summary>The Back key at the end of input: the app closes unless it already has.</summary>
        public void Close()
        {
            if (!Phone.Closed)
                Phone.Close(App.RootFrame);
        }

        /// <summary>The visible element with that x:Name, or the visible button that shows that text.</summary>
        UIElement Find(string name) => Visible(Page).FirstOrDefault(e =>
            (e as FrameworkElement)?.Name == name || e is Button b && (Label(b) == name || Label(b).Split(' ')[0] == name));

        /// <summary>The visible elements under this one, in order: of a pivot only the selected item, of a button none unless asked.</summary>
        static System.Collections.Generic.IEnumerable<UIElement> Visible(DependencyObject element, bool intoButtons = false)
        {
            if (element is UIElement ui && ui.Visibility != Visibility.Visible)
                yield break;
            if (element is UIElement shown)
                yield return shown;
            if (element is Button && !intoButtons)
                yield break;
            var children = element is Pivot pivot ? pivot.Items.Skip(pivot.SelectedIndex).Take(1).Cast<DependencyObject>() : VisualTreeHelper.Children(element);
            foreach (var child in children)
                foreach (var visible in Visible(child, intoButtons))
                    yield return visible;
        }

        static string Label(Button button) => button.Content as string
            ?? string.Join(" ", Visible(button, true).OfType<TextBlock>().Select(t => t.Text));

        /// <summary>The current page as text: what a person sees on the phone's screen; buttons side by side share a line.</summary>
        public string Screen()
        {
            var screen = new StringBuilder("=== " + Page?.GetType().Name + " ===");
            bool buttons = false;
            foreach (var element in Visible(Page))
            {
                if (element is Button button)
                {
                    screen.Append(buttons ? " [" : "\n[").Append(Label(button)).Append(button.IsEnabled ? "]" : " (disabled)]");
                    buttons = true;
                    continue;
                }
                if (element is Panel)
                    buttons = false;
                string line = element switch
                {
                    PivotItem item => "<" + item.Header + ">",
                    TextBox box => "number: " + box.Text,
                    Image image => "image " + image.Name + ": " + image.Source,
                    ListBox list => "list " + list.Name + (list.Height > 0 ? $" ({list.Height} high)" : "") + ":" + string.Concat(list.Items.Cast<object>().Select(item =>
                        "\n  " + string.Join(" | ", list.ItemTemplate.Bindings.Select(path => item.GetType().GetProperty(path)?.GetValue(item))))),
                    ProgressBar _ => "(working)",
                    TextBlock text when !string.IsNullOrEmpty(text.Text) => text.Text,
                    _ => null
                };
                if (line != null)
                {
                    screen.Append('\n').Append(line);
                    buttons = false;
                }
            }
            screen.Append('\n');
            var bar = Page?.ApplicationBar;
            if (bar != null && bar.IsVisible)
                screen.Append("app bar: ").Append(string.Join(" | ", bar.Buttons.Concat<ApplicationBarMenuItem>(bar.MenuItems).Select(i => i.Text))).Append('\n');
            return screen.ToString();
        }
    }
}
