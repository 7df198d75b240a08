/*
 * Code-behind for the course description control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace DrasaRo.Syllabus.Controls
{
    public partial class CourseDescriptionCtrl : UserControl
    {
        public CourseDescriptionCtrl()
        {
            InitializeComponent();
        }
    }
}
