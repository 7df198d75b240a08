/*
 * Lets a user view and tick off a student's fee instalments for the current academic year. The
 * view model loads two records: the student's first StudentFeePayment row, which gives the
 * fourteen PaidN flags and the ID, and the ClassFees item for the current academic year, which
 * gives the fourteen due dates, the fees and the year reference. On each idle tick it turns every
 * flag and due date into a background colour. Ticking a flag marks the view model as changed, and
 * SaveStudentPayment writes the flags back through the same StudentFeePayments model. StudentRef
 * stays empty during loading, so the loaded values do not count as user edits.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using DatabaseInterface;
using SelnoNor;
using SelnoNor.Calendar;
using SelnoNor.ClassFee;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using NNViewModel;


namespace DrasaRo.Profile.Common
{
    /// <summary>
    /// Interaction logic for SubjectFeePaymentsCtrl.xaml
    /// </summary>
    public partial class SubjectFeePaymentsCtrl : UserControl
    {
        public SubjectFeePaymentsCtrl()
        {
            InitializeComponent();
        }

        public SubjectFeePaymentsCtrl(IPersonName person)
            : this()
        {
            AddDataContext(person);
        }

        /// <summary>
        /// Does nothing if DataContext is not yet the fee view model, because the view model is
        /// assigned asynchronously.
        /// </summary>
        public void SavePayment()
        {
            (this.DataContext as SubjectFeePaymentsCtrlViewModel)?.SaveStudentPayment();
        }

        /// <summary>
        /// The view model is created inside Dispatcher.Invoke, so both the database reads and the
        /// DataContext assignment happen on the UI thread, after the constructor has returned.
        /// </summary>
        private async void AddDataContext(IPersonName person)
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                Dispatcher.Invoke(new Action(delegate
                    {
                        DataContext = new SubjectFeePaymentsCtrlViewModel(person);
                    }
                ));
            }
            );
        }

        /// <summary>
        /// Setting Handled to true drops the typed text before it reaches the box. Each composition
        /// is checked on its own, so only the characters are limited and not the number format:
        /// typing "1", ".", "5" is accepted, and so is a second dot.
        /// </summary>
        private void OnNumericTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = IsTextNonNumeric(e.Text);
        }

        /// <summary>
        /// True when the text contains a character other than a digit or a dot.
        /// </summary>
        private static bool IsTextNonNumeric(string str)
        {
            // The class matches any single character outside 0-9 and '.', so "7" gives false and
            // lets the text through, while "7a" or "-" gives true and is blocked.
            var reg = new Regex("[^0-9.]");
            return reg.IsMatch(str);
        }
    }

    public class SubjectFeePaymentsCtrlViewModel : ViewModel
    {
        /// <summary>
        /// Kept after loading because SaveStudentPayment writes through the same model instance.
        /// </summary>
        private StudentFeePayments _payments;
        /// <summary>
        /// Holds the ClassFees model used to look up the due dates and fees for the current
        /// academic year.
        /// </summary>
        private ClassFees _paymentDate;

        public SubjectFeePaymentsCtrlViewModel()
            : base()
        {
        }

        public SubjectFeePaymentsCtrlViewModel(IPersonName person)
            : this()
        {
            var student = person as StudentProfile;
            // An empty StudentRef makes NotifyPropertyChanged return early, so setting
            // Paid1..Paid14 from the database below does not set HasPropertyChanged. It must stay
            // empty until both loads have finished.
            StudentRef = string.Empty;
            _payments = DatabaseInterface.DatabaseFactory.Model<StudentFeePayments>();
            // Only the first payment row for the student is used. If there is none,
            // ShowStudentPayment returns and the flags and ID keep their unset values.
            ShowStudentPayment(_payments.GetItems(student.StudentRef).FirstOrDefault());

            _paymentDate = DatabaseInterface.DatabaseFactory.Model<ClassFees>();
            // The item is looked up by the value GetCurrentAcademicYear returns, so the due dates
            // shown always belong to the current year, whatever year the payment row is for.
            ShowAcademicDate(_paymentDate.GetItem(DatabaseInterface.DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear()));
            // From this point on, changes to any PaidN flag mark the view model as changed.
            StudentRef=student.StudentRef;
        }

        /// <summary>
        /// A slot is "White" when it is paid or its due date has not yet passed, and "Red"
        /// otherwise. For example, if Paid3 is false and Payment3 is yesterday,
        /// DateTime.Now.CompareTo(Payment3) is positive and the slot turns Red; once Paid3 is
        /// ticked it goes back to White. If no fee item was loaded, every PaymentN stays at
        /// default(DateTime), so every unpaid slot shows Red.
        /// </summary>
        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            Paid1BackgroundColor = (Paid1 || DateTime.Now.CompareTo(Payment1) <= 0) ? "White" : "Red";
            Paid2BackgroundColor = (Paid2 || DateTime.Now.CompareTo(Payment2) <= 0) ? "White" : "Red";
            Paid3BackgroundColor = (Paid3 || DateTime.Now.CompareTo(Payment3) <= 0) ? "White" : "Red";
            Paid4BackgroundColor = (Paid4 || DateTime.Now.CompareTo(Payment4) <= 0) ? "White" : "Red";
            Paid5BackgroundColor = (Paid5 || DateTime.Now.CompareTo(Payment5) <= 0) ? "White" : "Red";
            Paid6BackgroundColor = (Paid6 || DateTime.Now.CompareTo(Payment6) <= 0) ? "White" : "Red";
            Paid7BackgroundColor = (Paid7 || DateTime.Now.CompareTo(Payment7) <= 0) ? "White" : "Red";
            Paid8BackgroundColor = (Paid8 || DateTime.Now.CompareTo(Payment8) <= 0) ? "White" : "Red";
            Paid9BackgroundColor = (Paid9 || DateTime.Now.CompareTo(Payment9) <= 0) ? "White" : "Red";
            Paid10BackgroundColor = (Paid10 || DateTime.Now.CompareTo(Payment10) <= 0) ? "White" : "Red";
            Paid11BackgroundColor = (Paid11 || DateTime.Now.CompareTo(Payment11) <= 0) ? "White" : "Red";
            Paid12BackgroundColor = (Paid12 || DateTime.Now.CompareTo(Payment12) <= 0) ? "White" : "Red";
            Paid13BackgroundColor = (Paid13 || DateTime.Now.CompareTo(Payment13) <= 0) ? "White" : "Red";
            Paid14BackgroundColor = (Paid14 || DateTime.Now.CompareTo(Payment14) <= 0) ? "White" : "Red";
        }


        /// <summary>
        /// Runs for every property change. It only sets HasPropertyChanged for the PaidN flags, so
        /// colour, fee and date updates, including the ones OnIdle makes on every tick, never mark
        /// the view model as changed.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);

            // During construction StudentRef is empty, which filters out the flags loaded from the
            // database.
            if (string.IsNullOrEmpty(StudentRef))
                return;

            if (
                info == "Paid1" ||
                info == "Paid2" ||
                info == "Paid3" ||
                info == "Paid2" ||
                info == "Paid4" ||
                info == "Paid5" ||
                info == "Paid6" ||
                info == "Paid7" ||
                info == "Paid8" ||
                info == "Paid9" ||
                info == "Paid10" ||
                info == "Paid11" ||
                info == "Paid12" ||
                info == "Paid13" ||
                info == "Paid14"
                )
                this.HasPropertyChanged = true;
        }

        /// <summary>
        /// Returns without changing anything when no fee item exists for the current year. In that
        /// case the due dates, fees and AcademicYearRef keep their defaults.
        /// </summary>
        private void ShowAcademicDate(ClassFeeItem paymentDate)
        {
            if (paymentDate == null)
                return;

            AcademicYearRef = paymentDate.AcademicYearRef;
            // MonthlyFee takes the Nazirah amount, and the same value is also copied into Nazirah
            // below.
            MonthlyFee = paymentDate.Nazirah;

            Payment1 = paymentDate.Payment1;

            Payment2 = paymentDate.Payment2;

            Payment3 = paymentDate.Payment3;

            Payment4 = paymentDate.Payment4;

            Payment5 = paymentDate.Payment5;

            Payment6 = paymentDate.Payment6;

            Payment7 = paymentDate.Payment7;

            Payment8 = paymentDate.Payment8;

            Payment9 = paymentDate.Payment9;

            Payment10 = paymentDate.Payment10;

            Payment11 = paymentDate.Payment11;

            Payment12 = paymentDate.Payment12;

            Payment13 = paymentDate.Payment13;

            Payment14 = paymentDate.Payment14;

            Hifz = paymentDate.Hifz;

            Nazirah = paymentDate.Nazirah;
        }

        /// <summary>
        /// Copies only the record ID and the fourteen flags. The student and year references on the
        /// stored row are not read back.
        /// </summary>
        private void ShowStudentPayment(StudentFeePayment payment)
        {
            if (payment == null)
                return;

            ID = payment.ID;

            Paid1 = payment.Paid1;

            Paid2 = payment.Paid2;

            Paid3 = payment.Paid3;

            Paid4 = payment.Paid4;

            Paid5 = payment.Paid5;

            Paid6 = payment.Paid6;

            Paid7 = payment.Paid7;

            Paid8 = payment.Paid8;

            Paid9 = payment.Paid9;

            Paid10 = payment.Paid10;

            Paid11 = payment.Paid11;

            Paid12 = payment.Paid12;

            Paid13 = payment.Paid13;

            Paid14 = payment.Paid14;
        }

        /// <summary>
        /// Builds a new record from the current view model state rather than changing the loaded
        /// row. ID comes from the loaded row, AcademicYearRef comes from the fee item, and
        /// StudentRef was set last in the constructor. The due dates and Hifz/Nazirah are not
        /// saved.
        /// </summary>
        public void SaveStudentPayment()
        {
            var item = new StudentFeePayment();

            item.ID = this.ID;
            item.AcademicYearRef = this.AcademicYearRef;
            item.StudentRef = StudentRef;
            item.MonthlyFee = this.MonthlyFee;
            item.Paid1 = this.Paid1;
            item.Paid2 = this.Paid2;
            item.Paid3 = this.Paid3;
            item.Paid4 = this.Paid4;
            item.Paid5 = this.Paid5;
            item.Paid6 = this.Paid6;
            item.Paid7 = this.Paid7;
            item.Paid8 = this.Paid8;
            item.Paid9 = this.Paid9;
            item.Paid10 = this.Paid10;
            item.Paid11 = this.Paid11;
            item.Paid12 = this.Paid12;
            item.Paid13 = this.Paid13;
            item.Paid14 = this.Paid14;

            // What SetItem does with the ID, such as insert versus update, is decided by the
            // StudentFeePayments model.
            _payments.SetItem(item);
        }

        /// <summary>
        /// Filled from the current year's fee item and shown only. It is not saved with the
        /// payment.
        /// </summary>
        public double Hifz
        {
            get { return GetValue<double>("Hifz"); }
            set { SetValue<double>("Hifz", value); }
        }

        public double Nazirah
        {
            get { return GetValue<double>("Nazirah"); }
            set { SetValue<double>("Nazirah", value); }
        }

        /// <summary>
        /// Due dates for the fourteen instalments, read by OnIdle. They are plain auto-properties
        /// and do not go through SetValue, so assigning them raises no change notification of their
        /// own.
        /// </summary>
        public DateTime Payment1 { get; set; }
        public DateTime Payment2 { get; set; }
        public DateTime Payment3 { get; set; }
        public DateTime Payment4 { get; set; }
        public DateTime Payment5 { get; set; }
        public DateTime Payment6 { get; set; }
        public DateTime Payment7 { get; set; }
        public DateTime Payment8 { get; set; }
        public DateTime Payment9 { get; set; }
        public DateTime Payment10 { get; set; }
        public DateTime Payment11 { get; set; }
        public DateTime Payment12 { get; set; }
        public DateTime Payment13 { get; set; }
        public DateTime Payment14 { get; set; }

        /// <summary>
        /// Holds the database ID of the loaded payment row, which is passed back to SetItem on
        /// save.
        /// </summary>
        public int ID
        {
            get { return GetValue<int>("ID"); }
            set { SetValue<int>("ID", value); }
        }

        public string AcademicYearRef
        {
            get { return GetValue<string>("AcademicYearRef"); }
            set { SetValue<string>("AcademicYearRef", value); }
        }
        /// <summary>
        /// Also acts as the loading flag that NotifyPropertyChanged checks; see the constructor.
        /// </summary>
        public string StudentRef
        {
            get { return GetValue<string>("StudentRef"); }
            set { SetValue<string>("StudentRef", value); }
        }

        public double MonthlyFee
        {
            get { return GetValue<double>("MonthlyFee"); }
            set { SetValue<double>("MonthlyFee", value); }
        }

        /// <summary>
        /// Paid1..Paid14 each pair with the PaymentN due date and the PaidNBackgroundColor of the
        /// same number.
        /// </summary>
        public bool Paid1
        {
            get { return GetValue<bool>("Paid1"); }
            set { SetValue<bool>("Paid1", value); }
        }

        public bool Paid2
        {
            get { return GetValue<bool>("Paid2"); }
            set { SetValue<bool>("Paid2", value); }
        }

        public bool Paid3
        {
            get { return GetValue<bool>("Paid3"); }
            set { SetValue<bool>("Paid3", value); }
        }

        public bool Paid4
        {
            get { return GetValue<bool>("Paid4"); }
            set { SetValue<bool>("Paid4", value); }
        }

        public bool Paid5
        {
            get { return GetValue<bool>("Paid5"); }
            set { SetValue<bool>("Paid5", value); }
        }
        public bool Paid6
        {
            get { return GetValue<bool>("Paid6"); }
            set { SetValue<bool>("Paid6", value); }
        }

        public bool Paid7
        {
            get { return GetValue<bool>("Paid7"); }
            set { SetValue<bool>("Paid7", value); }
        }

        public bool Paid8
        {
            get { return GetValue<bool>("Paid8"); }
            set { SetValue<bool>("Paid8", value); }
        }

        public bool Paid9
        {
            get { return GetValue<bool>("Paid9"); }
            set { SetValue<bool>("Paid9", value); }
        }

        public bool Paid10
        {
            get { return GetValue<bool>("Paid10"); }
            set { SetValue<bool>("Paid10", value); }
        }
        public bool Paid11
        {
            get { return GetValue<bool>("Paid11"); }
            set { SetValue<bool>("Paid11", value); }
        }

        public bool Paid12
        {
            get { return GetValue<bool>("Paid12"); }
            set { SetValue<bool>("Paid12", value); }
        }

        public bool Paid13
        {
            get { return GetValue<bool>("Paid13"); }
            set { SetValue<bool>("Paid13", value); }
        }

        public bool Paid14
        {
            get { return GetValue<bool>("Paid14"); }
            set { SetValue<bool>("Paid14", value); }
        }

        /// <summary>
        /// Colour names bound by the view, recalculated by OnIdle from the matching PaidN flag and
        /// PaymentN date.
        /// </summary>
        public string Paid1BackgroundColor
        {
            get { return GetValue<string>("Paid1BackgroundColor"); }
            set { SetValue<string>("Paid1BackgroundColor", value); }
        }
        public string Paid2BackgroundColor
        {
            get { return GetValue<string>("Paid2BackgroundColor"); }
            set { SetValue<string>("Paid2BackgroundColor", value); }
        }
        public string Paid3BackgroundColor
        {
            get { return GetValue<string>("Paid3BackgroundColor"); }
            set { SetValue<string>("Paid3BackgroundColor", value); }
        }
        public string Paid4BackgroundColor
        {
            get { return GetValue<string>("Paid4BackgroundColor"); }
            set { SetValue<string>("Paid4BackgroundColor", value); }
        }
        public string Paid5BackgroundColor
        {
            get { return GetValue<string>("Paid5BackgroundColor"); }
            set { SetValue<string>("Paid5BackgroundColor", value); }
        }
        public string Paid6BackgroundColor
        {
            get { return GetValue<string>("Paid6BackgroundColor"); }
            set { SetValue<string>("Paid6BackgroundColor", value); }
        }
        public string Paid7BackgroundColor
        {
            get { return GetValue<string>("Paid7BackgroundColor"); }
            set { SetValue<string>("Paid7BackgroundColor", value); }
        }
        public string Paid8BackgroundColor
        {
            get { return GetValue<string>("Paid8BackgroundColor"); }
            set { SetValue<string>("Paid8BackgroundColor", value); }
        }
        public string Paid9BackgroundColor
        {
            get { return GetValue<string>("Paid9BackgroundColor"); }
            set { SetValue<string>("Paid9BackgroundColor", value); }
        }
        public string Paid10BackgroundColor
        {
            get { return GetValue<string>("Paid10BackgroundColor"); }
            set { SetValue<string>("Paid10BackgroundColor", value); }
        }
        public string Paid11BackgroundColor
        {
            get { return GetValue<string>("Paid11BackgroundColor"); }
            set { SetValue<string>("Paid11BackgroundColor", value); }
        }
        public string Paid12BackgroundColor
        {
            get { return GetValue<string>("Paid12BackgroundColor"); }
            set { SetValue<string>("Paid12BackgroundColor", value); }
        }
        public string Paid13BackgroundColor
        {
            get { return GetValue<string>("Paid13BackgroundColor"); }
            set { SetValue<string>("Paid13BackgroundColor", value); }
        }
        public string Paid14BackgroundColor
        {
            get { return GetValue<string>("Paid14BackgroundColor"); }
            set { SetValue<string>("Paid14BackgroundColor", value); }
        }
    }
}
