// Stand-in for the Windows Phone SDK (Microsoft.Phone.Controls, Microsoft.Phone.Shell, System.Windows.Navigation),
// not the SDK: called members only.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
    }

    public class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }

        public bool Navigate(Uri source) => frame.Navigate(source);
    }
}

namespace Microsoft.Phone.Controls
{
    using Microsoft.Phone.Shell;

    public class PhoneApplicationPage : ContentControl
    {
        public ApplicationBar ApplicationBar { get; set; }
        public NavigationService NavigationService { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        internal bool CanGoBack => backStack.Count > 0;

        /// <summary>Creates the x:Class of the page's XAML, leaves the old page and shows the new one; an unknown page raises NavigationFailed.</summary>
        public bool Navigate(Uri source)
        {
            // Navigation is synchronous here: the new page is shown and Navigated raised before
            // Navigate returns, where the phone navigates asynchronously.
            var xaml = Xaml.Read(source);
            if (xaml == null)
            {
                var failed = new NavigationFailedEventArgs(new InvalidOperationException("No page at " + source));
                NavigationFailed?.Invoke(this, failed);
                if (!failed.Handled)
                    throw failed.Exception;
                return false;
            }
            var type = xaml.Value.Assembly.GetType((string)xaml.Value.Root.Attribute(Xaml.X + "Class"), true);
            var page = (PhoneApplicationPage)Activator.CreateInstance(type);
            if (Content is PhoneApplicationPage old)
            {
                backStack.Push(old);
                old.OnNavigatedFrom(new NavigationEventArgs());
            }
            Show(page);
            return true;
        }

        /// <summary>Returns to the earlier page instance the same way.</summary>
        internal void GoBack()
        {
            var page = backStack.Pop();
            ((PhoneApplicationPage)Content).OnNavigatedFrom(new NavigationEventArgs());
            Show(page);
        }

        void Show(PhoneApplicationPage page)
        {
            page.NavigationService = new NavigationService(this);
            Content = page;
            var e = new NavigationEventArgs();
            Navigated?.Invoke(this, e);
            page.OnNavigatedTo(e);
            page.RaiseLoaded();
        }
    }

    /// <summary>Shows its first item from the start, as the phone's pivot does.</summary>
    public class Pivot : Selector
    {
        public Pivot() { selectedIndex = 0; }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

    public class DeactivatedEventArgs : EventArgs { }

    /// <summary>Created by App.xaml's ApplicationLifetimeObjects; the phone raises Launching and Closing.</summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void RaiseLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());

        internal void RaiseClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }

    public class ApplicationBar
    {
        public bool IsVisible { get; set; } = true;
        /// <summary>
        /// The defaults here are a disabled menu and opacity 0, where the phone's app bar starts
        /// with the menu enabled and opacity 1.
        /// </summary>
        public bool IsMenuEnabled { get; set; }
        public double Opacity { get; set; }
        public List<ApplicationBarIconButton> Buttons { get; } = new List<ApplicationBarIconButton>();
        public List<ApplicationBarMenuItem> MenuItems { get; } = new List<ApplicationBarMenuItem>();
    }

    public class ApplicationBarMenuItem
    {
        public ApplicationBarMenuItem() { }
        public ApplicationBarMenuItem(string text) { Text = text; }
        public string Text { get; set; }
        public bool IsEnabled { get; set; } = true;
        public event EventHandler Click;

        internal void RaiseClick()
        {
            if (IsEnabled)
                Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        /// <summary>
        /// The icon is ignored, unlike the phone's button, which keeps it in IconUri.
        /// </summary>
        public ApplicationBarIconButton(Uri iconUri) { }
    }
}
