// Stand-in for the Windows Phone SDK (Microsoft.Phone.Tasks, Microsoft.Phone.UserData), not the SDK: called
// members only. Launchers show on the phone what they would do; the chooser and the contact search post their
// answer through the phone's dispatcher.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Phone.Tasks
{
    public enum TaskResult { OK, Cancel }

    public class TaskEventArgs : EventArgs
    {
        public TaskEventArgs(TaskResult taskResult) { TaskResult = taskResult; }
        public TaskResult TaskResult { get; private set; }
    }

    public class PhoneCallTask
    {
        public string PhoneNumber { get; set; }
        public string DisplayName { get; set; }

        public void Show() => WindowsPhone.Phone.ShowLine("call " + PhoneNumber + " (" + DisplayName + ")");
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public void Show() => WindowsPhone.Phone.ShowLine("email to: " + To + "; subject: " + Subject + "; body: " + Body);
    }

    public class WebBrowserTask
    {
        public Uri Uri { get; set; }
        public string URL { get; set; }

        public void Show() => WindowsPhone.Phone.ShowLine("browse " + (Uri?.OriginalString ?? URL));
    }

    /// <summary>Asks the user for a name and saves the number under it in the address book; no name cancels.</summary>
    public class SavePhoneNumberTask
    {
        public string PhoneNumber { get; set; }
        public event EventHandler<TaskEventArgs> Completed;

        public void Show()
        {
            string name = WindowsPhone.Phone.Ask("save " + PhoneNumber + " as (a name, or nothing to cancel):")?.Trim();
            if (!string.IsNullOrEmpty(name))
                WindowsPhone.Phone.AddressBook.Add(new UserData.Contact(name, new[] { PhoneNumber }, null));
            var result = string.IsNullOrEmpty(name) ? TaskResult.Cancel : TaskResult.OK;
            WindowsPhone.Phone.Post(() => Completed?.Invoke(this, new TaskEventArgs(result)));
        }
    }
}

namespace Microsoft.Phone.UserData
{
    public enum FilterKind { None }

    public class ContactPhoneNumber
    {
        public string PhoneNumber { get; internal set; }
    }

    public class Contact
    {
        readonly byte[] picture;

        public Contact(string displayName, IEnumerable<string> phoneNumbers, byte[] picture)
        {
            DisplayName = displayName;
            PhoneNumbers = phoneNumbers.Select(n => new ContactPhoneNumber { PhoneNumber = n }).ToList();
            this.picture = picture;
        }

        public string DisplayName { get; private set; }
        public IEnumerable<ContactPhoneNumber> PhoneNumbers { get; private set; }

        /// <summary>A new stream over the picture at each call, or null.</summary>
        public Stream GetPicture() => picture == null ? null : new MemoryStream(picture, false);
    }

    public class ContactsSearchEventArgs : EventArgs
    {
        internal ContactsSearchEventArgs(IEnumerable<Contact> results) { Results = results; }
        public IEnumerable<Contact> Results { get; private set; }
    }

    public class Contacts
    {
        public event EventHandler<ContactsSearchEventArgs> SearchCompleted;

        /// <summary>With FilterKind.None, posts SearchCompleted with every contact of the address book.</summary>
        public void SearchAsync(string filter, FilterKind filterKind, object state)
        {
            var results = WindowsPhone.Phone.AddressBook.ToList();
            WindowsPhone.Phone.Post(() => SearchCompleted?.Invoke(this, new ContactsSearchEventArgs(results)));
        }
    }
}
