/*
 * Shows an assessment as a data grid whose columns are added in code once the control has loaded.
 * Text columns and numeric columns follow the same rules: an empty header skips the column, and a
 * width is applied only when it is positive. Numeric columns centre their text and, while a cell
 * is being edited, reject typed input that is not a whole number.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SelnoNor.Calendar;
using SelnoNor.Exams;


namespace DrasaRo.Exams.Controls
{
    public partial class AssesmentSheetView : UserControl
    {
        public AssesmentSheetView()
        {
            InitializeComponent();
        }
        public AssesmentSheetView(AcademicDates examDate, AssesmentContent assesment) : this()
        {
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.RedrawDataGrid();
        }

        private void RedrawDataGrid()
        {
        }


        void AddDataGridColumn(string header, string binding, int width, bool readOnly)
        {
            // A null or empty header adds no column, so a caller can pass a blank header to leave
            // a field out.
            if (string.IsNullOrEmpty(header))
                return;

            var dataGridTextColumn = new DataGridTextColumn();
            var textBinding = new Binding(binding);
            dataGridTextColumn.Binding = textBinding;
            dataGridTextColumn.Header = header;
            // Zero or a negative width leaves the column at its default width.
            if (width > 0)
            {
                dataGridTextColumn.Width = width;
            }
            dataGridTextColumn.IsReadOnly = readOnly;
            _dataGrid.Columns.Add(dataGridTextColumn);
        }

        void AddNumericDataGridColumn(string header, string binding, int width, bool readOnly)
        {
            if (string.IsNullOrEmpty(header))
                return;
            var dataGridTextColumn = new DataGridNumericColumn(TextAlignment.Center);
            var textBinding = new Binding(binding);
            dataGridTextColumn.Binding = textBinding;
            dataGridTextColumn.Header = header;
            if (width > 0)
            {
                dataGridTextColumn.Width = width;
            }
            dataGridTextColumn.IsReadOnly = readOnly;
            _dataGrid.Columns.Add(dataGridTextColumn);
        }
    }

    public class DataGridNumericColumn : DataGridTextColumn
    {
        public DataGridNumericColumn(TextAlignment a)
        {
            this.Align(a);
        }

        void Align(TextAlignment a)
        {
            // Centring is done through a new cell style, which replaces any CellStyle the column
            // already had.
            var style = new Style();
            style.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, a));
            this.CellStyle = style;
        }

        /// <summary>
        /// Each time a cell enters edit mode, its editing TextBox gets the digit filter before the
        /// base class prepares it.
        /// </summary>
        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            (editingElement as TextBox).PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(OnPreviewTextInput);
           return base.PrepareCellForEdit(editingElement, editingEventArgs);
        }

        private void OnPreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            int i;
            // Each input chunk must parse as an int on its own: "7" passes, while "a", "." or a
            // lone "-" is marked handled and never reaches the TextBox.
            if (!int.TryParse(e.Text, out i))
            {
                e.Handled = true;
            }
        }
    }
}
