/*
 * Code-behind for the SMS window: the constructor that takes a database serializer builds the
 * XAML, then sets a new SMSViewModel over that serializer as the DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using NNTCPInterface;

namespace NNServerClientViews.SMS
{
    /// <summary>
    /// Interaction logic for SMSView.xaml
    /// </summary>
    public partial class SMSView : Window
    {
        public SMSView()
        {
            InitializeComponent();
        }

        public SMSView(IDatabaseSerializer db) : this()
        {
            DataContext = new SMSViewModel(db);
        }

        SMSViewModel ViewModel => DataContext as SMSViewModel;
    }
}
