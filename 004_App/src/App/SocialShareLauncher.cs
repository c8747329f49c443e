/*
 * Builds a share URL from two enum values and an optional extra object, then passes it to
 * LinkOpener to open.
 */
namespace App {
    public sealed class SocialShareLauncher {
        private const string SocialUrl = "http://share.example/social/?";

        public SocialShareLauncher() {
        }

        /// <summary>
        /// Both enums go into the query as integers, and a null additionalInfo becomes an empty
        /// string.
        /// </summary>
        public static void ShareToNetwork(HotKeyModifier network, ViewState app, object additionalInfo = null) =>
            LinkOpener.Open(string.Format("{0}network={1}&app={2}&additional={3}", SocialUrl, (int)network, (int)app, additionalInfo));
    }
}
