using System.Windows.Controls;

namespace DrasaRo.Profile.Examiners
{
	/// <summary>
	/// Interaction logic for ExaminerContactDetailsCtrl.xaml
	/// </summary>
	public partial class ExaminerContactDetailsCtrl : UserControl
	{
		/// <summary>
		/// Code-behind only loads the XAML layout and adds no logic.
		/// </summary>
		public ExaminerContactDetailsCtrl()
		{
			this.InitializeComponent();

		}
		
	}
}
