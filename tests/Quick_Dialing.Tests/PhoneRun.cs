using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Emulator;
using Quick_Dialing;
using WindowsPhone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quick_Dialing.Tests
{
    /// <summary>Starts the app on the emulated phone, as the README's start command does, and records what the phone shows.</summary>
    static class PhoneRun
    {
        public static readonly List<string> Lines = new List<string>();
        public static readonly Queue<string> Answers = new Queue<string>();

        /// <summary>A new phone when fresh (empty isolated storage); each contact line is name|numbers|picture, bob.png being a picture file.</summary>
        public static EmulatedPhone Start(bool fresh = true, bool light = false, params string[] contacts)
        {
            if (fresh)
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                    store.Remove();
            Lines.Clear();
            Answers.Clear();
            Phone.ShowLine = Lines.Add;
            Phone.Ask = question => Answers.Count > 0 ? Answers.Dequeue() : null;
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllBytes(Path.Combine(folder, "bob.png"), Picture);
            File.WriteAllLines(Path.Combine(folder, "contacts.txt"), contacts);
            var phone = new EmulatedPhone(light, Path.Combine(folder, "contacts.txt"));
            Assert.False(Phone.Closed, string.Join("\n", Lines));
            return phone;
        }

        public static readonly byte[] Picture = { 1, 2, 3, 4, 5 };

        public static MainPage Dialing(this EmulatedPhone phone) => Assert.IsType<MainPage>(phone.Page);

        public static T Get<T>(this EmulatedPhone phone, string name) => (T)phone.Page.FindName(name);

        /// <summary>Runs the user's commands; each must be taken and leave the app running.</summary>
        public static void Do(this EmulatedPhone phone, params string[] commands)
        {
            foreach (var command in commands)
            {
                Assert.Null(phone.Do(command));
                Assert.False(Phone.Closed, string.Join("\n", Lines));
            }
        }

        public static void Dial(this EmulatedPhone phone, string number) => phone.Do(number.Select(c => "tap " + c).ToArray());

        /// <summary>The rows in the app's own database.</summary>
        public static List<Record> Records()
        {
            using (var db = new ToDataContext(ToDataContext.DBConnectionString))
                return db.Records.ToList();
        }
    }
}
