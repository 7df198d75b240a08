using System.Windows.Controls;

namespace DrasaRo.Profile.Examiners
{
	/// <summary>
	/// Interaction logic for DBSDetailsCtrl.xaml
	/// </summary>
	public partial class DBSDetailsCtrl : UserControl
	{
		/// <summary>
		/// Code-behind only loads the XAML layout and adds no logic.
		/// </summary>
		public DBSDetailsCtrl()
		{
			this.InitializeComponent();
		}
	}
}
