using System.Windows;

namespace DrasaRo.Exams.Setup
{
	/// <summary>
	/// Interaction logic for ExamSetupView.xaml
	/// </summary>
	public partial class ExamSetupView : Window
	{
		public ExamSetupView()
		{
		}

	}
}
