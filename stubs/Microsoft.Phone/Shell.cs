// Stand-in for Microsoft.Phone.Shell of the Windows Phone SDK, which can't be had: the system
// tray and the application bar, whose menu items show as the page's context menu.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Shell
{
    public static class SystemTray
    {
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(SystemTray), new PropertyMetadata(true));

        public static bool GetIsVisible(DependencyObject element)
        {
            return (bool)element.GetValue(IsVisibleProperty);
        }

        public static void SetIsVisible(DependencyObject element, bool isVisible)
        {
            element.SetValue(IsVisibleProperty, isVisible);
        }
    }

    public class ApplicationBar
    {
        public ApplicationBar()
        {
            IsVisible = true;
            IsMenuEnabled = true;
            MenuItems = new List<ApplicationBarMenuItem>();
        }

        public bool IsVisible { get; set; }

        public bool IsMenuEnabled { get; set; }

        public IList MenuItems { get; }

        /// <summary>
        /// A menu with one entry a menu item, or none when the bar or its menu is off.
        /// </summary>
        internal ContextMenu CreateMenu()
        {
            if (!IsVisible || !IsMenuEnabled)
            {
                return null;
            }
            ContextMenu menu = new ContextMenu();
            foreach (ApplicationBarMenuItem item in MenuItems)
            {
                MenuItem menuItem = new MenuItem { Header = item.Text };
                menuItem.Click += item.MenuItem_Click;
                menu.Items.Add(menuItem);
            }
            return menu;
        }
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }

        public event EventHandler Click;

        internal void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }
    }
}
