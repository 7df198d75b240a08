using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Exams.Setup.Views
{
    /// <summary>
    /// A text column that centres its cells and, while a cell is being edited, lets through only
    /// typed input that parses as an integer.
    /// </summary>
    public class DataGridNumericColumn : DataGridTextColumn
    {
        public DataGridNumericColumn(TextAlignment a)
        {
            // Align the column
            Align(a);
        }

        private void Align(TextAlignment a)
        {
            Style e = new Style();
            e.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, a));
            this.CellStyle = e;
        }

        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            // The "editing element" is a TextBox - so wire up the PreviewTextInput
            var e = editingElement as TextBox;
            // The handler is attached each time a cell enters edit mode.
            e.PreviewTextInput += OnPreviewTextInput;
            return base.PrepareCellForEdit(editingElement, editingEventArgs);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // If we don't get a number then mark the event as handled...
            int ir = 0;
            // Each piece of typed text is parsed on its own, so characters such as "." or "-" are
            // rejected and only digits get through.
            if (!(int.TryParse(e.Text, out ir)))
            {
                e.Handled = true;
            }   
        }
    }
}
