/*
 * Wraps the marks-sheet markup and binds it to the skin view model handed to the constructor,
 * which becomes its data context.
 */
using System.Windows.Controls;
using NNSkinEditor;

namespace DrasaRo.Examination.Controls
{
    /// <summary>The A4 marks sheet of an AssesmentDefaultCtrlModel.</summary>
    public partial class AssesmentDefaultCtrl : UserControl
    {
        public AssesmentDefaultCtrl(ISkinViewModel model)
        {
            InitializeComponent();
            DataContext = model;
        }
    }
}
