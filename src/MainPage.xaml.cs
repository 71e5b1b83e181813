/*
 * Acts as the start page: four button handlers each navigate to another page by relative URI, and
 * on load a message box warns when the app runs as a trial. The constructor also stores a new
 * LicenseInformation in the App's licence field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using MTG_Toolbox_2._0.Views;
using Microsoft.Phone.Marketplace;


namespace MTG_Toolbox_2._0
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
            ((App.Current as App).licence) = new LicenseInformation();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/SearchPageView.xaml", UriKind.Relative));
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/DeckListOverView.xaml", UriKind.Relative));
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The notice depends only on the Marketplace licence, not on any page state.
            if (IsTrial()) {
                MessageBox.Show("MTG Toolbox is running in trial mode.");
            }
        }

        private void PlayButton_click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/PlayView.xaml", UriKind.Relative));
        }

        private void AboutButton_click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/AboutView.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Builds a fresh LicenseInformation on each call instead of reading the instance the
        /// constructor stored in App, so the answer comes straight from the Marketplace licence.
        /// </summary>
        private static bool IsTrial() {
            LicenseInformation licinfo = new LicenseInformation();
            return licinfo.IsTrial();
        }
    }
}
