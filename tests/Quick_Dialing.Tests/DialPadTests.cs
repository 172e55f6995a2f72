/*
 * Drives the dialing page on the emulated phone that PhoneRun starts, then checks the named
 * controls after each tap, hold or pivot selection. Controls are fetched by their XAML names
 * through Get, so renaming an x:Name breaks these tests. Starts use empty storage unless fresh:
 * false is passed, which lets a test see what the database kept from an earlier run.
 */
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WindowsPhone;
using Xunit;

namespace Quick_Dialing.Tests
{
    public class DialPadTests
    {
        [Fact]
        public void FirstStartCreatesTheDatabaseAndTheNextStartKeepsItsRows()
        {
            // A fresh start empties isolated storage first, so this database file was created by
            // this start.
            var phone = PhoneRun.Start();
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                Assert.True(store.FileExists("Dial.sdf"));
            Assert.NotNull(phone.Dialing());
            phone.Dial("999");
            phone.Do("tap call");
            phone.Close();

            // With fresh: false, storage is kept, so the row written by the call before Close must
            // come back on the history tab, which is pivot index 1.
            phone = PhoneRun.Start(fresh: false);
            phone.Do("select PivotDialing 1");
            Assert.Equal("999", Assert.Single(phone.Dialing().RecordsList).Numbers);
        }

        [Fact]
        public void KeysTypeTheirTagAndBackspaceDropsOrClears()
        {
            var phone = PhoneRun.Start();
            var number = phone.Get<TextBox>("TextBoxNumber");
            var call = phone.Get<Button>("btnCall");
            var backspace = phone.Get<Image>("ImgDele");
            Assert.False(call.IsEnabled);
            Assert.Equal(Visibility.Collapsed, backspace.Visibility);

            phone.Do("tap 1", "tap *", "tap #", "tap 0");
            Assert.Equal("1*#0", number.Text);
            Assert.True(call.IsEnabled && phone.Get<Button>("btnSave").IsEnabled);
            Assert.Equal(Visibility.Visible, backspace.Visibility);

            // Tapping the backspace image drops the last character. Holding it empties the number,
            // which disables call and save and collapses the image again.
            phone.Do("tap ImgDele");
            Assert.Equal("1*#", number.Text);
            phone.Do("hold ImgDele");
            Assert.Equal("", number.Text);
            Assert.False(call.IsEnabled || phone.Get<Button>("btnSave").IsEnabled);
            Assert.Equal(Visibility.Collapsed, backspace.Visibility);

            phone.Do("tap 7", "tap ImgDele");
            Assert.Equal("", number.Text);
            Assert.False(call.IsEnabled);
            Assert.Equal(Visibility.Collapsed, backspace.Visibility);
        }

        [Fact]
        public void KeyboardImageHidesAndShowsTheKeypad()
        {
            var phone = PhoneRun.Start();
            phone.Do("tap KeyBordImage");
            Assert.Equal(Visibility.Collapsed, phone.Get<StackPanel>("KeyBordSp").Visibility);
            Assert.Equal(600, phone.Get<ListBox>("PepleListBox").Height);
            Assert.Equal(600, phone.Get<StackPanel>("miStactPanel").Height);
            // With one string, this call binds to the phone's own Do rather than PhoneRun's
            // checked extension. Its non-null result shows that the key tap is not taken while the
            // keypad is collapsed.
            Assert.NotNull(phone.Do("tap 1"));

            phone.Do("tap KeyBordImage");
            Assert.Equal(Visibility.Visible, phone.Get<StackPanel>("KeyBordSp").Visibility);
            Assert.Equal(130, phone.Get<ListBox>("PepleListBox").Height);
        }

        [Theory]
        [InlineData(false, "dark", 40)]
        [InlineData(true, "light", 232)]
        public void ThemePicksItsImagesAndKeypadColour(bool light, string theme, byte red)
        {
            var phone = PhoneRun.Start(light: light);
            Assert.Equal("/Images/backspace_" + theme + ".png", ((BitmapImage)phone.Get<Image>("ImgDele").Source).UriSource.OriginalString);
            Assert.Equal("/Images/keyboard_" + theme + ".png", ((BitmapImage)phone.Get<Image>("KeyBordImage").Source).UriSource.OriginalString);
            Assert.Equal(red, ((SolidColorBrush)phone.Get<StackPanel>("KeyBordSp").Background).Color.R);
            Assert.Equal("/Images/people_" + theme + ".png", MainPage.DefaultImge);
        }

        [Fact]
        public void LeavingThePageSubmitsTheCallThatWasPending()
        {
            var phone = PhoneRun.Start(true, false, "Bob|5551234|bob.png");
            phone.Dial("5551234");
            phone.Do("tap call");
            // A call to a listed contact writes no row at once; Bob's row appears only after Close
            // has shut the app.
            Assert.Empty(PhoneRun.Records());

            phone.Close();
            Assert.True(Phone.Closed);
            Assert.Equal("Bob", Assert.Single(PhoneRun.Records()).PersonName);
        }
    }
}
