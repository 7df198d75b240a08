/*
 * Code-behind for the class description view: it loads its XAML, and its cell edit-ending handler
 * runs no code.
 */
using System.Windows.Controls;

namespace DrasaRo.AllocateClass.Controls
{
    public partial class ShowClassDescriptionCtrl : UserControl
    {
        public ShowClassDescriptionCtrl()
        {
            InitializeComponent();
        }

        void OnDataGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
        }
    }
}
