// Stand-in for the Windows Phone SDK, not the SDK: the phone's own side, not an SDK type. It joins the stand-in
// to the emulator and the tests: the theme, the address book, where the phone shows a line, how it asks the
// user, and running the work that the phone posts for later.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.UserData;

namespace WindowsPhone
{
    public static class Phone
    {
        /// <summary>The light theme when true, else the dark one.</summary>
        public static bool LightTheme;
        public static readonly List<Contact> AddressBook = new List<Contact>();
        /// <summary>Where the phone shows a line: a message box, a launcher's action, an unhandled exception.</summary>
        public static Action<string> ShowLine = Console.WriteLine;
        /// <summary>How the phone asks the user: the question in, the answer out (null: no answer).</summary>
        public static Func<string, string> Ask = question => null;
        /// <summary>True once the app is closed, by the user or by an unhandled exception.</summary>
        public static bool Closed;

        static readonly Queue<Action> posted = new Queue<Action>();

        internal static void Post(Action work) => posted.Enqueue(work);

        internal static object ThemeResource(string key) =>
            key == "PhoneLightThemeVisibility" ? (LightTheme ? Visibility.Visible : Visibility.Collapsed) : null;

        /// <summary>Runs one touch of the user's, then the work posted meanwhile, as the phone's dispatcher does.</summary>
        public static void Touch(Action touch)
        {
            Run(touch);
            while (posted.Count > 0 && !Closed)
                Run(posted.Dequeue());
        }

        static void Run(Action work)
        {
            if (Closed)
                return;
            try
            {
                work();
            }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                var args = new ApplicationUnhandledExceptionEventArgs();
                Application.Current?.RaiseUnhandledException(args);
                if (!args.Handled)
                {
                    ShowLine("unhandled exception, the app closes: " + ex);
                    Closed = true;
                }
            }
        }

        /// <summary>Starts the app as the phone does: creates it, raises Launching and opens its first page.</summary>
        public static T Launch<T>(Func<T> create, Func<T, PhoneApplicationFrame> frame, string firstPage) where T : Application
        {
            Closed = false;
            posted.Clear();
            T app = null;
            Touch(() =>
            {
                app = create();
                PhoneApplicationService.Current.RaiseLaunching();
                frame(app).Navigate(new Uri(firstPage, UriKind.Relative));
            });
            return app;
        }

        /// <summary>The Back key: back to the earlier page, or on the first page the app closes.</summary>
        public static void Back(PhoneApplicationFrame frame)
        {
            if (frame.CanGoBack)
                Touch(frame.GoBack);
            else
                Close(frame);
        }

        /// <summary>Closes the app: the page's OnNavigatedFrom, then Closing.</summary>
        public static void Close(PhoneApplicationFrame frame)
        {
            Touch(() =>
            {
                (frame.Content as PhoneApplicationPage)?.OnNavigatedFrom(new System.Windows.Navigation.NavigationEventArgs());
                PhoneApplicationService.Current.RaiseClosing();
            });
            Closed = true;
        }
    }
}
