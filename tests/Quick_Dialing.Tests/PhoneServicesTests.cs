/*
 * Checks the page's use of phone services: contact import and search, calling, saving a new
 * contact, redial and delete on the history tab, contact refresh and the About page. Results are
 * read from three places: the lines the phone showed, the rows in the app's database and the
 * page's bound lists. Answers queued before a command supply the replies to the app's prompts,
 * such as the name to save or ok and cancel.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Quick_Dialing.Resouces;
using SolvaLor;
using WindowsPhone;
using Xunit;

namespace Quick_Dialing.Tests
{
    public class PhoneServicesTests
    {
        /// <summary>
        /// The import keeps Bob's one number, Ann's two and Tri's three, each as a separate person,
        /// and leaves out Many with four numbers, giving six persons.
        /// </summary>
        static readonly string[] Contacts =
        {
            "Bob|5551234|bob.png",
            "Ann|5559876,13800001111",
            "Many|111,222,333,444",
            "Tri|7770001,7770002,7770003",
        };

        static Emulator.EmulatedPhone Start() => PhoneRun.Start(true, false, Contacts);

        [Fact]
        public void FirstStartImportsContactsWithOneToThreeNumbers()
        {
            var phone = Start();
            var persons = phone.Dialing().PersonsList;
            Assert.Equal(new[] { "Bob", "Ann", "Ann", "Tri", "Tri", "Tri" }, persons.Select(p => p.DisplayName));
            Assert.Equal(new[] { "5551234", "5559876", "13800001111", "7770001", "7770002", "7770003" }, persons.Select(p => p.PhoneNumbers));
            // Bob's picture is stored under his name, while a contact without a picture gets the
            // default image.
            Assert.Equal("Images\\Bob.jpg", persons[0].Pic_uri);
            Assert.Equal(MainPage.DefaultImge, persons[1].Pic_uri);
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var picture = store.OpenFile("Images\\Bob.jpg", FileMode.Open))
                Assert.Equal(PhoneRun.Picture.Length, picture.Length);
            using (var db = new ToDataContext(ToDataContext.DBConnectionString))
                Assert.Equal(6, db.Persons.Count());

            // A picture that can't be written under the contact's name leaves the default picture.
            phone = PhoneRun.Start(true, false, "Mom/Dad|4440001|bob.png");
            // The one shown line is the message reporting that failure, and the contact is still
            // imported.
            Assert.StartsWith("message: ", Assert.Single(PhoneRun.Lines));
            Assert.Equal(MainPage.DefaultImge, Assert.Single(phone.Dialing().PersonsList).Pic_uri);
        }

        [Fact]
        public void SearchListsContactsWhoseNumberHoldsTheTextFromThreeCharactersOn()
        {
            var phone = Start();
            var persons = phone.Dialing().PersonsList;
            // Two digits list nobody. From the third digit, persons whose number contains the text
            // are listed: 555 matches Bob and Ann's first number, 5559 matches only Ann, and
            // deleting back to 55 empties the list.
            phone.Dial("55");
            Assert.Empty(persons);
            phone.Dial("5");
            Assert.Equal(new[] { "5551234", "5559876" }, persons.Select(p => p.PhoneNumbers));
            phone.Dial("9");
            Assert.Equal("Ann", Assert.Single(persons).DisplayName);
            phone.Do("tap ImgDele", "tap ImgDele");
            Assert.Empty(persons);
        }

        [Fact]
        public void CallingTheTypedNumberChecksItsLengthAndNamesTheRecord()
        {
            var phone = Start();
            // The two-digit number 12 is refused with NumberError and no call is made. 129 is
            // called and recorded with the number itself as its name.
            phone.Dial("12");
            phone.Do("tap call");
            Assert.Equal(new[] { "message: " + AppResources.NumberError }, PhoneRun.Lines);

            phone.Dial("9");
            phone.Do("tap call");
            Assert.Equal("call 129 (129)", PhoneRun.Lines.Last());
            Assert.Equal("129", Assert.Single(PhoneRun.Records()).PersonName);

            // Bob's call is named after him and shown first in the list, yet the database still
            // holds only the 129 row, because a call to a listed contact is not written yet.
            phone.Do("hold ImgDele");
            phone.Dial("5551234");
            phone.Do("tap call");
            Assert.Equal("call 5551234 (Bob)", PhoneRun.Lines.Last());
            var record = phone.Dialing().RecordsList[0];
            Assert.Equal("Bob", record.Name);
            Assert.Equal("Images\\Bob.jpg", record.Pic_uri);
            Assert.Single(PhoneRun.Records());
        }

        [Fact]
        public void SelectingAListedContactCallsItAndSavesARecord()
        {
            var phone = Start();
            phone.Dial("777");
            // 777 lists Tri's three numbers, so index 1 is 7770002. Selecting it calls at once,
            // writes its row and resets the list's selection to -1.
            phone.Do("select PepleListBox 1");
            Assert.Equal("call 7770002 (Tri)", Assert.Single(PhoneRun.Lines));
            Assert.Equal("7770002", Assert.Single(PhoneRun.Records()).MobileNumber);
            Assert.Equal(-1, phone.Get<System.Windows.Controls.ListBox>("PepleListBox").SelectedIndex);
        }

        [Fact]
        public void SaveAsksForANameAndTellsHowItEnded()
        {
            var phone = Start();
            phone.Dial("12");
            // Save needs three digits, so 12 gives NumberWarning. 123 with the answer Zed adds Zed
            // to the address book; with no answer queued, Ask returns null and the save is
            // reported cancelled.
            phone.Do("tap save");
            Assert.Equal("message: " + AppResources.NumberWarning, PhoneRun.Lines.Last());

            phone.Dial("3");
            PhoneRun.Answers.Enqueue("Zed");
            phone.Do("tap save");
            Assert.Equal("message: " + AppResources.SaveFinish, PhoneRun.Lines.Last());
            Assert.Equal("123", Phone.AddressBook.Single(c => c.DisplayName == "Zed").PhoneNumbers.Single().PhoneNumber);

            phone.Do("tap save");
            Assert.Equal("message: " + AppResources.CancelSave, PhoneRun.Lines.Last());
        }

        [Fact]
        public void RedialFromHistoryAddsANewRecordOnTop()
        {
            var phone = Start();
            phone.Dial("999");
            phone.Do("tap call", "hold ImgDele");
            phone.Dial("888");
            // History is newest first, so index 1 is the earlier 999 call, and redialling it puts
            // a third record on top.
            phone.Do("tap call", "select PivotDialing 1", "select RecordListBox 1");
            Assert.Equal("call 999 (999)", PhoneRun.Lines.Last());
            Assert.Equal(new[] { "999", "888", "999" }, phone.Dialing().RecordsList.Select(r => r.Numbers));
            Assert.Equal(3, PhoneRun.Records().Count);
        }

        [Fact]
        public void DeleteAllAsksFirstAndOnlyWhenThereAreRecords()
        {
            var phone = Start();
            // With no records, delete-all asks nothing, so no line is shown.
            phone.Do("select PivotDialing 1", "appbar " + AppResources.DeleteAllRecord);
            Assert.Empty(PhoneRun.Lines);

            phone.Do("select PivotDialing 0");
            phone.Dial("999");
            phone.Do("tap call", "select PivotDialing 1");
            // The reply cancel keeps the record, and the emptied queue shows that the question was
            // asked.
            PhoneRun.Answers.Enqueue("cancel");
            phone.Do("appbar " + AppResources.DeleteAllRecord);
            Assert.Empty(PhoneRun.Answers);
            Assert.Single(phone.Dialing().RecordsList);
            Assert.Single(PhoneRun.Records());

            PhoneRun.Answers.Enqueue("ok");
            phone.Do("appbar " + AppResources.DeleteAllRecord);
            Assert.Empty(phone.Dialing().RecordsList);
            Assert.Empty(PhoneRun.Records());

            // A call to a listed contact is still pending in the database; it is deleted too.
            phone.Do("select PivotDialing 0", "hold ImgDele");
            phone.Dial("5551234");
            PhoneRun.Answers.Enqueue("ok");
            phone.Do("tap call", "select PivotDialing 1", "appbar " + AppResources.DeleteAllRecord);
            Assert.Empty(PhoneRun.Records());
        }

        [Fact]
        public void UpdateContactsReplacesTheCachedOnesAndShowsTheDialTab()
        {
            var phone = Start();
            // The address book becomes Eve alone; refreshing replaces both the cached persons and
            // their rows and returns to tab 0.
            Phone.AddressBook.Clear();
            Phone.AddressBook.Add(new Microsoft.Phone.UserData.Contact("Eve", new[] { "4440000" }, null));
            phone.Do("select PivotDialing 1", "appbar " + AppResources.SynchContacts);
            Assert.Equal(0, phone.Get<Microsoft.Phone.Controls.Pivot>("PivotDialing").SelectedIndex);
            Assert.Equal("Eve", Assert.Single(phone.Dialing().PersonsList).DisplayName);
            using (var db = new ToDataContext(ToDataContext.DBConnectionString))
                Assert.Equal("4440000", Assert.Single(db.Persons).MobileNumber);
        }

        [Fact]
        public void AboutButtonsComposeOrBrowseAndBackReturns()
        {
            var phone = Start();
            phone.Do("select PivotDialing 1", "appbar " + AppResources.About);
            Assert.IsType<About>(phone.Page);
            // Each tap shows one line in tap order, so index 0 is Share, 3 is Support, 6 is Feed
            // and 9 is Twitter.
            phone.Do("tap Share", "tap Comment", "tap More", "tap Support", "tap Website", "tap Flickr", "tap Feed", "tap YouTube", "tap Facebook", "tap Twitter");
            Assert.Equal(10, PhoneRun.Lines.Count);
            Assert.StartsWith("email to: ; subject: Share Game;", PhoneRun.Lines[0]);
            Assert.Equal("email to: support@appmaker.example; subject: ; body: ", PhoneRun.Lines[3]);
            Assert.Equal("browse http://feeds.feedburner.com/appmaker", PhoneRun.Lines[6]);
            Assert.Equal("browse http://www.twitter.com/appmaker", PhoneRun.Lines[9]);

            phone.Do("back");
            Assert.IsType<MainPage>(phone.Page);
        }
    }
}
