/*
 * Builds a display-ready contact from a Person record by copying its name, mobile number and
 * picture path, then loading the picture either from the app's default image or from a file in the
 * application's isolated storage.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;
using System.IO.IsolatedStorage;

namespace Quick_Dialing
{
    //联系人实体类
    public class PersonEntity
    {
        public PersonEntity() { }

        //联系人初始化
        public PersonEntity(Person pe)
        {
            //名字赋值
            DisplayName = pe.PersonName;
            //号码赋值
            PhoneNumbers = pe.MobileNumber;

            //数据库头像路径赋值
            Pic_uri = pe.Pic_uri;

            //通过Pic_uri路径下存储的图片字符串赋值头像
            if (pe.Pic_uri.Contains("Images/people"))
            {
                // A path containing "Images/people" gets the shared default image, so only custom
                // pictures are read from storage.
                Picture = new BitmapImage(new Uri(MainPage.DefaultImge, UriKind.Relative));
            }
            else
            {
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(pe.Pic_uri, System.IO.FileMode.Open, store))
                    {
                        //绑定BitmapImage对象
                        Picture = new BitmapImage();
                        // SetSource reads the stream here, inside both using blocks, before the
                        // stream and store are disposed.
                        Picture.SetSource(fileStream);

                    }
                }
            }
        }

        //电话
        public string PhoneNumbers { get; set; }
        //显示的名称
        public string DisplayName { get; set; }
        //邮箱
        public string EmailAddresses { get; set; }
        //显示的头像
        public BitmapImage Picture { get; set; }
        //头像路径
        public string Pic_uri { get; set; }
    }
}
