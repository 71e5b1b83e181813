using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Marketplace;

namespace MTG_Toolbox_2._0
{
    public partial class App : Application
    {
        /// <summary>
        /// Licence information, set by MainPage.
        /// </summary>
        public LicenseInformation licence;

        /// <summary>
        /// Creates the root frame and opens the main page in it.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            PhoneApplicationFrame rootFrame = new PhoneApplicationFrame();
            rootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            rootFrame.Show();
        }
    }
}
