// Stand-in for Microsoft.Phone.Controls.PhoneApplicationFrame of the Windows Phone SDK, which
// can't be had: a WPF NavigationWindow that opens pages by their URI as the phone does.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : NavigationWindow
    {
        public PhoneApplicationFrame()
        {
            Width = 480;
            Height = 800;
            Application.Current.Resources.MergedDictionaries.Add(CreateTheme());
            Navigating += PhoneApplicationFrame_Navigating;
            Navigated += PhoneApplicationFrame_Navigated;
        }

        /// <summary>
        /// Opens the page at a relative URI such as "/Views/Page.xaml?key=value" and hands the
        /// query to it. The page's class stands at the path of its XAML under the app's namespace,
        /// found without regard to case, as the phone finds its pages. The page is navigated to as
        /// an object, so it stays alive on the back stack.
        /// </summary>
        public new bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split(new[] { '?' }, 2);
            string path = parts[0].Substring(0, parts[0].Length - ".xaml".Length).Replace('/', '.');
            Type appType = Application.Current.GetType();
            Type pageType = appType.Assembly.GetType(appType.Namespace + path, true, true);
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(pageType);
            page.NavigationContext = new NavigationContext(parts.Length > 1 ? parts[1] : "");
            page.NavigationService = this;
            return base.Navigate(page);
        }

        /// <summary>
        /// Going back asks the page first, as the phone's back key does.
        /// </summary>
        private void PhoneApplicationFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            PhoneApplicationPage page = Content as PhoneApplicationPage;
            if (e.NavigationMode == NavigationMode.Back && page != null)
            {
                CancelEventArgs backKey = new CancelEventArgs();
                page.OnBackKeyPress(backKey);
                e.Cancel = backKey.Cancel;
            }
        }

        private void PhoneApplicationFrame_Navigated(object sender, NavigationEventArgs e)
        {
            PhoneApplicationPage page = e.Content as PhoneApplicationPage;
            if (page != null)
            {
                page.OnNavigatedTo(e);
            }
        }

        /// <summary>
        /// The phone theme's resources that the pages look up.
        /// </summary>
        private static ResourceDictionary CreateTheme()
        {
            ResourceDictionary theme = new ResourceDictionary();
            theme["PhoneFontFamilyNormal"] = new FontFamily("Segoe UI");
            theme["PhoneFontSizeNormal"] = 20.0;
            theme["PhoneForegroundBrush"] = Brushes.Black;
            theme["PhoneTextNormalStyle"] = CreateTextStyle(20, FontWeights.Normal);
            theme["PhoneTextTitle1Style"] = CreateTextStyle(56, FontWeights.Light);
            theme["PhoneTextLargeStyle"] = CreateTextStyle(32, FontWeights.Normal);
            return theme;
        }

        private static Style CreateTextStyle(double fontSize, FontWeight fontWeight)
        {
            Style style = new Style(typeof(TextBlock));
            style.Setters.Add(new Setter(TextBlock.FontSizeProperty, fontSize));
            style.Setters.Add(new Setter(TextBlock.FontWeightProperty, fontWeight));
            style.Setters.Add(new Setter(TextBlock.MarginProperty, new Thickness(12, 0, 12, 0)));
            return style;
        }
    }
}
