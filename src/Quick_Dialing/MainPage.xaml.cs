/*
 * Drives a dialer page where a number pad filters contacts cached in a local database. Each call
 * placed from the pad, from a matched contact or from an earlier record is logged as a record,
 * both in the database and in an on-screen list. On construction, if the Persons table has no
 * rows, the phone's contacts are searched asynchronously, and searchPeple_SearchCompleted stores
 * one Person row per phone number for contacts with one to three numbers. One ToDataContext
 * instance is shared by every handler: inserts are queued with InsertOnSubmit and written at the
 * next SubmitChanges, which OnNavigatedFrom also issues. The application bar appears only on the
 * records pivot item and offers deleting all records, re-importing contacts and an About page.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.UserData;
using System.IO.IsolatedStorage;
using System.IO;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace Quick_Dialing
{
    public partial class MainPage : PhoneApplicationPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Placeholder picture path for persons and records that have no picture of their own.
        /// InitializeAppBar overwrites it with the dark or light variant to match the theme. The
        /// value is copied into Pic_uri when a row is built, so rows already stored keep the path
        /// that was current at that moment.
        /// </summary>
        public static string DefaultImge = "/Images/people_dark.png"; //默认源 
        /*数据库*/
        private ToDataContext toDoDB;
        /// <summary>
        /// The setter raises PropertyChanged only when a different collection instance is assigned;
        /// changes to items are reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<PersonEntity> PersonsList// 联系人 
        {
            get { return _personsList; }
            set
            {
                if (_personsList != value)
                {
                    _personsList = value;
                    NotifyPropertyChanged("PersonsList");
                }
            }
        }
        /// <summary>
        /// The newest record sits at index 0, because LoadRecord orders by descending RecordID and
        /// every new call is inserted at position 0.
        /// </summary>
        public ObservableCollection<DialingRecord> RecordsList// 记录 
        {
            get { return _recordsList; }
            set
            {
                if (_recordsList != value)
                {
                    _recordsList = value;
                    NotifyPropertyChanged("RecordsList");
                }
            }
        }
        private ObservableCollection<PersonEntity> _personsList; //拨号盘联系人和搜索联系人 
        /// <summary>
        /// This is a public field, so assigning it directly skips the PropertyChanged notification
        /// that the RecordsList setter raises.
        /// </summary>
        public ObservableCollection<DialingRecord> _recordsList; //拨号记录 
        /*保存电话*/
        private SavePhoneNumberTask savePhoneTask;
        /// <summary>
        /// Each LoadCotacts call replaces this with a new Contacts object and attaches the
        /// completion handler to it.
        /// </summary>
        private Contacts searchPeple;//搜索联系人类 
        private bool isUpdateContacts;//是否更新联系人 
        /*导航栏按钮*/
        private ApplicationBarIconButton AppBarDeleteAll;
        private ApplicationBarMenuItem AppBarAbout;
        private ApplicationBarMenuItem AppBarUpdateContacts;
        // 实现接口INotifyPropertyChanged 
        public event PropertyChangedEventHandler PropertyChanged;// 接口中声明的事件 
        /// <summary>
        /// The null check skips raising the event when no listener is attached.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName) // 将改变通知application数据Model 
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public MainPage()
        {
            InitializeComponent();
            // The loading panel starts hidden and is shown below only when an import runs.
            // LoadCotacts returns immediately, and searchPeple_SearchCompleted hides the panel
            // again.
            ProcStackp.Visibility = System.Windows.Visibility.Collapsed;

            /** 保存电话任务 */
            savePhoneTask = new SavePhoneNumberTask();
            // The handler is attached once here, so every later Show of this task reports back
            // through savePhoneTask_Completed.
            savePhoneTask.Completed += new EventHandler<TaskEventArgs>(savePhoneTask_Completed);

            //数据库 
            toDoDB = new ToDataContext(ToDataContext.DBConnectionString);
            //更新联系人 
            if ((from todo in toDoDB.Persons select todo).Take(1).Count() == 0)
            {
                // The query above only checks whether at least one Person row exists. An empty
                // table, for example on first start, triggers the contact import and shows the
                // loading panel with its text.
                ProcStackp.Visibility = System.Windows.Visibility.Visible;
                LoadTbk.Text = Resouces.AppResources.TextBlockLoadContacts;
                LoadCotacts();//加载联系人 
            }
            InitializeAppBar();//底部导航 
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Each navigation to the page replaces both collections with empty ones and rebinds
            // the list boxes, so items in the previous collections are no longer shown. Records
            // are refilled by LoadRecord.
            PersonsList = new ObservableCollection<PersonEntity>();
            RecordsList = new ObservableCollection<DialingRecord>();

            PepleListBox.ItemsSource = PersonsList;//绑定联系人列表 
            RecordListBox.ItemsSource = RecordsList;//绑定记录列表 
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Writes any inserts that are still queued before the page is left, such as the record
            // from the matched-contact path of btnCall_Click, which does not submit.
            toDoDB.SubmitChanges();
            base.OnNavigatedFrom(e);
        }
        //页面加载时添加 
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            LoadRecord();//加载记录 
        }
        //初始化导航栏 
        private void InitializeAppBar()
        {
            //检测主题 
            this.ApplicationBar = new ApplicationBar();//创建ApplicationBar 
            this.ApplicationBar.IsMenuEnabled = true; //启用ApplicationBar上的菜单按钮 
            // The bar starts hidden; PivotDialing_SelectionChanged shows it only on the records
            // pivot item.
            this.ApplicationBar.IsVisible = false;  //隐藏ApplicationBar 
            this.ApplicationBar.Opacity = 1.0; //将不透明度设置为100% 
            // PhoneLightThemeVisibility is Visible only under the light theme. The else branch
            // swaps in light images and an R 232, G 255, B 255 background, while the dark theme
            // keeps the dark images and an R 40, G 40, B 40 background.
            Visibility visibility = (Visibility)Resources["PhoneLightThemeVisibility"]; //是否夜间模式 
            if (visibility != Visibility.Visible)//如果不是夜间模式就应用这个主题 
            {
                DefaultImge = "/Images/people_dark.png";
                KeyBordSp.Background = new SolidColorBrush(new System.Windows.Media.Color() { A = 255, B = 40, G = 40, R = 40 });
                stpBottom.Background = new SolidColorBrush(new System.Windows.Media.Color() { A = 255, B = 40, G = 40, R = 40 });
            }
            else
            {//改图片 
                ImgDele.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/backspace_light.png", UriKind.Relative));
                DefaultImge = "/Images/people_light.png";
                KeyBordImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/keyboard_light.png", UriKind.Relative));
                KeyBordSp.Background = new SolidColorBrush(new System.Windows.Media.Color() { A = 255, B = 255, G = 255, R = 232 });
                stpBottom.Background = new SolidColorBrush(new System.Windows.Media.Color() { A = 255, B = 255, G = 255, R = 232 });
            }
            //添加导航按钮 
            AppBarDeleteAll = new ApplicationBarIconButton(new Uri("Images/appbar.delete.rest.png", UriKind.Relative));
            AppBarDeleteAll.Text = Resouces.AppResources.DeleteAllRecord; //删除所有记录 
            AppBarDeleteAll.Click += new EventHandler(AppBarDeleteAll_Click);
            AppBarDeleteAll.IsEnabled = true;

            AppBarUpdateContacts = new ApplicationBarMenuItem(Resouces.AppResources.SynchContacts);//同步联系人 
            AppBarUpdateContacts.Click += new EventHandler(AppBarUpdateContacts_Click);
            AppBarUpdateContacts.IsEnabled = true;

            AppBarAbout = new ApplicationBarMenuItem(Resouces.AppResources.About);//应用程序菜单栏 关于 
            AppBarAbout.Click += new EventHandler(AppBarAbout_Click);
            AppBarAbout.IsEnabled = true;
            //将按钮加入导航 
            this.ApplicationBar.Buttons.Add(AppBarDeleteAll);
            this.ApplicationBar.MenuItems.Add(AppBarUpdateContacts);
            this.ApplicationBar.MenuItems.Add(AppBarAbout);
        }
        //点击更新联系人 
        private void AppBarUpdateContacts_Click(object sender, EventArgs e)
        {
            // Every stored Person row is queued for deletion, the list is cleared, and the deletes
            // are submitted before LoadCotacts starts a new search. This keeps the fresh rows from
            // mixing with old ones. The panel shown here is hidden again by
            // searchPeple_SearchCompleted.
            ProcStackp.Visibility = System.Windows.Visibility.Visible;
            isUpdateContacts = true;//更新联系人 
            foreach (Person p in from p in toDoDB.Persons select p)//将数据库中的所有联系人删除 
            {
                toDoDB.Persons.DeleteOnSubmit(p);
            }
            PersonsList.Clear();//清除拨号盘联系人 
            toDoDB.SubmitChanges();
            LoadCotacts();
        }
        //关于 
        private void AppBarAbout_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Quick Dialing;component/About.xaml", UriKind.Relative));
        }
        //删除所有记录 
        private void AppBarDeleteAll_Click(object sender, EventArgs e)
        {
            // The && stops the confirmation box from appearing when the shown list is empty. The
            // delete runs only after the user presses OK.
            if (RecordsList.Count > 0 && MessageBoxResult.OK == MessageBox.Show(Resouces.AppResources.MesboxTextDelete, Resouces.AppResources.TitlePrompt, MessageBoxButton.OKCancel))
            {//如果记录大于零并且删除就执行删除方法 
                ProcStackp.Visibility = System.Windows.Visibility.Visible;
                LoadTbk.Text = Resouces.AppResources.TextDeleting;
                // Rows are deleted in the database and the list is cleared afterwards, so the
                // screen is emptied only after the deletes were submitted.
                // A call still pending from btnCall_Click is submitted first, so that the query
                // below finds it and it is deleted with the rest.
                toDoDB.SubmitChanges();
                // Queues every Record row in the table, including ones not shown in RecordsList.
                foreach (Record r in from r in toDoDB.Records select r)
                {
                    toDoDB.Records.DeleteOnSubmit(r);
                }
                toDoDB.SubmitChanges();
                RecordsList.Clear();
                ProcStackp.Visibility = System.Windows.Visibility.Collapsed;
                LoadTbk.Text = Resouces.AppResources.TextBlockLoadSyn;
            }
        }
        //搜索联系人完成后的方法 
        void searchPeple_SearchCompleted(object sender, ContactsSearchEventArgs e)
        {
            // Writes each contact's picture into the Images folder of isolated storage and builds
            // Person rows. The folder is created first so that the file stream below has a folder
            // to write into.
            using (IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!isf.DirectoryExists("Images"))
                {
                    isf.CreateDirectory("Images");
                }

                // Declared once and reused for every contact in the loop.
                byte[] data;
                BinaryWriter writer;
                foreach (Microsoft.Phone.UserData.Contact c in e.Results)
                {
                    Stream picture = c.GetPicture();
                    if (picture != null)
                    {//将联系人图片写入 
                        // The buffer is sized to the stream's Length and filled by a single Read
                        // call; the stream is closed before the file is written.
                        data = new byte[picture.Length];
                        picture.Read(data, 0, (int)picture.Length);
                        picture.Close();
                        try
                        {
                            // The file name is built from the display name, so two contacts with
                            // the same name write to the same file, and FileMode.Create lets the
                            // later one replace it.
                            writer = new BinaryWriter(new IsolatedStorageFileStream("Images\\" + c.DisplayName + ".jpg", FileMode.Create, isf));
                            writer.Write(data);
                            writer.Close();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                            // Setting picture to null on a write failure makes the rows below use
                            // DefaultImge instead of a file that was not written.
                            picture = null;
                        }
                    }
                    // Each phone number becomes its own Person row carrying the same name and
                    // picture path. A contact with zero or more than three numbers adds no rows.
                    ContactPhoneNumber[] phoneNumber = c.PhoneNumbers.ToArray();//取出手机号 
                    // This if stands apart from the two-or-one chain below, which cannot match a
                    // count of 3. Numbers keep the order in which PhoneNumbers returns them.
                    if (phoneNumber.Count() == 3)//判断联系人下是否有三个手机号 
                    {//新建临时联系人Person 
                        Person contact = new Person();
                        contact.PersonName = c.DisplayName;
                        contact.MobileNumber = phoneNumber[0].PhoneNumber;
                        // The stored path must match the name used when the picture was written
                        // above. If there is no picture, or it could not be written, the current
                        // placeholder image is used instead.
                        contact.Pic_uri = picture != null ? "Images\\" + c.DisplayName + ".jpg" : DefaultImge;

                        Person contactMobile = new Person();
                        contactMobile.PersonName = c.DisplayName;
                        contactMobile.MobileNumber = phoneNumber[1].PhoneNumber;
                        contactMobile.Pic_uri = picture != null ? "Images\\" + c.DisplayName + ".jpg" : DefaultImge;

                        Person contactWork = new Person();
                        contactWork.PersonName = c.DisplayName;
                        contactWork.MobileNumber = phoneNumber[2].PhoneNumber;
                        contactWork.Pic_uri = picture != null ? "Images\\" + c.DisplayName + ".jpg" : DefaultImge;
                        //创建三个联系人实体BindingPerson 
                        PersonEntity contactE = new PersonEntity(contact);
                        PersonEntity contactMobileE = new PersonEntity(contactMobile);
                        PersonEntity contactWorkE = new PersonEntity(contactWork);
                        //将联系人插入拨号盘 
                        this.PersonsList.Add(contactE);
                        this.PersonsList.Add(contactMobileE);
                        this.PersonsList.Add(contactWorkE);
                        //将临时创建的手机号和Person插入数据 
                        toDoDB.Persons.InsertOnSubmit(contact);
                        toDoDB.Persons.InsertOnSubmit(contactMobile);
                        toDoDB.Persons.InsertOnSubmit(contactWork);
                    }
                    // A contact with two numbers, for example, adds two PersonEntity items to
                    // PersonsList and queues two Person inserts. Nothing is written until the
                    // SubmitChanges after the loop.
                    if (phoneNumber.Count() == 2)//判断联系人下是否有两个手机号 
                    {
                        Person contact = new Person();
                        contact.PersonName = c.DisplayName;
                        contact.MobileNumber = phoneNumber[0].PhoneNumber;
                        contact.Pic_uri = picture != null ? "Images\\" + c.DisplayName + ".jpg" : DefaultImge;

                        Person contactMobile = new Person();
                        contactMobile.PersonName = c.DisplayName;
                        contactMobile.MobileNumber = phoneNumber[1].PhoneNumber;
                        contactMobile.Pic_uri = picture != null ? "Images\\" + c.DisplayName + ".jpg" : DefaultImge;
                        //创建两个联系人实体BindingPerson 
                        PersonEntity contactE = new PersonEntity(contact);
                        PersonEntity contactMobileE = new PersonEntity(contactMobile);
                        //将联系人插入拨号盘 

                        this.PersonsList.Add(contactE);
                        this.PersonsList.Add(contactMobileE);
                        //将临时创建的手机号和Person插入数据 
                        toDoDB.Persons.InsertOnSubmit(contact);
                        toDoDB.Persons.InsertOnSubmit(contactMobile);
                    }
                    else if (phoneNumber.Count() == 1)//判断联系人下只有一个手机号 
                    {
                        Person contact = new Person();
                        contact.PersonName = c.DisplayName;
                        contact.MobileNumber = phoneNumber[0].PhoneNumber;
                        contact.Pic_uri = picture != null ? "Images\\" + c.DisplayName + ".jpg" : DefaultImge;
                        //创建一个联系人到实体BindingPerson 
                        PersonEntity contactE = new PersonEntity(contact);
                        this.PersonsList.Add(contactE);
                        toDoDB.Persons.InsertOnSubmit(contact);
                    }
                }
            }
            // All inserts queued in the loop are written by one SubmitChanges, and then the first
            // pivot item, the pad, is selected.
            ProcStackp.Visibility = System.Windows.Visibility.Collapsed;
            toDoDB.SubmitChanges();//将数据插入数据库 
            PivotDialing.SelectedIndex = 0;
        }
        //加载联系人 
        private void LoadCotacts()
        {//搜索联系人                 
            // An empty filter with FilterKind.None returns every contact. The third argument is
            // only the state object handed back with the completion event.
            searchPeple = new Contacts();
            // A new Contacts object is created on each call, so the handler is attached once per
            // object.
            searchPeple.SearchCompleted += searchPeple_SearchCompleted;//搜索联系人 
            searchPeple.SearchAsync(string.Empty, FilterKind.None, "Contacts");
        }
        //加载记录 
        private void LoadRecord()
        {
            // Appends every stored record to RecordsList without clearing it first.
            // PivotDialing_SelectionChanged calls this only when the list is empty, while the
            // Loaded handler calls it unconditionally.
            LoadTbk.Text = Resouces.AppResources.TextBlockLoadRecord;
            ProcStackp.Visibility = System.Windows.Visibility.Visible;
            // Records come newest first: RecordID grows with each insert, while Time is text that
            // would not sort by date.
            var result = from a in toDoDB.Records orderby a.RecordID descending select a;//倒序排列 

            // Creates the list if it is missing. The rebinding below makes the list box show the
            // instance that was actually filled.
            if (RecordsList == null)
            {
                RecordsList = new ObservableCollection<DialingRecord>();
            }
            foreach (Record item in result)//遍历 
            {
                DialingRecord newRe = new DialingRecord(item);
                this.RecordsList.Add(newRe);

            }
            RecordListBox.ItemsSource = RecordsList;
            ProcStackp.Visibility = System.Windows.Visibility.Collapsed;
            LoadTbk.Text = Resouces.AppResources.TextBlockLoadSyn;
        }
        //拨号 
        private void btnCall_Click(object sender, RoutedEventArgs e)
        {
            // Numbers shorter than three characters are rejected with a message; btnSave_Click
            // uses the same minimum (Length > 2).
            if (TextBoxNumber.Text.Length < 3)//电话号码为空则不拨打 
            {
                MessageBox.Show(Resouces.AppResources.NumberError);
                return;
            }
            PhoneCallTask OutGoingCall = new PhoneCallTask();
            Record r = new Record();
            r.MobileNumber = TextBoxNumber.Text;
            r.Time = DateTime.Now.ToString();
            // This branch runs when no contact is listed under the pad, meaning the typed text
            // matched no stored number. The number is dialed as typed, serves as the record's name
            // with the placeholder picture, and is submitted at once.
            if (PepleListBox.Items.Count == 0)//拨号盘为空时 
            {
                OutGoingCall.DisplayName = TextBoxNumber.Text;
                OutGoingCall.PhoneNumber = TextBoxNumber.Text;
                OutGoingCall.Show();

                r.Pic_uri = DefaultImge;
                r.PersonName = TextBoxNumber.Text;
                r.Time = DateTime.Now.ToString();
                DialingRecord rec = new DialingRecord(r);
                RecordsList.Insert(0, rec);
                toDoDB.Records.InsertOnSubmit(r);               
                toDoDB.SubmitChanges();
                return;
            }
            // Searches the listed contacts for one whose PhoneNumbers equals the typed text
            // exactly. The first such contact supplies the name and picture; otherwise the typed
            // number is used as the name with the placeholder picture.
            IEnumerable<PersonEntity> matches = from p in PersonsList where p.PhoneNumbers.Equals(TextBoxNumber.Text) select p;
            if (matches.Count() == 0)//通过搜索拨号盘中的联系人判断该号码是否在拨号盘中 
            {
                r.Pic_uri = DefaultImge;
                r.PersonName = TextBoxNumber.Text;
            }
            else
            {
                PersonEntity per = matches.First();
                r.PersonName = per.DisplayName;
                r.Pic_uri = per.Pic_uri;
            }
            OutGoingCall.DisplayName = r.PersonName;
            OutGoingCall.PhoneNumber = TextBoxNumber.Text;
            OutGoingCall.Show();
            DialingRecord record = new DialingRecord(r);
            RecordsList.Insert(0, record);
            // Unlike the branch above, this insert is only queued. It reaches the database at the
            // next SubmitChanges, for example in SelectCall, AppBarDeleteAll_Click or
            // OnNavigatedFrom.
            toDoDB.Records.InsertOnSubmit(r);
        }
        //数字按钮事件 
        private void btnNumber_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            // The character is taken from the button's Tag, so each pad button carries its digit
            // or symbol there. Changing Text raises TextChanged, which rebuilds the contact list.
            TextBoxNumber.Text += btn.Tag;
            // Text can still be empty after appending if the Tag is null or empty, so both states
            // of the buttons are handled.
            if (TextBoxNumber.Text == "")//如果拨号框又没有数字，那么保存和拨打按钮不可用 
            {
                btnSave.IsEnabled = false;
                btnCall.IsEnabled = false;
                ImgDele.Visibility = Visibility.Collapsed;
            }
            else //如果有则可用 
            {
                btnSave.IsEnabled = true;
                btnCall.IsEnabled = true;
                ImgDele.Visibility = Visibility.Visible;
            }
        }
        //点击退格图片 
        private void ImgDele_MouseEnter(object sender, MouseEventArgs e)
        {
            // Each MouseEnter on the image removes one character from the end. Once nothing is
            // left, Save and Call are disabled and the image is hidden.
            if (TextBoxNumber.Text.Length > 0)
            {//拨号框所有字符串从0到倒数第二个  
                TextBoxNumber.Text = TextBoxNumber.Text.Substring(0, TextBoxNumber.Text.Length - 1);
            }
            if (TextBoxNumber.Text == "")
            {
                btnSave.IsEnabled = false;
                btnCall.IsEnabled = false;
                ImgDele.Visibility = Visibility.Collapsed;//图片隐藏 
            }
            else
            {
                btnSave.IsEnabled = true;
                btnCall.IsEnabled = true;
            }
        }
        //点击按下删除图片 
        private void ImgDele_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Holding the image clears the whole number at once.
            TextBoxNumber.Text = "";//去除拨号框中的字符串 
            btnSave.IsEnabled = false;
            btnCall.IsEnabled = false;
            ImgDele.Visibility = Visibility.Collapsed;
        }
        //保存拨号盘的电话号码 
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Saving needs at least three characters, the same minimum as dialing. The system save
            // task then takes over and reports back through savePhoneTask_Completed.
            if (TextBoxNumber.Text.Length > 2)
            {
                savePhoneTask.PhoneNumber = TextBoxNumber.Text;
                savePhoneTask.Show();
            }
            else
            {
                MessageBox.Show(Resouces.AppResources.NumberWarning);
            }
        }
        //保存电话号码任务完成后的方法 
        void savePhoneTask_Completed(object sender, TaskEventArgs e)
        {
            // Results other than OK and Cancel show no message.
            if (TaskResult.OK == e.TaskResult)
            {
                MessageBox.Show(Resouces.AppResources.SaveFinish);
            }
            else if (TaskResult.Cancel == e.TaskResult)//取消 
            {
                MessageBox.Show(Resouces.AppResources.CancelSave);
            }
        }
        //拨号框内容发生改变后触发的方法 
        private void TextBoxNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // From three characters on, the list is rebuilt from the database with every Person
            // whose MobileNumber contains the typed text anywhere. For example, typing 123 lists
            // both 1234567 and 9912300. Below three characters the list is simply emptied.
            if (TextBoxNumber.Text.Length > 2)//检索包含拨号框内容的好似联系人 
            {
                try
                {
                    // Cleared first so that matches for the previous text do not remain.
                    PersonsList.Clear();
                    var persons = from re in toDoDB.Persons select re;
                    if (persons == null)
                    {
                        return;
                    }
                    var result = from a in persons where a.MobileNumber.Contains(TextBoxNumber.Text) select a;
                    foreach (var match in result)
                    {
                        PersonEntity person = new PersonEntity(match);
                        PersonsList.Add(person);
                    }
                }
                catch
                {
                    // Any exception during the query is swallowed, leaving PersonsList cleared and
                    // possibly only partly filled.
                    return;
                }
            }
            else
            {
                PersonsList.Clear();//如果拨号框内容为空，那么将搜索出来的联系人清空 
            }
        }
        //搜索拨号列表框联系人选中事件 
        private void PepleListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectCall resets SelectedIndex to -1, which raises this event again; returning here
            // stops that from dialing a second time.
            if (PepleListBox.SelectedIndex == -1)
            {
                return;
            }
            SelectCall();
        }
        //在搜索出的联系人中选择一个联系人后拨打该联系人的电话 
        private void SelectCall()
        {
            // PersonsList is the ItemsSource of PepleListBox, so the selected index addresses the
            // same item.
            PersonEntity p = PersonsList[PepleListBox.SelectedIndex];//获取当前选中的联系人 
            //获取当前联系人的电话 
            PhoneCallTask OutGoingCall = new PhoneCallTask();//拨打电话 
            OutGoingCall.DisplayName = p.DisplayName;
            OutGoingCall.PhoneNumber = p.PhoneNumbers;
            OutGoingCall.Show();
            Record record = new Record();
            record.PersonName = p.DisplayName;
            record.MobileNumber = p.PhoneNumbers;
            record.Time = DateTime.Now.ToString();
            record.Pic_uri = p.Pic_uri;
            DialingRecord rec = new DialingRecord(record);//将电话加入记录 
            RecordsList.Insert(0, rec);
            toDoDB.Records.InsertOnSubmit(record);
            // Resetting both selections lets the same item be tapped again to redial, since
            // SelectionChanged fires only when the selection changes.
            RecordListBox.SelectedIndex = -1;
            PepleListBox.SelectedIndex = -1;
            // Submits at once, together with any insert still queued from btnCall_Click.
            toDoDB.SubmitChanges();//将记录更新到数据库 
        }
        //访问子元素 
        private T FindFirstElementInVisualTree<T>(DependencyObject parentElement) where T : DependencyObject
        {
            // Depth-first search that visits children in order. A child of type T is returned at
            // once; otherwise its subtree is searched before the next sibling. The parent itself
            // is never returned, and a null parent or no match yields default(T).
            if (parentElement == null) return default(T);
            var count = VisualTreeHelper.GetChildrenCount(parentElement);
            if (count == 0)
                return default(T);

            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parentElement, i);

                if (child != null && child is T)
                    return (T)child;
                else
                {
                    var childOfChild = FindFirstElementInVisualTree<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return default(T);
        }

        private void PivotDialing_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 is the records pivot item. Only there is the bar with the delete-all button
            // shown, and records are loaded when the list is still empty.
            if (PivotDialing.SelectedIndex == 1)
            {
                this.ApplicationBar.IsVisible = true;
                if (RecordsList == null || RecordsList.Count == 0)
                {//当记录集合为空时加载记录 
                    // LoadRecord also shows and hides the panel itself, and it runs synchronously,
                    // so the panel is collapsed again before the screen updates.
                    ProcStackp.Visibility = System.Windows.Visibility.Visible;
                    LoadRecord();
                    ProcStackp.Visibility = System.Windows.Visibility.Collapsed;
                }


            }
            else
            {
                this.ApplicationBar.IsVisible = false;//只有当pivot选中下拨号记录面板时ApplicationBar才是可见的 
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        //点下拨号按钮时 
        private void KeyBordImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles the keypad panel. While the keypad is hidden, the contact list and its panel
            // grow from 130 to 600 to fill the freed space, and they shrink back when it returns.
            if (KeyBordSp.Visibility == Visibility.Collapsed)
            {//拨号盘不可见就显示 
                KeyBordSp.Visibility = Visibility.Visible;
                PepleListBox.Height = 130;
                miStactPanel.Height = 130;
            }
            else
            {//拨号盘可见就隐藏 
                KeyBordSp.Visibility = Visibility.Collapsed;
                PepleListBox.Height = 600;
                miStactPanel.Height = 600;
            }
        }
        private void PepleListBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        //记录列表选项改变时触发 
        private void RecordListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Tapping a record redials it and adds a new record at the top, copying name, number
            // and picture and taking the current time; the tapped record stays.
            if (RecordListBox.SelectedIndex != -1)//判断当前值是否选中 
            {
                DialingRecord r = RecordsList[RecordListBox.SelectedIndex];
                PhoneCallTask task = new PhoneCallTask();
                task.DisplayName = r.Name;
                task.PhoneNumber = r.Numbers;
                task.Show();
                Record record = new Record();
                record.MobileNumber = r.Numbers;
                record.Pic_uri = r.Pic_uri;
                record.PersonName = r.Name;
                record.Time = DateTime.Now.ToString();
                DialingRecord rec = new DialingRecord(record);
                RecordsList.Insert(0, rec);//将选择项再插入记录集 
                toDoDB.Records.InsertOnSubmit(record);
                toDoDB.SubmitChanges();
                // Setting -1 raises this event again, which the check at the top ignores, and lets
                // the same record be tapped again.
                RecordListBox.SelectedIndex = -1;
            }
        }
    }
}
