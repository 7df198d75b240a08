/*
 * Shows the subjects a teacher is allocated to. The control takes a person and builds its view
 * model on the UI thread through the dispatcher. The view model casts the person to TeacherProfile
 * and loads that teacher's allocation rows from the AllocatePersonClasses database model into an
 * observable collection for binding.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SelnoNor.Profile.Common;
using NNViewModel;
using SelnoNor.Profile;
using DatabaseInterface;

namespace DrasaRo.Profile.Teachers
{
    /// <summary>
    /// Interaction logic for TeacherSubjectListCtrl.xaml
    /// </summary>
    public partial class TeacherSubjectListCtrl : UserControl
    {
        public TeacherSubjectListCtrl()
        {
            InitializeComponent();
        }

        public TeacherSubjectListCtrl(IPersonName person)
            : this()
        {
            AddDataContext(person);
        }

        /// <summary>
        /// Task.Run only moves the work to a worker thread. Dispatcher.Invoke brings view model
        /// creation, and with it the database query, back onto the UI thread. Because the method is
        /// async void, DataContext is set after the constructor returns.
        /// </summary>
        private async void AddDataContext(IPersonName person)
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                Dispatcher.Invoke(new Action(delegate
                    {
                        DataContext = new TeacherSubjectListCtrlViewModel(person);
                    }
                ));
            }
            );
        }
    }

    public class TeacherSubjectListCtrlViewModel : ViewModel
    {
        public TeacherSubjectListCtrlViewModel()
            : base()
        {

        }

        /// <summary>
        /// The TeacherRef of the cast profile selects the rows. The collection is built once here
        /// and is not reloaded later.
        /// </summary>
        public TeacherSubjectListCtrlViewModel(IPersonName person)
            : this()
        {
            var allocatePerson = DatabaseInterface.DatabaseFactory.Model<AllocatePersonClasses>();

            var teacher = person as TeacherProfile;

            TeacherRows = new ObservableCollection<AllocatedTeacher>(allocatePerson.GetTeacherRefItems(teacher.TeacherRef));

        }

        public ObservableCollection<AllocatedTeacher> TeacherRows
        {
            get { return GetValue<ObservableCollection<AllocatedTeacher>>("TeacherRows"); }
            set { SetValue<ObservableCollection<AllocatedTeacher>>("TeacherRows", value); }
        }

        /// <summary>
        /// Bound as a plain object, so any row type the view selects can be stored here.
        /// </summary>
        public object TeacherItem
        {
            get { return GetValue<object>("TeacherItem"); }
            set { SetValue<object>("TeacherItem", value); }
        }
    }
}
