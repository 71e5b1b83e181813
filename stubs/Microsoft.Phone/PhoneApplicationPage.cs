// Stand-in for Microsoft.Phone.Controls.PhoneApplicationPage of the Windows Phone SDK, which
// can't be had: a WPF Page with the members that the app's pages use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation { Portrait }

    public enum PageOrientation { Portrait }

    /// <summary>
    /// The query string that a page was opened with, its values unescaped as on the phone.
    /// </summary>
    public sealed class NavigationContext
    {
        internal NavigationContext(string query)
        {
            QueryString = new Dictionary<string, string>();
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                QueryString[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
            }
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }

    public class PhoneApplicationPage : Page
    {
        public PhoneApplicationPage()
        {
            NavigationContext = new NavigationContext("");
            // The phone shows the application bar's menu items under the bar; here they are the
            // page's context menu.
            Loaded += delegate { ContextMenu = ApplicationBar == null ? null : ApplicationBar.CreateMenu(); };
        }

        public SupportedPageOrientation SupportedOrientations { get; set; }

        public PageOrientation Orientation { get; set; }

        public ApplicationBar ApplicationBar { get; set; }

        public NavigationContext NavigationContext { get; internal set; }

        /// <summary>
        /// The frame that opened this page; it navigates as the phone does.
        /// </summary>
        public new PhoneApplicationFrame NavigationService { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }
    }
}
