/*
 * Backs the buttons on the about page. Each click handler builds a launcher task, either an email
 * draft or a browser opened at a fixed web address, and shows it. Each handler wraps its work in a
 * try block with an empty catch, so a failure while creating or showing a task is silently ignored
 * and the page stays as it is. The handlers share no state and can run in any order.
 */
using System;
using System.Windows.Controls;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Controls;

namespace SolvaLor {
    public partial class About : PhoneApplicationPage {
        public About() {
            InitializeComponent();
        }



        /// <summary>
        /// Opens an email draft with a fixed subject and body but no recipient, so the user chooses
        /// who to send it to.
        /// </summary>
        private void ShareThis_Click(object sender, System.Windows.RoutedEventArgs e) {

            try {
                EmailComposeTask emailTask = new EmailComposeTask();
                emailTask.Subject = "Share Game";
                emailTask.Body = "Dear friends, I am now using the Quick Dialing, it is very useful. you can: http://www.appmaker.example looking to play it RALTADOR shop or search for ";

                emailTask.Show();
            } catch (Exception) {
            }

        }

        private void CommentUs_Click(object sender, System.Windows.RoutedEventArgs e) {

            try {
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                // This handler sets the address as a System.Uri object, while several other
                // handlers assign a plain string through URL.
                webBrowserTask.Uri = new Uri("http://www.appmaker.example");
                webBrowserTask.Show();
            } catch (Exception) {
            }
        }

        private void MoreRALTADOR_Click(object sender, System.Windows.RoutedEventArgs e) {

            try {
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.URL = "http://www.appmaker.example";
                webBrowserTask.Show();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Only the recipient is filled in; the subject and body start out empty.
        /// </summary>
        private void Support_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                EmailComposeTask emailComposeTask = new EmailComposeTask();
                emailComposeTask.To = "support@appmaker.example";
                emailComposeTask.Show();
            } catch (Exception) {
            }
        }

        private void Website_Click(object sender, System.Windows.RoutedEventArgs e) {

            try {
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.URL = "http://www.appmaker.example";
                webBrowserTask.Show();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// The rest of the browser handlers differ only in the address they open and in whether
        /// they set it through Uri or URL.
        /// </summary>
        private void Flickr_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {

                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.URL = "http://www.flickr.com/photos/appmaker/";
                webBrowserTask.Show();
            } catch (Exception) {
            }
        }

        private void Feed_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {

                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.Uri = new Uri("http://feeds.feedburner.com/appmaker");
                webBrowserTask.Show();
            } catch (Exception) {
            }
        }

        private void YouTube_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {

                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.URL = "http://www.youtube.com/user/appmaker";
                webBrowserTask.Show();
            } catch (Exception) {
            }
        }

        private void Facebook_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.URL = "http://www.facebook.com/pages/AppMaker/000000000";
                webBrowserTask.Show();
            } catch (Exception) {
            }
        }

        private void Twitter_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.URL = "http://www.twitter.com/appmaker";
                webBrowserTask.Show();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Nothing runs when the page finishes loading, since this handler is empty.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, System.Windows.RoutedEventArgs e) {

        }
    }
}
