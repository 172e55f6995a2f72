// Stand-in for the Windows Phone SDK (System.Windows), not the SDK: called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using WindowsPhone;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public enum MessageBoxButton { OK, OKCancel }

    /// <summary>
    /// OK is 0 and Cancel 1 here, and there is no None, so default(MessageBoxResult) is OK; in
    /// Silverlight None is 0, OK is 1 and Cancel is 2.
    /// </summary>
    public enum MessageBoxResult { OK, Cancel }

    public class RoutedEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class DependencyObject { }

    public class DataTemplate : DependencyObject
    {
        /// <summary>The {Binding path}s of the template, in order, so that the phone can show each item's bound values.</summary>
        internal readonly List<string> Bindings = new List<string>();
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public event EventHandler<Input.MouseEventArgs> MouseEnter;
        public event EventHandler<Input.MouseButtonEventArgs> MouseLeftButtonDown;
        public event EventHandler<Input.GestureEventArgs> Hold;

        internal void Tap()
        {
            MouseEnter?.Invoke(this, new Input.MouseEventArgs());
            MouseLeftButtonDown?.Invoke(this, new Input.MouseButtonEventArgs());
        }

        internal void RaiseHold() => Hold?.Invoke(this, new Input.GestureEventArgs());
    }

    public class FrameworkElement : UIElement
    {
        readonly Dictionary<string, object> names = new Dictionary<string, object>();
        public string Name { get; set; }
        /// <summary>
        /// Height defaults to 0 in this stub, while Silverlight's FrameworkElement.Height defaults
        /// to NaN, which means size to content.
        /// </summary>
        public double Height { get; set; }
        public object Tag { get; set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public event EventHandler<RoutedEventArgs> Loaded;

        public object FindName(string name) => names.TryGetValue(name, out var element) ? element : null;

        internal void RegisterName(string name, object element) => names[name] = element;

        internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
    }

    /// <summary>The app's pages hold no resources of their own, so each key falls back to the phone's theme.</summary>
    public class ResourceDictionary
    {
        public object this[object key] => Phone.ThemeResource(key as string);
    }

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public Interop.SilverlightHost Host { get; } = new Interop.SilverlightHost();
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void RaiseUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);

        /// <summary>Builds the XAML that the URI names onto the component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var xaml = Xaml.Read(resourceLocator) ?? throw new InvalidOperationException("No XAML at " + resourceLocator);
            Xaml.Build(component, xaml.Root);
        }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "", MessageBoxButton.OK);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            string text = caption == "" ? messageBoxText : caption + ": " + messageBoxText;
            if (button == MessageBoxButton.OK)
            {
                Phone.ShowLine("message: " + text);
                return MessageBoxResult.OK;
            }
            return Phone.Ask(text + " (ok/cancel)")?.Trim().ToLowerInvariant() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}
