using System.Windows;

namespace CalreNo
{
    /// <summary>
    /// Interaction logic for MessageBoxView.xaml
    /// </summary>
    public partial class MessageBoxView : Window
    {
        /// <summary>
        /// Holds the single open progress window. It is null when none is shown.
        /// </summary>
        public static MessageBoxView _this;
        public MessageBoxView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The open window is reused, so each new message replaces the text instead of opening
        /// another window.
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
                _this.Message.Text = message;
        }

        public static void CloseMessage()
        {
            if (_this != null)
                _this.Close();
            // Cleared because a closed Window cannot be shown again.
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
