/*
 * A window that sizes itself to its content and shows an attendance row's name in bold, as the
 * title too, with its class and profile references and a Close button. The button is marked
 * IsCancel, so Escape clicks it, and that closes the window when it was shown as a dialog; the
 * button has no Click handler of its own.
 */
using System.Windows;
using System.Windows.Controls;
using NNServerClientViews.ClassList.Control;

namespace NNServerClientViews.Profiles
{
    /// <summary>The person of an attendance row: class, profile ref and the week's marks.</summary>
    public class ProfileView : Window
    {
        public ProfileView(AttendanceItem item)
        {
            Title = item.Name;
            SizeToContent = SizeToContent.WidthAndHeight;
            var panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = item.Name, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock { Text = "Class: " + item.ClassRef });
            panel.Children.Add(new TextBlock { Text = "Profile: " + item.PersonRef });
            var close = new Button { Content = "Close", IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right };
            panel.Children.Add(close);
            Content = panel;
        }
    }
}
