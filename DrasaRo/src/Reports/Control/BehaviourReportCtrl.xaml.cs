/*
 * Backs a behaviour report form in the same way as the accident form: the view model keeps each
 * field in property storage, writes the fields into a record on Apply, and reads a record back in
 * UpdateView. Choosing a student through the search dialog also fills the class choices with that
 * student's course titles and selects the first one. IsValid is recomputed on idle and needs a
 * student, a complainant and an incident outline.
 */
using DatabaseInterface;
using SelnoNor.Reports;
using DrasaRo.Search;
using NNViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DrasaRo.Reports.Control
{
    /// <summary>
    /// Interaction logic for BehaviourReportCtrl.xaml
    /// </summary>
    public partial class BehaviourReportCtrl
    {
        public BehaviourReportCtrl()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML is loaded before the view model is
        /// attached.
        /// </summary>
        public BehaviourReportCtrl(IDatabaseContext db):this()
        {
            this.DataContext = new BehaviourReportCtrlViewModel(db);
        }
        BehaviourReportCtrlViewModel ViewModel => DataContext as BehaviourReportCtrlViewModel;

    }


    public class BehaviourReportCtrlViewModel : ViewModel, IRecordViewModel<BehaviourReport>
    {
        IDatabaseContext _db = null;
        BehaviourReports _context = null;

        /// <summary>
        /// Unlike the accident form, ID is not set here, so it starts at 0.
        /// </summary>
        public BehaviourReportCtrlViewModel()
        {
            HeaderName = "Behaviour Record";

            RefDate = DateTime.Now;

            SubjectRef = "BREF123456";

            SearchCommand = new Command(SearchExecute);
         }

        /// <summary>
        /// _context is set only here, and Apply, SelectedItems and reference generation all use it.
        /// </summary>
        public BehaviourReportCtrlViewModel(IDatabaseContext db) : this()
        {
            _db = db;
            _context = DatabaseFactory.Model<BehaviourReports>();
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);

            // Only these three fields are required. The class, the dates and the action taken are
            // not checked.
            IsValid = !String.IsNullOrEmpty(StudentName) && 
                !String.IsNullOrEmpty(ComplainantName) && 
                !String.IsNullOrEmpty(OutlineIncedent);


        }

        protected override void NotifyPropertyChanged(string info)
        {
           
            base.NotifyPropertyChanged(info);

         }

        void OnDatabaseDataChanged(object sender, EventArgs e)
        {
            // Shows the first record in the context's data, or a blank report when there are none.
            UpdateView(_context.Data.Count() > 0 ? _context.Data.First() : new BehaviourReport());

        }


        #region Commands

        public ICommand SearchCommand { get; set; }
        protected virtual bool SearchCanExecute(object parameter) { return true; }

        /// <summary>
        /// parameter names the bound property. StudentName preselects the student's reference, and
        /// any other name preselects the complainant's.
        /// </summary>
        protected virtual void SearchExecute(object parameter)
        {

            var search = new SearchDlg()
            {
                Owner = Application.Current.MainWindow

            };


            search.SelectProfile (parameter.ToString() == nameof(StudentName) ? StudentRef : ComplainantRef );

            // A cancelled search leaves the current references and names unchanged.
            if (search.ShowDialog() == false) return;

            switch (parameter.ToString())
            {
                case nameof(StudentName):
                    StudentRef = search.ProfileRef;
                    StudentName = search.ProfileName;

                    ClassNameList = null;

                    // Collects the course titles of the chosen student's subjects. ClassName
                    // becomes the first title, or null when the list is empty.
                    var coursetitle = new List<string>();
                    foreach (var s in search.SubjectList)
                    {
                        coursetitle.Add(s.CourseTitle);
                    }

                    ClassNameList = new ObservableCollection<string>(coursetitle);
                    ClassName = coursetitle.FirstOrDefault();
                    break;

                case nameof(ComplainantName):
                    ComplainantRef = search.ProfileRef;
                    ComplainantName = search.ProfileName;
                    break;
            }
        }

        
        #endregion

        public void Add()
        {
            // Uses the typed overload so that a blank record always loads and gets a new
            // reference.
            UpdateView(new BehaviourReport());
        }

        public void Apply()
        {
            // Keeping the ID returned by SetItem stops UpdateView(object) from reloading this same
            // record over the form.
            ID = _context.SetItem(new BehaviourReport()
            {
                ID = ID,

                BehaviourRef = SubjectRef,
                RefDate = RefDate,

                ComplainantRef = ComplainantRef,
                ComplainantName = ComplainantName,

                StudentName = StudentName,
                StudentRef = StudentRef,

                ClassName = ClassName,


                IncedentDate = IncedentDate,
                OutlineIncedent = OutlineIncedent,
                ActionTaken = ActionTaken,

            

            });
        }


        public void UpdateView(BehaviourReport behaviour)
        {
            ID = behaviour.ID;


            // A record with no reference is given a new one from the context.
            if (String.IsNullOrEmpty(behaviour.BehaviourRef))
            {
                SubjectRef = _context.NewBehaviourRef();
            }
            else
            {
                SubjectRef = behaviour.BehaviourRef;
            }



            RefDate = behaviour.RefDate;

            ComplainantRef = behaviour.ComplainantRef;

            ComplainantName = behaviour.ComplainantName;

            StudentName = behaviour.StudentName;

            StudentRef = behaviour.StudentRef;

            ClassName = behaviour.ClassName;

            IncedentDate = behaviour.IncedentDate;

            OutlineIncedent = behaviour.OutlineIncedent;

            ActionTaken = behaviour.ActionTaken;


            // Resets the class choices to the single stored class, which may be null. The
            // student's full course list comes back only through a new student search.
            ClassNameList = new ObservableCollection<string>(new string[] { ClassName});



        }

        public void UpdateView(object value)
        {
            if (!(value is BehaviourReport)) return;

            // Reselecting the record already shown, which has the same ID, keeps unsaved edits.
            if ((value as BehaviourReport).ID != ID)
            {
                UpdateView(value as BehaviourReport);
            }
        }


        public bool IsValid { get; private set; }

        public ObservableCollection<Object> SelectedItems
        {
            get
            {
                // Builds a new collection from the context's items on each read.
                return new ObservableCollection<object>(_context.GetItems());
            }
        }


        public ObservableCollection<string> ParentsBeenNotifiedList
        {
            get
            {
                return new ObservableCollection<string>(new string[] { "No ", "Yes. Verbally ", "Yes. Copy of record " });
            }
        }

        #region Public Properties

        public ObservableCollection<string> ClassNameList
        {
            get { return GetValue<ObservableCollection<string>>(); }
            set { SetValue(value); }
        }

        public string HeaderName
        {
            get { return GetValue<string>(); }
            set { SetValue(value);

            }
        }

        /// <summary>
        /// Replaced by the ID returned from SetItem on each Apply.
        /// </summary>
        public int ID { get; set; }

        public string SubjectRef
        {
            get { return GetValue<string>(); }
            set
            {
                SetValue(value);


            }
        }

        public DateTime RefDate
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }

        public string ComplainantRef
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string ComplainantName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string StudentName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string StudentRef
        {
            get { return GetValue<string>(); }
            set
            {
                SetValue(value);


            }
        }
        public string ClassName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public DateTime IncedentDate
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }

        public string OutlineIncedent
        {
            get { return GetValue<string>(); }
            set
            {
                SetValue(value);


            }
        }

        public string ActionTaken
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }


        #endregion

    }
}
