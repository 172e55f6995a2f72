/*
 * Checks how the history tab orders and formats call records. Rows are written straight into the
 * app's database through ToDataContext between two starts, then read back through the page.
 * Expected text is built from AppResources, so the tests follow the resource strings rather than
 * fixed words.
 */
using System;
using System.Linq;
using Quick_Dialing.Resouces;
using Xunit;

namespace Quick_Dialing.Tests
{
    public class HistoryTests
    {
        /// <summary>
        /// Reads the AppResources property named after the day; for example, Monday gives
        /// AppResources.Monday.
        /// </summary>
        static string Weekday(DateTime day) => (string)typeof(AppResources).GetProperty(day.DayOfWeek.ToString()).GetValue(null);

        [Fact]
        public void HistoryListsRecordsNewestFirstWithPictureAndTime()
        {
            // The first start creates the database and stores Bob's picture, which the Bob row's
            // Pic_uri points at; the screen then shows it as a picture of PhoneRun.Picture's
            // length.
            PhoneRun.Start(true, false, "Bob|5551234|bob.png").Close();
            DateTime now = DateTime.Now;
            using (var db = new ToDataContext(ToDataContext.DBConnectionString))
            {
                foreach (var (name, time, picture) in new[] {
                    ("999", new DateTime(2025, 9, 30, 10, 0, 0), "/Images/people_dark.png"),
                    ("888", new DateTime(2026, 1, 5, 9, 0, 0), "/Images/people_dark.png"),
                    ("Bob", now, "Images\\Bob.jpg") })
                    db.Records.InsertOnSubmit(new Record { PersonName = name, MobileNumber = name == "Bob" ? "5551234" : name, Time = time.ToString(), Pic_uri = picture });
                db.SubmitChanges();
            }

            var phone = PhoneRun.Start(fresh: false);
            phone.Do("select PivotDialing 1");
            // Rows are listed newest first: Bob at the current time, then 888, then 999.
            Assert.Equal(new[] { "Bob", "888", "999" }, phone.Dialing().RecordsList.Select(r => r.Name));
            Assert.Contains(
                $"  picture of {PhoneRun.Picture.Length} bytes | Bob | 5551234 | {AppResources.dialout}, {Weekday(now)} {now.ToShortTimeString()}\n" +
                $"  /Images/people_dark.png | 888 | 888 | {AppResources.dialout}, {new DateTime(2026, 1, 5).ToShortDateString()}\n" +
                $"  /Images/people_dark.png | 999 | 999 | {AppResources.dialout}, {new DateTime(2025, 9, 30).ToShortDateString()}\n", phone.Screen());
        }

        [Fact]
        public void TimeShowsTheWeekdayWithinThisWeekElseTheDate()
        {
            // Gives Monday of this week at 08:00. On a Wednesday, DayOfWeek is 3 and (3 + 6) % 7
            // is 2, so two days are taken off; on a Sunday, (0 + 6) % 7 is 6.
            DateTime monday = DateTime.Now.Date.AddDays(-(((int)DateTime.Now.DayOfWeek + 6) % 7)).AddHours(8);
            string Shown(string time) => new DialingRecord(new Record { Time = time, Pic_uri = MainPage.DefaultImge }).Time;

            Assert.Equal(AppResources.dialout + ", " + AppResources.Monday + " " + monday.ToShortTimeString(), Shown(monday.ToString()));
            Assert.Equal(AppResources.dialout + ", " + AppResources.Sunday + " " + monday.AddDays(6).ToShortTimeString(), Shown(monday.AddDays(6).ToString()));
            Assert.Equal(AppResources.dialout + ", " + monday.AddDays(-1).ToShortDateString(), Shown(monday.AddDays(-1).ToString()));
            Assert.Equal(AppResources.dialout + ", " + monday.AddDays(7).ToShortDateString(), Shown(monday.AddDays(7).ToString()));
            // A time that does not parse gives an empty string rather than an exception.
            Assert.Equal("", Shown("not a time"));
        }
    }
}
