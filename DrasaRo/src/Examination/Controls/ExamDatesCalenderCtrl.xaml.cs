/*
 * Code-behind that only loads the control's XAML; the model fills this control's _dataGrid.
 */
using System.Windows.Controls;

namespace DrasaRo.Examination.Controls
{
    /// <summary>
    /// Interaction logic for ExamDatesCalenderCtrl.xaml
    /// </summary>
    public partial class ExamDatesCalenderCtrl : UserControl
    {
        public ExamDatesCalenderCtrl()
        {
            this.InitializeComponent();
        }
    }
}
