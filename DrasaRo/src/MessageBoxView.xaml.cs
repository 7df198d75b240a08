using System.Windows;

namespace DrasaRo
{
    /// <summary>
    /// Interaction logic for MessageBoxView.xaml
    /// </summary>
    public partial class MessageBoxView : Window
    {
        /// <summary>
        /// The one open message window. ShowMessage reuses it, and CloseMessage clears it.
        /// </summary>
        public static MessageBoxView _this;

        public MessageBoxView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the first call creates the window, owned by the main window. Later calls just
        /// replace the text.
        /// </summary>
        public static void ShowMessage(string message)
        {
            if (_this == null)
            {
                _this = new MessageBoxView();
                _this.Owner = Application.Current.MainWindow;
                _this.Message.Text = message;
                _this.Show();
            }
            else
            {
                _this.Message.Text = message;
            }
        }

        public static void CloseMessage()
        {
            _this?.Close();
            _this = null;
        }

        /// <summary>
        /// A window closed with its own close button is forgotten too, so the next message opens a
        /// new one.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            base.OnClosed(e);
            if (_this == this)
                _this = null;
        }
    }
}
