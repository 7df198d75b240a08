/*
 * Code-behind for the SMS window; it only loads its XAML layout.
 */
using System.Windows;

namespace DrasaRo.SMSText
{
    public partial class SMSTextView : Window
    {
        public SMSTextView()
        {
            InitializeComponent();
        }
    }
}
