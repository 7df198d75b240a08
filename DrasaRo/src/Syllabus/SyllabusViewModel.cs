/*
 * Drives the syllabus window. It holds a SubjectList that Refresh rebuilds from the database,
 * exposes its nodes as CourseSyllabusSubjectNodes, and tracks the selected node. A raised
 * SelectedSyllabus change becomes an UpdateView call, which puts the node's page into
 * SelectedPrinter. Subject commands act on the selected node's CourseSyllabusViewModel, while
 * syllabus commands write to the CourseSyllabuses model and then refresh. Each idle pass
 * recomputes ApplyData and re-queries every command's CanExecute, so the buttons follow the
 * selection and unsaved edits.
 */
using DatabaseInterface;
using SelnoNor.Syllabus;
using DrasaRo.Syllabus.Controls;
using NNPrinter;
using NNViewModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DrasaRo.Syllabus
{
    /// <summary>
    /// View model for SyllabusView.xaml
    /// </summary>
    public class SyllabusViewModel : WindowViewModel
    {
        private SubjectList _subjectList;

        public SyllabusViewModel()
        {
            // AddSyllabusCommand gets no CanExecute check; the others depend on a selection, and
            // DeleteSubjectCommand also needs a selected objective row.
            AddSyllabusCommand = new Command(AddSyllabusCommandExecute);
            DeleteSyllabusCommand = new Command(DeleteSyllabusCommandExecute, SyllabusSelected);
            AddSubjectCommand = new Command(AddSubjectCommandExecute, SyllabusSelected);
            DeleteSubjectCommand = new Command(DeleteSubjectCommandExecute, DeleteSubjectCommandCanExecute);
            PreviewCommand = new Command(PreviewCommandExecute, SyllabusSelected);
        }

        /// <summary>Deleting, adding a subject and previewing need a selected syllabus.</summary>
        private bool SyllabusSelected(object parameter)
        {
            return SelectedSyllabus != null;
        }

        /// <summary>
        /// The list is first built here, selecting the first syllabus; OnWindowClosed removes the
        /// SelectionChanged subscription again.
        /// </summary>
        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
            PropertyCollection.SelectionChanged += OnSelectionChanged;
            Refresh(0);
        }
        protected override void OnWindowClosed(object sender, System.EventArgs e)
        {
            base.OnWindowClosed(sender, e);
            PropertyCollection.SelectionChanged -= OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, PropertyEventArgs e)
        {
        }
        protected override void OnIdle(object sender, System.EventArgs e)
        {
            base.OnIdle(sender, e);
            // Stays false until Refresh has built a list.
            ApplyData = _subjectList?.HasChanged ?? false;
            ApplyCommand.RaiseCanExecute();
            DeleteSubjectCommand.RaiseCanExecute();
            DeleteSyllabusCommand.RaiseCanExecute();
            AddSubjectCommand.RaiseCanExecute();
            PreviewCommand.RaiseCanExecute();
        }
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            // Runs for any raise of SelectedSyllabus, including those from Refresh, so the shown
            // page tracks the selection; a null selection clears it.
            if (info == "SelectedSyllabus")
            {
                UpdateView(SelectedSyllabus);
            }
        }
        protected override bool ApplyCanExecute(object parameter)
        {
            return ApplyData;
        }
        protected override void ApplyExecute(object parameter)
        {
            // Changed roots are saved before the base apply runs.
            _subjectList.Apply();
            base.ApplyExecute(parameter);
        }

        #region AddSyllabusCommand
        public Command AddSyllabusCommand { get; set; }
        public void AddSyllabusCommandExecute(object parameter)
        {
            var courseSyllabuses = DatabaseFactory.Model<CourseSyllabuses>();
            // The ID returned by SetItem is used to find the new node again after the reload.
            var id = courseSyllabuses.SetItem(new CourseSyllabus { SyllabusRef = courseSyllabuses.NewSyllabusRef(), Title = "New Syllabus" });
            // Index -1 rebuilds without selecting. The new syllabus is then selected by ID, and if
            // none matches, the selection becomes null.
            Refresh(-1);
            SelectedSyllabus = CourseSyllabusSubjectNodes.FirstOrDefault(x => x.Course.ID == id);
        }
        #endregion AddSyllabusCommand

        #region DeleteSyllabusCommand
        public Command DeleteSyllabusCommand { get; set; }
        /// <summary>
        /// Requires a selection. The index is taken before deleting, so Refresh selects the node
        /// that moves into that slot. Example: deleting index 2 of 3 leaves 2 nodes, so the last
        /// one, index 1, is selected. A selected child node counts by its syllabus's position.
        /// </summary>
        public void DeleteSyllabusCommandExecute(object parameter)
        {
            if (MessageBox.Show(" Are you sure you want to remove " + SelectedSyllabus.Title + " ?", "Syllabus Details", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            var courseSyllabuses = DatabaseFactory.Model<CourseSyllabuses>();
            int index = CourseSyllabusSubjectNodes.IndexOf(CourseSyllabusSubjectNodes.FirstOrDefault(x => x.Course == SelectedSyllabus.Course));
            // The syllabus's subjects are removed through its view model before the syllabus row
            // itself is deleted.
            SelectedSyllabus.DataContext.DeleteAllSubject();
            courseSyllabuses.DeleteItem(SelectedSyllabus.Course.ID);
            Refresh(index);
        }
        #endregion DeleteSyllabusCommand

        #region AddSubjectCommand
        public Command AddSubjectCommand { get; set; }
        public void AddSubjectCommandExecute(object parameter)
        {
            SelectedSyllabus.DataContext.AddNewSubject();
        }
        #endregion AddSubjectCommand

        #region DeleteSubjectCommand
        public Command DeleteSubjectCommand { get; set; }
        public bool DeleteSubjectCommandCanExecute(object parameter)
        {
            // Returns false when nothing is selected, when the node's view model has not been
            // created yet, or when CourseObjectiveRow is null.
            return SelectedSyllabus?.DataContext?.CourseObjectiveRow != null;
        }
        public void DeleteSubjectCommandExecute(object parameter)
        {
            if (MessageBox.Show(" Are you sure you want to remove " + SelectedSyllabus.DataContext.CourseObjectiveRow.Subject + " ?", "Syllabus Details", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            SelectedSyllabus.DataContext.DeleteSelectedSubject();
        }
        #endregion DeleteSubjectCommand

        #region PreviewCommand
        public Command PreviewCommand { get; set; }
        /// <summary>
        /// Shows both pages of the selected syllabus modally, owned by the window passed as the
        /// command parameter; a parameter that is not a Window leaves no owner. Any exception from
        /// setting the owner or showing the dialog is swallowed.
        /// </summary>
        public void PreviewCommandExecute(object parameter)
        {
            var preview = new PrintPreview(SelectedDocs, PageLayout.A4, 90d);
            try
            {
                preview.Owner = parameter as Window;
                preview.ShowDialog();
            }
            catch
            {
                return;
            }
            finally
            {
                preview = null;
            }
        }

        #endregion PreviewCommand

        public void UpdateView(ICourseSyllabusNode node)
        {
            // View is read twice, and on a root each read builds a new page control.
            SelectedPrinter = node?.View;
            // The edit command shows for every page except the description page; a root's View is
            // always the description page, so selecting a root hides it, while null shows it.
            ShowEditCommand = node?.View is CourseDescriptionCtrl ? Visibility.Collapsed : Visibility.Visible;
        }
        /// <summary>
        /// Rebuilds the list from the database, dropping unsaved edits. An index below 0 selects
        /// nothing, and the previous selection stays; an empty list clears it. An index past the
        /// end selects the last node. Example: with 3 syllabuses, index 5 selects the third.
        /// </summary>
        private void Refresh(int index)
        {
            _subjectList = new SubjectList();
            // Only roots go into the observable collection; children appear through each root's
            // Rows.
            CourseSyllabusSubjectNodes = new ObservableCollection<ICourseSyllabusNode>(_subjectList);
            if (CourseSyllabusSubjectNodes.Count < 1)
                SelectedSyllabus = null;

            if (index < 0 || CourseSyllabusSubjectNodes.Count < 1)
            {
                return;
            }

            if (CourseSyllabusSubjectNodes.Count > index)
            {
                SelectedSyllabus = CourseSyllabusSubjectNodes[index];
            }
            else
            {
                SelectedSyllabus = CourseSyllabusSubjectNodes.LastOrDefault();
            }
        }
        public ObservableCollection<ICourseSyllabusNode> CourseSyllabusSubjectNodes
        {
            get { return GetValue<ObservableCollection<ICourseSyllabusNode>>(); }
            set { SetValue(value); }
        }
        public ICourseSyllabusNode SelectedSyllabus
        {
            get { return GetValue<ICourseSyllabusNode>(); }
            set { SetValue(value); }
        }
        public object SelectedPrinter
        {
            get { return GetValue<object>(); }
            set { SetValue(value); }
        }
        public Visibility ShowEditCommand
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Requires a selection. Each read creates two new page controls through GetView; they
        /// share the node's view model.
        /// </summary>
        public DocumentElement[] SelectedDocs
        {
            get
            {
                return new DocumentElement[]
                {
                    new DocumentElement(SelectedSyllabus.GetView(SubjectList.CourseDescription)),
                    new DocumentElement(SelectedSyllabus.GetView(SubjectList.CourseObjective))
                };
            }
        }
    }
}
