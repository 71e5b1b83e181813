// Stand-in for Tomers.Phone.Controls, a phone control library that no registry serves: its
// NotificationBox is a WPF dialog with one button a command.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Tomers.Phone.Controls
{
    public class NotificationBoxCommand
    {
        internal readonly string Content;
        internal readonly Action Command;

        public NotificationBoxCommand(string content, Action command)
        {
            Content = content;
            Command = command;
        }
    }

    public static class NotificationBox
    {
        /// <summary>
        /// Shows the message and runs the action of the command whose button is chosen.
        /// </summary>
        public static void Show(string title, string message, params NotificationBoxCommand[] commands)
        {
            Window box = new Window { Title = title, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            NotificationBoxCommand chosen = null;
            foreach (NotificationBoxCommand command in commands)
            {
                Button button = new Button { Content = command.Content, Margin = new Thickness(6), MinWidth = 80 };
                button.Click += delegate { chosen = command; box.Close(); };
                buttons.Children.Add(button);
            }
            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = message });
            panel.Children.Add(buttons);
            box.Content = panel;
            box.ShowDialog();
            if (chosen != null)
            {
                chosen.Command();
            }
        }
    }
}
