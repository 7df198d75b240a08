using System.Windows.Controls;

namespace DrasaRo.Profile.Teachers
{
    /// <summary>
    /// A section of a profile, bound to the profile screen's fields.
    /// </summary>
    public partial class TeacherEmploymentCtrl : UserControl
    {
        public TeacherEmploymentCtrl()
        {
            InitializeComponent();
        }
    }
}
