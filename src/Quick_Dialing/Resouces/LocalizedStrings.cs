/*
 * Gives every LocalizedStrings instance the same static AppResources object.
 */
using Quick_Dialing.Resouces;

namespace Quick_Dialing.Resouces {
    public class LocalizedStrings {
        private static AppResources rs = new AppResources();

        public AppResources Rs {
            get { return rs; }
        }
    }
}
