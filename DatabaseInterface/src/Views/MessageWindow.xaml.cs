/*
 * Non-modal status window with a message text and an optional progress bar. The static helpers
 * create, own and show the window and then return it, so callers can update the text or the bar
 * while they keep working. Each update pumps the dispatcher with DispatchService.DoEvents so the
 * change is drawn right away.
 */
using NNViewModel;

namespace DatabaseInterface.Views
{
    /// <summary>
    /// Interaction logic for MessageWindow.xaml
    /// </summary>
    public partial class MessageWindow : System.Windows.Window
    {
        public MessageWindow()
        {
            InitializeComponent();
            // The bar stays hidden unless ShowProgressBarView reveals it.
            pBar.Visibility = System.Windows.Visibility.Collapsed;
        }

        public static MessageWindow ShowMessageView(string msg)
        {
            var window = new MessageWindow
            {
                Owner = System.Windows.Application.Current.MainWindow,
                Topmost = true
            };

            window.ShowMessage(msg);
            window.Show();

            // Pumps pending messages so the window paints before the caller goes on with its work.
            DispatchService.DoEvents();
            return window;
        }

        public static MessageWindow ShowProgressBarView(string msg, int maxValue)
        {
            var window = ShowMessageView(msg);

            window.pBar.Visibility = System.Windows.Visibility.Visible;
            window.pBar.Maximum = maxValue;
            // Progress starts at 1 of maxValue, and each IncrementProgressBar adds one.
            window.pBar.Value = 1;
            window.pBar.Visibility = System.Windows.Visibility.Visible;

            return window;
        }

        public void ShowMessage(string msg)
        {
            Lbl.Text = msg;
            DispatchService.DoEvents();
        }
        public void ShowMessage(string msg, double value)
        {
            pBar.Value = value;
            ShowMessage(msg);
        }

        public void IncrementProgressBar()
        {
            pBar.Value += 1;
            DispatchService.DoEvents();
        }
    }
}
