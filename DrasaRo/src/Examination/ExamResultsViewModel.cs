/*
 * Drives the exam results window: the user picks an academic year, that year's class tree comes
 * from the ClassExaminations cache, and the selected node's name and view are shown. Loading
 * clears the cache and the shared layouts before the year is set, so the first year's tree is
 * built fresh. A year seen before reuses its cached nodes and their unsaved edits. Apply saves
 * changed nodes across every cached year, and idle polling keeps the Apply button in step.
 */
using DatabaseInterface;
using SelnoNor;
using SelnoNor.Calendar;
using NNPrinter;
using NNViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DrasaRo.Examination
{
    public class ExamResultsViewModel : WindowViewModel
    {
        public ExamResultsViewModel()
        {
            PreviewCommand = new Command(PreviewCommandExecute);
           
        }

        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
            // Default heading; once a node is selected it becomes that node's name.
            SyllabusName = "Exam times not defined";
            // Must run before the year is set, or the cache would hand back trees and layouts from
            // an earlier window.
            ClassExaminations.Reset();
            // Handled in NotifyPropertyChanged, where a change of year builds or fetches that
            // year's tree.
            AcademicYearRef = MadresahDatabaseFactory.AcademicYearRef;
            AcademicYearList = new ObservableCollection<string>(AcademicYears.AcademicYearList(DateTime.Now.Year));
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            // ApplyData is left untouched until a node has been selected.
            if (ExamsNode == null) return;
            // HasChanged covers every cached year, so edits made under a year no longer shown keep
            // Apply enabled.
            ApplyData = ClassExaminations.HasChanged;
            ApplyCommand.RaiseCanExecute();
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            switch (info)
            {
                case "AcademicYearRef":
                    // The collection is new each time, but the nodes come from the per-year cache,
                    // so switching back shows the same nodes with their edits.
                    ExamsNodes = new ObservableCollection<IExamTreeNode>(ClassExaminations.Initialize(AcademicYearRef));
                    if(ExamsNodes.Count > 0)
                    {
                        // Selecting the first class raises the ExamsNode case, which fills the
                        // heading and the view.
                        ExamsNode = ExamsNodes.FirstOrDefault();
                        return;
                    }
                    break;
                case "ExamsNode":
                    SyllabusName = ExamsNode?.Name;
                    // Reading a node's View loads that node's data into its shared layout: a class
                    // node shows the class, a date node its class, a sheet node its sheets.
                    SelectedPrinter = ExamsNode?.View;
                    break;
                default:
                    break;
            }
        }

        protected override bool ApplyCanExecute(object parameter)
        {
            // The base check is not consulted here.
            return ApplyData;
        }

        protected override void ApplyExecute(object parameter)
        {
            // Saves every changed node of every cached year before the base handling runs.
            ClassExaminations.Apply();
            base.ApplyExecute(parameter);
        }

        public Command PreviewCommand { get; set; }

        public void PreviewCommandExecute(object parameter)
        {
            // ExamsNode must be set. Exceptions from showing the preview are swallowed. The preview
            // gets a view of its own over the same view model, so the sheet stays on this window.
            var layout = ExamsNode is AssesmentSheetTreeNode ? AssesmentSheetTreeNode.Model : AllocatedClassTreeRootNode.Model;
            var preview = new PrintPreview(new DocumentElement[] { new DocumentElement(layout.NewView()) }, PageLayout.A4s, 90);
            try
            {
                // The command parameter becomes the owner; any parameter that is not a Window
                // leaves the preview without one.
                preview.Owner = parameter as Window;
                preview.ShowDialog();
            }
            catch { }
            finally { preview = null; }
        }

        public ObservableCollection<string> AcademicYearList
        {
            get { return GetValue<ObservableCollection<string>>("AcademicYearList"); }
            set { SetValue<ObservableCollection<string>>("AcademicYearList", value); }
        }
        public string AcademicYearRef
        {
            get { return Getstring("AcademicYearRef"); }
            set { SetValue<string>("AcademicYearRef", value); }
        }
        public string SyllabusName
        {
            get { return Getstring("SyllabusName"); }
            set { SetValue<string>("SyllabusName", value); }
        }
        public ObservableCollection<IExamTreeNode> ExamsNodes
        {
            get { return GetValue<ObservableCollection<IExamTreeNode>>("ExamsNodes"); }
            set { SetValue<ObservableCollection<IExamTreeNode>>("ExamsNodes", value); }
        }
        public IExamTreeNode ExamsNode
        {
            get { return GetValue<IExamTreeNode>("ExamsNode"); }
            set { SetValue<IExamTreeNode>("ExamsNode", value); }
        }
        public ObservableCollection<object> SelectedView
        {
            get { return GetValue<ObservableCollection<object>>("SelectedView"); }
            set { SetValue<ObservableCollection<object>>("SelectedView", value); }
        }
        public object SelectedPrinter
        {
            get { return GetValue<object>("SelectedPrinter"); }
            set { SetValue<object>("SelectedPrinter", value); }
        }
    }
}
