using System.Windows.Controls;

namespace DrasaRo.Profile.Common
{
    /// <summary>
    /// A section of a profile, bound to the profile screen's fields.
    /// </summary>
    public partial class StudentContactDetailsCtrl : UserControl
    {
        public StudentContactDetailsCtrl()
        {
            InitializeComponent();
        }
    }
}
