/*
 * Backs an accident report form. The control attaches a view model that keeps each form field in
 * property storage, builds a report record from those fields on Apply, and fills them back from a
 * record in UpdateView. A hosting dialog drives it through the record interface: it calls Add,
 * Apply and UpdateView, and reads SelectedItems and IsValid. The two person fields are filled from
 * a search dialog, which stores both a reference and a display name. IsValid is recomputed on each
 * idle tick from the required text fields.
 */
using DatabaseInterface;
using SelnoNor.Reports;
using DrasaRo.Search;
using NNViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DrasaRo.Reports.Control
{
    /// <summary>
    /// Interaction logic for AccidentReportCtrl.xaml
    /// </summary>
    public partial class AccidentReportCtrl
    {

        /// <summary>
        /// The parameterless constructor leaves DataContext unset, so the print preview can create
        /// this control and attach an existing view model to it.
        /// </summary>
        public AccidentReportCtrl()
        {
            InitializeComponent();

         }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML is loaded before the view model is
        /// attached.
        /// </summary>
        public AccidentReportCtrl(IDatabaseContext db) : this()
        {
            this.DataContext = new AccidentReportCtrlViewModel(db);
        }

        AccidentReportCtrlViewModel ViewModel => DataContext as AccidentReportCtrlViewModel;
       
    }

    public class AccidentReportCtrlViewModel : ViewModel,IRecordViewModel<AccidentReport>
    {
        IDatabaseContext _db = null;
        AccidentReports _context = null;

        /// <summary>
        /// Starts at -1, so UpdateView(object) reloads any record whose ID differs. Apply replaces
        /// it with the ID that SetItem returns.
        /// </summary>
        public int ID { get; set; } = -1;

        public AccidentReportCtrlViewModel()
        {

            HeaderName = "Accident Record";

            SearchCommand = new Command(SearchExecute);

            

            SubjectRef = "AREF123456";

            RefDate = DateTime.Now;

            IncedentDateTime = DateTime.Now;

            // Goes through the ParentsBeenNotified setter, which stores the first option, "No ".
            ParentsBeenNotified = ParentsBeenNotifiedList.First();
        }

        /// <summary>
        /// _context is set only here, and Apply, SelectedItems and a blank-reference UpdateView all
        /// use it.
        /// </summary>
        public AccidentReportCtrlViewModel(IDatabaseContext db):this()
        {
            _db = db;
            _context = DatabaseFactory.Model<AccidentReports>();
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);

            // All six text fields must be non-empty. Dates, references and the notification choice
            // are not checked. The dialog's Apply and Close commands read this flag.
            IsValid = !String.IsNullOrEmpty(InjuredPersonName) && 
                !String.IsNullOrEmpty(ReportedByName) &&
                !String.IsNullOrEmpty(AccidentLocation) &&
                !String.IsNullOrEmpty(HowAccidentHappend) &&
                !String.IsNullOrEmpty(CauseOfAccident) &&
                !String.IsNullOrEmpty(SufferedAnyInjury);
              
        }

        protected override void NotifyPropertyChanged(string info)
        {
             
            base.NotifyPropertyChanged(info);

         }

        void OnDatabaseDataChanged(object sender, EventArgs e)
        {
            // Shows the first record in the context's data, or a blank report when there are none.
            UpdateView(_context.Data.Count() > 0 ? _context.Data.First() : new AccidentReport());
       
        }

        #region Commands

        public ICommand SearchCommand { get; set; }
        protected virtual bool SearchCanExecute(object parameter) { return true; }
        /// <summary>
        /// parameter is the name of the bound property, InjuredPersonName or ReportedByName. Any
        /// other name preselects the reporter's reference and then changes no field.
        /// </summary>
        protected virtual void SearchExecute(object parameter) {

            var search = new SearchDlg();

            search.Owner = Application.Current.MainWindow;

            search.SelectProfile(parameter.ToString() == nameof(InjuredPersonName) ? InjuredPersonNameRef : ReportedByNameRef );

            // A cancelled search leaves both the reference and the name as they were.
            if (search.ShowDialog() == false) return;

            switch (parameter.ToString())
            {
                case nameof(InjuredPersonName):
                    // Storing the reference as well as the name lets the next search for this
                    // field preselect the same profile.
                    InjuredPersonNameRef = search.ProfileRef;
                    InjuredPersonName = search.ProfileName;
                    break;

                case nameof(ReportedByName):
                    ReportedByNameRef = search.ProfileRef;
                    ReportedByName = search.ProfileName;
                    break;
            }
        }
        #endregion

        public void Add()
        {
            // Uses the typed overload so that the blank record is always loaded and gets a fresh
            // reference from the context.
            UpdateView(new AccidentReport());
        }

        public void Apply()
        {
            // Saves the current field values. Keeping the returned ID means that selecting this
            // same record again is skipped by UpdateView(object), so the form is not reloaded.
            ID = _context.SetItem(new AccidentReport()
            {
                ID = ID,

                AccidentRef = SubjectRef,
                RefDate = RefDate,

                InjuredPersonNameRef = InjuredPersonNameRef,
                InjuredPersonName = InjuredPersonName,

                ReportedByNameRef = ReportedByNameRef,
                ReportedByName = ReportedByName,

                IncedentDateTime = IncedentDateTime,

                AccidentLocation = AccidentLocation,

                HowAccidentHappend = HowAccidentHappend,
                CauseOfAccident = CauseOfAccident,
                SufferedAnyInjury = SufferedAnyInjury,
                ParentsBeenNotified = ParentsBeenNotified,
                

            });
        }

        public void UpdateView(object value)
        {
            // Other objects, such as the form control the dialog first selects, are ignored.
            if (!(value is AccidentReport)) return;

            // Selecting the record already shown, which has the same ID, keeps any unsaved edits
            // in the form.
            if ((value as AccidentReport).ID != ID)
            {
                UpdateView(value as AccidentReport);
            }
        }

        /// <summary>
        /// Unlike the object overload, this overwrites every field without checking the ID.
        /// </summary>
        public void UpdateView(AccidentReport accident)
        {

            ID = accident.ID;

            // A record with no reference gets a new one from the context, so a blank record from
            // Add shows a reference at once.
            if (String.IsNullOrEmpty(accident.AccidentRef))
            {
                SubjectRef = _context.NewAccidentRef();
            }else
            {
                SubjectRef = accident.AccidentRef;
            }

            RefDate = accident.RefDate;


            InjuredPersonNameRef = accident.InjuredPersonNameRef;

            InjuredPersonName = accident.InjuredPersonName;


            ReportedByNameRef = accident.ReportedByNameRef;

            ReportedByName = accident.ReportedByName;

            IncedentDateTime = accident.IncedentDateTime;

            AccidentLocation = accident.AccidentLocation;

            HowAccidentHappend = accident.HowAccidentHappend;

            CauseOfAccident = accident.CauseOfAccident;

            SufferedAnyInjury = accident.SufferedAnyInjury;

            // The setter maps a stored value that matches no option to "No ".
            ParentsBeenNotified = accident.ParentsBeenNotified;

         }


        public bool IsValid { get; private set; }

        public ObservableCollection<Object> SelectedItems
        {
            get
            {
                // Builds a new collection from the context's items on each read, so a re-read
                // after Apply includes the saved record.
                return new ObservableCollection<object>(_context.GetItems());
            }
        }


        public ObservableCollection<string> ParentsBeenNotifiedList
        {
            get
            {
                // The options keep their trailing spaces, and the ParentsBeenNotified setter
                // compares trimmed text. A new collection is built on each read.
                return new ObservableCollection<string>(new string[] { "No ", "Yes. Verbally ", "Yes. Copy of record " });
            }
        }

        #region Public Properties

        public string HeaderName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string SubjectRef
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public DateTime RefDate
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }



        

        public string InjuredPersonNameRef
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string InjuredPersonName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string ReportedByNameRef
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string ReportedByName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public DateTime IncedentDateTime
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value);

               
            }
             

        



        }

        public string AccidentLocation
        {
            get { return GetValue<string>(); }
            set { SetValue(value);


            }

        }

        public string HowAccidentHappend
        {
            get { return GetValue<string>(); }
            set { SetValue(value);

               
            }
          


        }

        public string CauseOfAccident
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string SufferedAnyInjury
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string ParentsBeenNotified
        {
            get { return GetValue<string>(); }
            set {


                // For example, "Yes. Verbally" matches "Yes. Verbally ". A value matching no
                // option, or none, falls back to "No ".
                var st = ParentsBeenNotifiedList.FirstOrDefault(x => x.Trim().Equals(value?.Trim()));

                SetValue(String.IsNullOrEmpty(st) ? ParentsBeenNotifiedList.First() : st);
                
            }
            

        }
        #endregion

    }
}
