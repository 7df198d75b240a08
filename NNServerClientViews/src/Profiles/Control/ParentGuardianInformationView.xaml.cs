/*
 * Code-behind that only builds the parent or guardian information control from its XAML.
 */
using System.Windows.Controls;

namespace NNServerClientViews.Profiles.Control
{
    /// <summary>
    /// Interaction logic for ParentGuardianInformationView.xaml
    /// </summary>
    public partial class ParentGuardianInformationView : UserControl
	{
		public ParentGuardianInformationView()
		{
			InitializeComponent();
		}
	}
}
