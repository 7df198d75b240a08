/*
 * Shows the subjects a student is allocated to. The control takes a person, builds its view model
 * on the UI thread through the dispatcher, and that view model loads the allocation rows from the
 * AllocatePersonClasses database model into an observable collection for binding. Outside code
 * reads the rows back through SubjectList, which only returns data once the view model has been
 * set as the DataContext.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SelnoNor;
using NNViewModel;
using SelnoNor.Profile.Common;
using DatabaseInterface;
using SelnoNor.Profile;
using System.Windows.Controls;
using NNPrinter;

namespace DrasaRo.Profile.Common
{
    /// <summary>
    /// Interaction logic for StudentSubjectListCtrl.xaml
    /// </summary>
	public partial class StudentSubjectListCtrl : UserControl
    {
        public StudentSubjectListCtrl()
        {
            InitializeComponent();
        }

        public StudentSubjectListCtrl(IPersonName person)
            : this()
        {
            AddDataContext(person);
        }

        /// <summary>
        /// Task.Run moves to a worker thread, but the view model is still created inside
        /// Dispatcher.Invoke, so its database load and the DataContext assignment both run on the
        /// UI thread. Because the method is async void, the constructor returns before DataContext
        /// is set.
        /// </summary>
        private async void AddDataContext(IPersonName person)
        {
            await System.Threading.Tasks.Task.Run(() =>
                {
                    Dispatcher.Invoke(new Action(delegate
                    {
                        DataContext = new StudentSubjectListCtrlViewModel(person);
                    }
                    ));
                }
           );
        }

        /// <summary>
        /// Returns null while DataContext is not yet a StudentSubjectListCtrlViewModel, for example
        /// when read right after the constructor, before the dispatched assignment has run.
        /// Otherwise ToArray copies the current rows, so later changes to the collection do not
        /// affect the returned array.
        /// </summary>
        public AllocatedStudent[] SubjectList
        {
            get
            {
                var subjectList = DataContext as StudentSubjectListCtrlViewModel;

                if (subjectList == null)
                    return null;

                return subjectList.StudentRows.ToArray();
            }
        }
    }

    public class StudentSubjectListCtrlViewModel : ViewModel
    {
        public StudentSubjectListCtrlViewModel()
            : base()
        {

        }

        /// <summary>
        /// The person is cast to StudentProfile, and its StudentRef selects the allocation rows.
        /// </summary>
        public StudentSubjectListCtrlViewModel(IPersonName person)
            : this()
        {
            var allocatePerson = DatabaseInterface.DatabaseFactory.Model<AllocatePersonClasses>();

            var student = person as StudentProfile;

            StudentRows = new ObservableCollection<AllocatedStudent>(allocatePerson.GetstudentRefItems(student.StudentRef));

        }
        public ObservableCollection<AllocatedStudent> StudentRows
        {
            get { return GetValue<ObservableCollection<AllocatedStudent>>("StudentRows"); }
            set { SetValue<ObservableCollection<AllocatedStudent>>("StudentRows", value); }
        }

        public object StudentItem
        {
            get { return GetValue<object>("StudentItem"); }
            set { SetValue<object>("StudentItem", value); }
        }
    }
}
