/*
 * Window that displays text set through its Text property, which reads and writes the _txt
 * control; OnCloseClick simply closes the window.
 */
using System.Windows;

namespace DrasaRo
{
    /// <summary>
    /// Interaction logic for TCPMessageView.xaml
    /// </summary>
    public partial class TCPMessageView : Window
    {
        public TCPMessageView()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return _txt.Text; }
            set { _txt.Text = value;}
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
