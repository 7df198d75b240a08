/*
 * Code-behind for the receive view; each text change scrolls its text box to the end so the newest
 * text stays visible.
 */
using System.Windows.Controls;

namespace NNServerClientViews.SMS.Controls
{
   public partial class ReceiveCtrl : UserControl
   {
      public ReceiveCtrl()
      {
         InitializeComponent();
      }

      private void OnTextChanged(object sender, TextChangedEventArgs e)
      {
	      (sender as TextBox).ScrollToEnd();
      }
   }
}
