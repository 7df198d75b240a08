/*
 * Edits one complaint record, with fields bound to the view and saved through the ComplaintRecords
 * model. ID is -1 until the first save. Apply stores the ID that SetItem returns, so later saves
 * update the same record. UpdateView fills the fields from a record and gives a new reference
 * number when the record has none. IsValid is recalculated on idle, and the search dialog fills
 * the complainee or the complainant, depending on the command parameter.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DatabaseInterface;
using DrasaRo.Search;
using NNViewModel;
using SelnoNor.Reports;

namespace DrasaRo.Reports.Control
{
    /// <summary>A complaint record, as the accident and behaviour records are kept.</summary>
    public class ComplaintsRecordCtrlViewModel : ViewModel, IRecordViewModel<ComplaintRecord>
    {
        IDatabaseContext _db = null;
        ComplaintRecords _context = null;

        /// <summary>
        /// -1 marks a record that has not been saved.
        /// </summary>
        public int ID { get; set; } = -1;

        public ComplaintsRecordCtrlViewModel()
        {
            HeaderName = "Complaint Record";
            SearchCommand = new Command(SearchExecute);
            RefDate = DateTime.Now;
            NotifiedDate = DateTime.Now;
        }

        /// <summary>
        /// Only this constructor sets _context; the parameterless one leaves it null, which Add,
        /// Apply and UpdateView need set.
        /// </summary>
        public ComplaintsRecordCtrlViewModel(IDatabaseContext db) : this()
        {
            _db = db;
            _context = DatabaseFactory.Model<ComplaintRecords>();
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            // A record counts as valid only with a complainant name and complaint details.
            IsValid = !String.IsNullOrEmpty(ComplainantName) && !String.IsNullOrEmpty(ComplaintDetails);
        }

        public ICommand SearchCommand { get; set; }
        protected virtual void SearchExecute(object parameter)
        {
            var search = new SearchDlg { Owner = Application.Current.MainWindow };
            // The parameter names the field being searched, and the dialog opens on that side's
            // current reference; any other value opens on the complainant.
            search.SelectProfile(parameter.ToString() == nameof(ComplaineeName) ? ComplaineeRef : ComplainantRef);
            // A cancelled search leaves both fields as they were.
            if (search.ShowDialog() == false) return;
            switch (parameter.ToString())
            {
                case nameof(ComplaineeName):
                    ComplaineeRef = search.ProfileRef;
                    ComplaineeName = search.ProfileName;
                    break;
                case nameof(ComplainantName):
                    ComplainantRef = search.ProfileRef;
                    ComplainantName = search.ProfileName;
                    break;
            }
        }

        public void Add()
        {
            UpdateView(new ComplaintRecord());
        }

        public void Apply()
        {
            // The returned ID replaces the current one; a first save turns -1 into the stored
            // record's ID.
            ID = _context.SetItem(new ComplaintRecord()
            {
                ID = ID,
                ComplaintRef = SubjectRef,
                RefDate = RefDate,
                ComplaineeRef = ComplaineeRef,
                ComplaineeName = ComplaineeName,
                ComplainantRef = ComplainantRef,
                ComplainantName = ComplainantName,
                Comments = Comments,
                ComplaintDetails = ComplaintDetails,
                ComplaintOutcome = ComplaintOutcome,
                NotifiedDate = NotifiedDate,
            });
        }

        public void UpdateView(object value)
        {
            // A record whose ID matches the one shown is skipped, so edits in progress are not
            // overwritten.
            if (value is ComplaintRecord record && record.ID != ID)
                UpdateView(record);
        }

        public void UpdateView(ComplaintRecord complaint)
        {
            ID = complaint.ID;
            // A record with no reference gets a new one from the model as soon as it is shown.
            SubjectRef = String.IsNullOrEmpty(complaint.ComplaintRef) ? _context.NewComplaintRef() : complaint.ComplaintRef;
            RefDate = complaint.RefDate;
            ComplaineeRef = complaint.ComplaineeRef;
            ComplaineeName = complaint.ComplaineeName;
            ComplainantRef = complaint.ComplainantRef;
            ComplainantName = complaint.ComplainantName;
            Comments = complaint.Comments;
            ComplaintDetails = complaint.ComplaintDetails;
            ComplaintOutcome = complaint.ComplaintOutcome;
            NotifiedDate = complaint.NotifiedDate;
        }

        public bool IsValid { get; private set; }

        /// <summary>
        /// Every read loads all complaint records again.
        /// </summary>
        public ObservableCollection<Object> SelectedItems => new ObservableCollection<object>(_context.GetItems());

        public string HeaderName { get => Getstring(); set => SetValue(value); }
        public string SubjectRef { get => Getstring(); set => SetValue(value); }
        public DateTime RefDate { get => GetValue<DateTime>(); set => SetValue(value); }
        public string ComplaineeRef { get => Getstring(); set => SetValue(value); }
        public string ComplaineeName { get => Getstring(); set => SetValue(value); }
        public string ComplainantRef { get => Getstring(); set => SetValue(value); }
        public string ComplainantName { get => Getstring(); set => SetValue(value); }
        public string Comments { get => Getstring(); set => SetValue(value); }
        public string ComplaintDetails { get => Getstring(); set => SetValue(value); }
        public string ComplaintOutcome { get => Getstring(); set => SetValue(value); }
        public DateTime NotifiedDate { get => GetValue<DateTime>(); set => SetValue(value); }
    }
}
