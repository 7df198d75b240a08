/*
 * Code-behind for the send view; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using NNViewModel;

namespace NNServerClientViews.SMS.Controls
{
	public partial class SendCtrl : UserControl
	{
		public SendCtrl()
		{
			InitializeComponent();
		}

	}
}
