/*
 * Turns a stored Record into a call-log entry ready for display. The constructor copies the
 * number, name, raw time string and picture path, then loads the picture either from MainPage's
 * default image or from a file in the app's isolated storage. The Time getter reformats the stored
 * string on every read into a localized dial-out label: calls in the current Monday-to-Sunday week
 * show a weekday name and clock time, and any other date shows the short date only. ReadTime hands
 * back the raw string unchanged.
 */
using System;
using System.Linq;

using System.Windows.Media.Imaging;
using System.IO;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using Quick_Dialing.Resouces;

namespace Quick_Dialing {
    public class DialingRecord {
        public string numbers;
        private string name;
        private string time;

        public DialingRecord() {
        }

        public DialingRecord(Record rd) {
            Numbers = rd.MobileNumber;
            Name = rd.PersonName;
            Time = rd.Time;
            Pic_uri = rd.Pic_uri;
            // Paths containing "Images/people" get MainPage's default image instead of a storage
            // read. Any other path is opened as an isolated-storage file with FileMode.Open, so
            // that file must already exist or opening it throws.
            if (rd.Pic_uri.Contains("Images/people")) {
                Picture = new BitmapImage(new Uri(MainPage.DefaultImge, UriKind.Relative));
            } else {
                using (IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication()) {
                    using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(rd.Pic_uri, FileMode.Open, fileStorage)) {
                        // SetSource reads the stream while it is still open, before both using
                        // blocks dispose the stream and the store.
                        Picture = new BitmapImage();
                        Picture.SetSource(stream);
                    }
                }
            }
        }

        public string Numbers {
            get { return numbers; }
            set { numbers = value; }
        }

        public string Name {
            get { return name; }
            set { name = value; }
        }

        public string Time {
            set {
                time = value;
            }
            get {
                DateTime newTime;
                // A null or unparsable stored time is caught here and yields an empty string,
                // without even the dial-out prefix.
                try {
                    newTime = DateTime.Parse(time);
                } catch {
                    return "";
                }
                string tempTime = "";
                int x = 0;
                tempTime += Quick_Dialing.Resouces.AppResources.dialout + ", ";
                // Maps today to 1 for Monday through 7 for Sunday, so the week is taken to start
                // on Monday.
                switch (DateTime.Now.DayOfWeek.ToString()) {
                    case "Monday":
                        x = 1;
                        break;
                    case "Tuesday":
                        x = 2;
                        break;
                    case "Wednesday":
                        x = 3;
                        break;
                    case "Thursday":
                        x = 4;
                        break;
                    case "Friday":
                        x = 5;
                        break;
                    case "Saturday":
                        x = 6;
                        break;
                    case "Sunday":
                        x = 7;
                        break;
                }
                // Together with the next check, this accepts only dates strictly between today
                // minus x and today plus 8 minus x, which is the current Monday through Sunday.
                // For example, on a Wednesday x is 3, so the window runs from Monday (today minus
                // 2) to Sunday (today plus 4), including days of this week still to come.
                if (DateTime.Now.Date.AddDays(8 - x) > newTime.Date) {
                    if (DateTime.Now.Date.AddDays(-x) < newTime.Date) {
                        if (newTime.DayOfWeek.ToString() == "Monday") {
                            tempTime += Quick_Dialing.Resouces.AppResources.Monday;
                        } else if (newTime.DayOfWeek.ToString() == "Tuesday") {
                            tempTime += Quick_Dialing.Resouces.AppResources.Tuesday;
                        } else if (newTime.DayOfWeek.ToString() == "Wednesday") {
                            tempTime += Quick_Dialing.Resouces.AppResources.Wednesday;
                        } else if (newTime.DayOfWeek.ToString() == "Thursday") {
                            tempTime += Quick_Dialing.Resouces.AppResources.Thursday;
                        } else if (newTime.DayOfWeek.ToString() == "Friday") {
                            tempTime += Quick_Dialing.Resouces.AppResources.Friday;
                        } else if (newTime.DayOfWeek.ToString() == "Saturday") {
                            tempTime += Quick_Dialing.Resouces.AppResources.Saturday;
                        } else {
                            tempTime += Quick_Dialing.Resouces.AppResources.Sunday;
                        }
                        // The result reads as the dial-out text, a comma, the weekday name and
                        // then the short time.
                        tempTime = tempTime + " " + newTime.ToShortTimeString();
                        return tempTime;
                    }
                }
                // Dates outside the current week show only the short date, with no time of day.
                tempTime += newTime.ToShortDateString();
                return tempTime;
            }
        }
        /// <summary>
        /// Returns the stored string exactly as set, without the parsing and formatting that Time
        /// applies.
        /// </summary>
        public string ReadTime {
            get {
                return time;
            }
        }

        public BitmapImage Picture { get; set; }
        public string Pic_uri { get; set; }
    }
}
