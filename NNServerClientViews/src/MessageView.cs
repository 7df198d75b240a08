/*
 * Keeps one shared tool window for loading messages. ShowMessage creates and shows it on first
 * use, owned by the main window, and later calls only replace its text. HideMessage closes it and
 * clears the static field, so the next ShowMessage builds a fresh window, since WPF cannot show a
 * closed window again.
 */
using System.Windows;
using System.Windows.Controls;

namespace NNServerClientViews
{
    /// <summary>A small window that tells the user what is loading.</summary>
    public class MessageView : Window
    {
        static MessageView _this;
        readonly TextBlock _text = new TextBlock { Margin = new Thickness(10), MinWidth = 200 };

        MessageView()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStyle = WindowStyle.ToolWindow;
            Content = _text;
        }

        public static void ShowMessage(string message)
        {
            if (_this == null)
            {
                _this = new MessageView { Owner = Application.Current.MainWindow };
                _this.Show();
            }
            _this._text.Text = message;
        }

        public static void HideMessage()
        {
            _this?.Close();
            _this = null;
        }
    }
}
