/*
 * Lays out an exam planner grid for one exam date, holding a database context and a dictionary of
 * assessment lists keyed by string. Columns are added in code: template columns draw each cell as
 * a PlannerColumnCtrl bound to a row property, and text columns show a bound value directly.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DatabaseInterface;
using SelnoNor.Calendar;
using SelnoNor.Exams;

namespace DrasaRo.Exams.Planner
{
    public partial class ExamPlannerView : UserControl
    {
        private IDatabaseContext _db;
        private AcademicDates _examDate;
        private Dictionary<string, List<AssesmentContent>> _assesmentDic;

        public ExamPlannerView()
        {
            InitializeComponent();
            // Created here so the dictionary is never null, since the other constructor chains to
            // this one first.
            _assesmentDic = new Dictionary<string, List<AssesmentContent>>();
        }
        public ExamPlannerView(IDatabaseContext db, AcademicDates examDate, Dictionary<string, List<AssesmentContent>> assesmentDic) : this()
        {
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        

        private void AddDataGridColumn(string header, string binding, int width, bool readOnly)
        {
            var dataTemplate = new DataTemplate();
            // Each cell gets its own PlannerColumnCtrl whose DataContext is the row property named
            // by binding, so that property has to hold the cell's view model.
            var factory = new FrameworkElementFactory(typeof(PlannerColumnCtrl));
            factory.SetBinding(PlannerColumnCtrl.DataContextProperty, new Binding(binding));
            dataTemplate.VisualTree = factory;

            var label = new Label()
            {
                FontSize = 18, 
                Content = header,
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center,
            };
            _dataGrid.Columns.Add(new DataGridTemplateColumn()
            {
                Header = label,
                CellTemplate = dataTemplate,
                IsReadOnly = readOnly
            });
        }

        private void AddTextColumn(string header, string binding, int width, bool readOnly)
        {
            var dataGridTextColumn = new DataGridTextColumn();
            var textBinding = new Binding(binding);
            dataGridTextColumn.Binding = textBinding;
            dataGridTextColumn.Header = header;
            // Only a positive width is applied, and the binding path is used exactly as given,
            // keeping its case.
            if (width > 0)
            {
                dataGridTextColumn.Width = width;
            }
            dataGridTextColumn.IsReadOnly = readOnly;
            _dataGrid.Columns.Add(dataGridTextColumn);
        }
        
    }
}
