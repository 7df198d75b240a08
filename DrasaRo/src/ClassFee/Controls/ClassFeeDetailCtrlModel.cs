using System;
using System.Windows;
using SelnoNor.ClassFee;
using SelnoNor.Profile;
using NNViewModel;
using DatabaseInterface;
using SelnoNor.Calendar;
using System.Collections.Generic;
using System.Linq;

namespace DrasaRo.ClassFee.Controls
{
    /// <summary>
    /// Model for class fee control
    /// </summary>
    public class ClassFeeDetailCtrlModel : ViewModel
    {
        #region Private
        /// <summary>
        /// Current Student fee Payment
        /// </summary>
        private StudentFeePayment _studentFeePayment;
        
        /// <summary>
        /// Current class fee item
        /// </summary>
        private ClassFeeItem _classFeeItem;

        /// <summary>
        /// Changed Student fee Payment dictionary
        /// </summary>
        private Dictionary<string, StudentFeePayment> _changedFeePaymentDic = new Dictionary<string, StudentFeePayment>();
        
        /// <summary>
        /// Changed class fee items dictionary
        /// </summary>
        private Dictionary<string, ClassFeeItem> _changedClassFeeDic = new Dictionary<string, ClassFeeItem>();
        #endregion

        #region Construction
        /// <summary>
        /// Constructor for a class fee control
        /// </summary>
        public ClassFeeDetailCtrlModel()
        {
            // The student-only paid flags stay hidden unless the student constructor switches them
            // on.
            ShowPaidIsChecked = Visibility.Collapsed;

            // While false, SetDateVisibility hides due dates that fall before the academic year's
            // start year. Set to true, it shows every due date.
            IsEditable = false;
        }

        /// <summary>
        /// Constructor for a student's class fee control for the current academic year
        /// </summary>
        /// <param name="person">Person</param>
        public ClassFeeDetailCtrlModel( StudentProfile person)
            :this()
        {
            // This must be set after this() runs, because the chained constructor collapses it.
            ShowPaidIsChecked = Visibility.Visible;

            // The academic year reference is read as text, and its part before the first '-' later
            // sets which due dates are shown.
            string academicYearRef = DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear();

            // FirstOrDefault gives null when no class fee row exists for this year. A blank item for
            // the year is shown then, so the student's payments are still filed under the year.
            ClassFeeItem classFeeItem = DatabaseFactory.Model<SelnoNor.ClassFee.ClassFees>().Data.FirstOrDefault(x => x.AcademicYearRef == academicYearRef);

            // The StudentRef is passed separately so the payment lookup still runs when no class
            // fee item was found.
            UpdateView( classFeeItem ?? new ClassFeeItem { AcademicYearRef = academicYearRef }, person.StudentRef);
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Notify property changed
        /// </summary>
        /// <param name="info">Info</param>
        protected override void NotifyPropertyChanged(string info)
        {
            // The base notification is raised first, so bindings see the changed value before the
            // derived properties below change.
            base.NotifyPropertyChanged(info);

            // Header and the paid colours are only recalculated when a notification for that exact
            // property name arrives. Renaming a property silently stops its colour updating.
            switch (info)
            {
                case "AcademicYearRef":
                    Header = "Fee Payment for " + AcademicYearRef;
                    break;
                case "IsEditable":
                    SetDateVisibility();
                    break;
                case "Paid1":
                    // Each paid flag maps to a colour name, "Green" when paid and "Red" otherwise.
                    // The same rule is repeated for all fourteen instalments.
                    Paid1BackgroundColor = Paid1 ? "Green" : "Red";
                    break;
                case "Paid2":
                    Paid2BackgroundColor = Paid2 ? "Green" : "Red";
                    break;
                case "Paid3":
                    Paid3BackgroundColor = Paid3 ? "Green" : "Red";
                    break;
                case "Paid4":
                    Paid4BackgroundColor = Paid4 ? "Green" : "Red";
                    break;
                case "Paid5":
                    Paid5BackgroundColor = Paid5 ? "Green" : "Red";
                    break;
                case "Paid6":
                    Paid6BackgroundColor = Paid6 ? "Green" : "Red";
                    break;
                case "Paid7":
                    Paid7BackgroundColor = Paid7 ? "Green" : "Red";
                    break;
                case "Paid8":
                    Paid8BackgroundColor = Paid8 ? "Green" : "Red";
                    break;
                case "Paid9":
                    Paid9BackgroundColor = Paid9 ? "Green" : "Red";
                    break;
                case "Paid10":
                    Paid10BackgroundColor = Paid10 ? "Green" : "Red";
                    break;
                case "Paid11":
                    Paid11BackgroundColor = Paid11 ? "Green" : "Red";
                    break;
                case "Paid12":
                    Paid12BackgroundColor = Paid12 ? "Green" : "Red";
                    break;
                case "Paid13":
                    Paid13BackgroundColor = Paid13 ? "Green" : "Red";
                    break;
                case "Paid14":
                    Paid14BackgroundColor = Paid14 ? "Green" : "Red";
                    break;
            }
        }
        #endregion
        #region Getter/setter
        /// <summary>
        /// Gets or sets ShowPaidisChecked
        /// </summary>
        public Visibility ShowPaidIsChecked
        {
            get { return GetValue<Visibility>(); } 
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowMonthlyFee
        /// </summary>
        public Visibility ShowMonthlyFee
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets IsEditable 
        /// </summary>
        public bool IsEditable 
        { 
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }
        
        /// <summary>
        /// Gets or sets Header
        /// </summary>
        public string Header 
        {
            get { return Getstring(); } 
            set { SetValue<string>(value); }
        }
        #endregion

        #region Class fees
        /// <summary>
        /// Gets whether something changed
        /// </summary>
        public bool IsChanged
        {
            get
            {
                // Reading this property records or drops pending edits in the change dictionaries
                // as a side effect. Apply therefore only saves what was captured by the last read,
                // so read it after the final edit and before calling Apply. Both checks always run:
                // they are combined with the non-short-circuit |.
                return HasClassFeeChanged( _classFeeItem) | HasFeePaymentChanged( _studentFeePayment);
            }
        }

        /// <summary>
        /// Gets or sets AcademicYearRef 
        /// </summary>
        public string AcademicYearRef 
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }
        
        #region Show payment
        /// <summary>
        /// Gets or sets ShowPayment1.
        /// </summary>
        public Visibility ShowPayment1
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment2.
        /// </summary>
        public Visibility ShowPayment2
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment3.
        /// </summary>
        public Visibility ShowPayment3
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment4.
        /// </summary>
        public Visibility ShowPayment4
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment5.
        /// </summary>
        public Visibility ShowPayment5
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment6.
        /// </summary>
        public Visibility ShowPayment6
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment7.
        /// </summary>
        public Visibility ShowPayment7
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment8.
        /// </summary>
        public Visibility ShowPayment8
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment9.
        /// </summary>
        public Visibility ShowPayment9
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment10.
        /// </summary>
        public Visibility ShowPayment10
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment11.
        /// </summary>
        public Visibility ShowPayment11
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment12.
        /// </summary>
        public Visibility ShowPayment12
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment13.
        /// </summary>
        public Visibility ShowPayment13
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }

        /// <summary>
        /// Gets or sets ShowPayment14.
        /// </summary>
        public Visibility ShowPayment14
        {
            get { return GetValue<Visibility>(); }
            set { SetValue<Visibility>(value); }
        }
        #endregion
        #region Items for change
        /// <summary>
        /// Gets a ClassFeeItem made from the form
        /// </summary>
        public ClassFeeItem NewClassFeeItem
        {
            get
            {
                // This is a fresh snapshot of the form on every read. Later form edits do not
                // alter an instance already taken.
                return new ClassFeeItem
                {
                    ID = PaymentID,
                    AcademicYearRef = AcademicYearRef,
                    Hifz = Hifz,
                    Nazirah = Nazirah,
                    Payment1 = Payment1,
                    Payment2 = Payment2,
                    Payment3 = Payment3,
                    Payment4 = Payment4,
                    Payment5 = Payment5,
                    Payment6 = Payment6,
                    Payment7 = Payment7,
                    Payment8 = Payment8,
                    Payment9 = Payment9,
                    Payment10 = Payment10,
                    Payment11 = Payment11,
                    Payment12 = Payment12,
                    Payment13 = Payment13,
                    Payment14 = Payment14
                };
            }
        }
        #endregion
        #region Class fee item properties
        /// <summary>
        /// Gets or sets PaymentID 
        /// </summary>
        public int PaymentID 
        {
            get { return GetValue<int>(); }
            set { SetValue<int>(value); }
        }

        /// <summary>
        /// Gets or sets Hifz
        /// </summary>
        public double Hifz 
        {
            get { return GetValue<double>(); }
            set { SetValue<double>(value); }
        }

        /// <summary>
        /// Gets or sets Nazirah 
        /// </summary>
        public double Nazirah 
        {
            get { return GetValue<double>(); }
            set { SetValue<double>(value); }
        }
        
        /// <summary>
        /// Gets or sets Payment1
        /// </summary>
        public DateTime Payment1 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }

        /// <summary>
        /// Gets or sets Payment2
        /// </summary>
        public DateTime Payment2 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }

        /// <summary>
        /// Gets or sets Payment3
        /// </summary>
        public DateTime Payment3 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }
        /// <summary>
        /// Gets or sets Payment4
        /// </summary>
        public DateTime Payment4 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }

        /// <summary>
        /// Gets or sets Payment5
        /// </summary>
        public DateTime Payment5 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }

        /// <summary>
        /// Gets or sets Payment6
        /// </summary>
        public DateTime Payment6 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }
        /// <summary>
        /// Gets or sets Payment7
        /// </summary>
        public DateTime Payment7 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }

        /// <summary>
        /// Gets or sets Payment8
        /// </summary>
        public DateTime Payment8 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }

        /// <summary>
        /// Gets or sets Payment9
        /// </summary>
        public DateTime Payment9 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }
        
        /// <summary>
        /// Gets or sets Payment10
        /// </summary>
        public DateTime Payment10 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }

        /// <summary>
        /// Gets or sets Payment11
        /// </summary>
        public DateTime Payment11 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }

        /// <summary>
        /// Gets or sets Payment12
        /// </summary>
        public DateTime Payment12 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }

        /// <summary>
        /// Gets or sets Payment13
        /// </summary>
        public DateTime Payment13 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }

        /// <summary>
        /// Gets or sets Payment14
        /// </summary>
        public DateTime Payment14 
        {
            get { return GetValue<DateTime>(); }
            set { SetValue<DateTime>(value); }
        }
        
        #endregion
        #region Changed items
        /// <summary>
        /// Get changed item
        /// </summary>
        public StudentFeePayment NewStudentFeePayment
        {
            get
            {
                // This is a fresh snapshot of the form on every read. SetView also uses it as a
                // fallback baseline when no stored payment exists.
                return new StudentFeePayment
                {
                    ID = PaidID,
                    AcademicYearRef = AcademicYearRef,
                    StudentRef = StudentRef,
                    MonthlyFee = MonthlyFee,
                    Paid1 = Paid1,
                    Paid2 = Paid2,
                    Paid3 = Paid3,
                    Paid4 = Paid4,
                    Paid5 = Paid5,
                    Paid6 = Paid6,
                    Paid7 = Paid7,
                    Paid8 = Paid8,
                    Paid9 = Paid9,
                    Paid10 = Paid10,
                    Paid11 = Paid11,
                    Paid12 = Paid12,
                    Paid13 = Paid13,
                    Paid14 = Paid14,
                };
            }
        }
        #endregion

        #endregion
        #region Student Fee payments
        /// <summary>
        /// Gets or sets PaidID
        /// </summary>
        public int PaidID 
        {
            get { return GetValue<int>(); } 
            set { SetValue<int>(value); }
        }

        /// <summary>
        /// Gets or sets StudentRef 
        /// </summary>
        public string StudentRef
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets MonthlyFee
        /// </summary>
        public double MonthlyFee 
        {
            get { return GetValue<double>(); }
            set { SetValue<double>(value); }
        }

        /// <summary>
        /// Gets or sets Paid1
        /// </summary>
        public bool Paid1 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid2
        /// </summary>
        public bool Paid2 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid3 
        /// </summary>
        public bool Paid3 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid4
        /// </summary>
        public bool Paid4 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid5 
        /// </summary>
        public bool Paid5 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid6
        /// </summary>
        public bool Paid6 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid7
        /// </summary>
        public bool Paid7 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid8 
        /// </summary>
        public bool Paid8 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid9
        /// </summary>
        public bool Paid9 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid10
        /// </summary>
        public bool Paid10 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid11
        /// </summary>
        public bool Paid11 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid12
        /// </summary>
        public bool Paid12 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid13
        /// </summary>
        public bool Paid13 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid14
        /// </summary>
        public bool Paid14 
        {
            get { return GetValue<bool>(); }
            set { SetValue<bool>(value); }
        }

        /// <summary>
        /// Gets or sets Paid1BackgroundColor
        /// </summary>
        public string Paid1BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid2BackgroundColor
        /// </summary>
        public string Paid2BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid3BackgroundColor
        /// </summary>
        public string Paid3BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid4BackgroundColor
        /// </summary>
        public string Paid4BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid5BackgroundColor
        /// </summary>
        public string Paid5BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid6BackgroundColor
        /// </summary>
        public string Paid6BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid7BackgroundColor
        /// </summary>
        public string Paid7BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid8BackgroundColor
        /// </summary>
        public string Paid8BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid9BackgroundColor
        /// </summary>
        public string Paid9BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid10BackgroundColor
        /// </summary>
        public string Paid10BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid11BackgroundColor
        /// </summary>
        public string Paid11BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid12BackgroundColor
        /// </summary>
        public string Paid12BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid13BackgroundColor
        /// </summary>
        public string Paid13BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Gets or sets Paid14BackgroundColor
        /// </summary>
        public string Paid14BackgroundColor
        {
            get { return Getstring(); }
            set { SetValue<string>(value); }
        }
        #endregion
        #region Functions
        /// <summary>
        /// Apply any changes
        /// </summary>
        public void Apply()
        {
            // Student payments are written before class fees. Each dictionary is cleared only
            // after all of its items were passed to SetItem, so an exception mid-loop leaves the
            // remaining entries pending.
            if (_changedFeePaymentDic.Count > 0)
            {
                var model = DatabaseFactory.Model<StudentFeePayments>();

                foreach (var item in _changedFeePaymentDic.Values)
                {
                    // SetItem returns the stored ID. It is kept so that a newly inserted record is
                    // compared by its real ID afterwards.
                    int paymentId = model.SetItem(item);
                    if (StudentRef == _studentFeePayment.StudentRef)
                    {
                        // The form and the baseline take the saved record's ID and values. Without
                        // this, the next IsChanged would still compare against the pre-save record
                        // and report a change.
                        PaidID = paymentId;
                        _studentFeePayment = NewStudentFeePayment;
                        _studentFeePayment.ID = paymentId;
                    }
                }
                // This runs after the loop so that a later IsChanged only reports edits made after
                // this save.
                _changedFeePaymentDic.Clear();
            }

            if (_changedClassFeeDic.Count > 0)
            {
                var model = DatabaseFactory.Model<SelnoNor.ClassFee.ClassFees>();

                foreach( var item in _changedClassFeeDic.Values)
                {
                    // The stored ID becomes the form's and the baseline's, so the next Apply
                    // updates this row instead of inserting it again.
                    int id = model.SetItem(item);
                    if (item.AcademicYearRef == AcademicYearRef)
                    {
                        PaymentID = id;
                        _classFeeItem = NewClassFeeItem;
                    }
                }
                _changedClassFeeDic.Clear();
            }
        }

        /// <summary>
        /// Update the view from a class fee item
        /// </summary>
        /// <typeparam name="T">Model type</typeparam>
        /// <param name="item">Item</param>
        public override void UpdateView<T>(T item)
        {
            // Both halves are reset to blank items first, so no values from a previously shown
            // year or student survive. A non-ClassFeeItem argument leaves the form blank.
            ShowMonthlyFee = Visibility.Collapsed;
            SetView( new StudentFeePayment());
            SetView( new ClassFeeItem());

            // Only ClassFeeItem is handled. Any other model type produces an empty form.
            ClassFeeItem t = item as ClassFeeItem;
            if (t == null)
            {
                return;
            }
            SetView(t);
        }

        /// <summary>
        /// Update view from a class fee item
        /// </summary>
        /// <param name="classFeeItem">Class fee item</param>
        /// <param name="studentRef">Student reference</param>
        public void UpdateView( ClassFeeItem classFeeItem, string studentRef)
        {
            // The blank resets below also replace both comparison baselines, so changes pending
            // against the old record are no longer detected.
            ShowMonthlyFee = Visibility.Visible;
            SetView(new StudentFeePayment());
            SetView(new ClassFeeItem());
            // This call sets AcademicYearRef, which the payment lookup below needs. Keep it before
            // GetItem.
            SetView( classFeeItem);
            // StudentRef is assigned before the lookup. If GetItem returns null, SetView builds
            // its baseline from the form, and that baseline then carries this student.
            StudentRef = studentRef;
            // When no payment exists, the baseline equals the blank form. No change is reported
            // until the user edits a field.
            SetView(DatabaseFactory.Model<StudentFeePayments>().GetItem( AcademicYearRef, studentRef));
        }

        /// <summary>
        /// Gets whether fee pament has changed
        /// </summary>
        /// <param name="payment">Payment</param>
        /// <returns>True if changed</returns>
        private bool HasFeePaymentChanged(StudentFeePayment payment)
        {
            // Without a year key there is nothing to file the change under, so such a record never
            // counts as changed.
            if (payment?.AcademicYearRef == null)
            {
                return false;
            }

            // This compares the form against the last loaded or saved record. MonthlyFee is
            // compared exactly as a double, so any difference at all counts as a change.
            if (PaidID == payment.ID &&
                StudentRef == payment.StudentRef &&
                MonthlyFee == payment.MonthlyFee &&
                Paid1 == payment.Paid1 &&
                Paid2 == payment.Paid2 &&
                Paid3 == payment.Paid3 &&
                Paid4 == payment.Paid4 &&
                Paid5 == payment.Paid5 &&
                Paid6 == payment.Paid6 &&
                Paid7 == payment.Paid7 &&
                Paid8 == payment.Paid8 &&
                Paid9 == payment.Paid9 &&
                Paid10 == payment.Paid10 &&
                Paid11 == payment.Paid11 &&
                Paid12 == payment.Paid12 &&
                Paid13 == payment.Paid13 &&
                Paid14 == payment.Paid14)
            {
                // When the form matches the baseline, any earlier pending entry for this year is
                // dropped. This covers the case where an edit was reverted by hand.
                if (_changedFeePaymentDic.ContainsKey(payment.AcademicYearRef))
                {
                    _changedFeePaymentDic.Remove(payment.AcademicYearRef);
                }

                // The result can still be true when entries for other years are pending.
                return _changedFeePaymentDic.Count > 0;
            }

            // Entries are keyed by academic year, so only one pending payment is kept per year.
            // The value added here is overwritten on the next line with the current form snapshot.
            if (!_changedFeePaymentDic.ContainsKey(payment.AcademicYearRef))
            {
                _changedFeePaymentDic.Add(payment.AcademicYearRef, payment);
            }
            
            _changedFeePaymentDic[payment.AcademicYearRef] = NewStudentFeePayment;

            return true;
        }

        /// <summary>
        /// Gets whether clas sfee has changed
        /// </summary>
        /// <param name="classFeeItem">Class fee item</param>
        /// <returns>True if changed</returns>
        private bool HasClassFeeChanged( ClassFeeItem classFeeItem)
        {
            // Without a year key there is nothing to file the change under, so such a record never
            // counts as changed.
            if (classFeeItem?.AcademicYearRef == null)
            {
                return false;
            }

            // This compares the form against the last loaded class fee item, including the year
            // itself. Changing AcademicYearRef counts as a change but is filed under the old
            // year's key.
            if (PaymentID == classFeeItem.ID &&
                AcademicYearRef == classFeeItem.AcademicYearRef &&
                Hifz == classFeeItem.Hifz &&
                Nazirah == classFeeItem.Nazirah &&
                Payment1 == classFeeItem.Payment1 &&
                Payment2 == classFeeItem.Payment2 &&
                Payment3 == classFeeItem.Payment3 &&
                Payment4 == classFeeItem.Payment4 &&
                Payment5 == classFeeItem.Payment5 &&
                Payment6 == classFeeItem.Payment6 &&
                Payment7 == classFeeItem.Payment7 &&
                Payment8 == classFeeItem.Payment8 &&
                Payment9 == classFeeItem.Payment9 &&
                Payment10 == classFeeItem.Payment10 &&
                Payment11 == classFeeItem.Payment11 &&
                Payment12 == classFeeItem.Payment12 &&
                Payment13 == classFeeItem.Payment13 &&
                Payment14 == classFeeItem.Payment14)
            {
                // A reverted edit removes the pending entry for this year.
                if (_changedClassFeeDic.ContainsKey(classFeeItem.AcademicYearRef))
                {
                    _changedClassFeeDic.Remove(classFeeItem.AcademicYearRef);
                }

                return _changedClassFeeDic.Count > 0;
            }

            // Only one pending class fee is kept per year. The stored value is always the latest
            // form snapshot, never the original item.
            if (!_changedClassFeeDic.ContainsKey(classFeeItem.AcademicYearRef))
            {
                _changedClassFeeDic.Add(classFeeItem.AcademicYearRef, classFeeItem);
            }
            _changedClassFeeDic[classFeeItem.AcademicYearRef] = NewClassFeeItem;

            return true;
        }

        
        /// <summary>
        /// Set view from a class fee item
        /// </summary>
        /// <param name="classFeeItem">Class fee item</param>
        private void SetView( ClassFeeItem classFeeItem)
        {
            // A null item leaves both the form values and the baseline unchanged.
            if (classFeeItem == null)
            {
                return;
            }

            PaymentID = classFeeItem.ID;
            AcademicYearRef = classFeeItem.AcademicYearRef;
            Hifz = classFeeItem.Hifz;
            Nazirah = classFeeItem.Nazirah;
            Payment1 = classFeeItem.Payment1;
            Payment2 = classFeeItem.Payment2;
            Payment3 = classFeeItem.Payment3;
            Payment4 = classFeeItem.Payment4;
            Payment5 = classFeeItem.Payment5;
            Payment6 = classFeeItem.Payment6;
            Payment7 = classFeeItem.Payment7;
            Payment8 = classFeeItem.Payment8;
            Payment9 = classFeeItem.Payment9;
            Payment10 = classFeeItem.Payment10;
            Payment11 = classFeeItem.Payment11;
            Payment12 = classFeeItem.Payment12;
            Payment13 = classFeeItem.Payment13;
            Payment14 = classFeeItem.Payment14;
            // This must run after the year and all fourteen dates are assigned, since it reads
            // them.
            SetDateVisibility();
            // The baseline is stored last, so it matches exactly what the form now shows.
            _classFeeItem = classFeeItem;
        }

        /// <summary>
        /// Set view from a fee payment
        /// </summary>
        /// <param name="payment">Payment</param>
        private void SetView(StudentFeePayment payment)
        {
            // A missing record falls back to a snapshot of the current form. Both the form and the
            // baseline then hold the same values and count as unchanged.
            if (payment == null)
            {
                payment = NewStudentFeePayment;
            }

            PaidID = payment.ID;
            StudentRef = payment.StudentRef;
            MonthlyFee = payment.MonthlyFee;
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
            // From here on, this item is the baseline that HasFeePaymentChanged compares against.
            _studentFeePayment = payment;
        }

        /// <summary>
        /// Sets date/field visibility
        /// </summary>
        private void SetDateVisibility()
        {
            // Early returns leave the ShowPayment values from the previous item in place. In the
            // editable screen every due date is shown, as if the start year were 0.
            if (!IsEditable && AcademicYearRef == null)
            {
                return;
            }

            // With fewer than two parts after splitting on '-', no start year can be read, so
            // visibility is left as it was.
            var split = (AcademicYearRef ?? string.Empty).Split('-');
            if (!IsEditable && split.Length < 2)
            {
                return;
            }

            // This throws FormatException if the text before the first '-' is not an integer.
            int startYear = IsEditable ? 0 : int.Parse(split[0]);

            // A date whose year is earlier than the start year is hidden. A default DateTime has
            // year 1, so unset dates are always hidden whenever a start year was parsed.
            ShowPayment1 = Payment1.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment2 = Payment2.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment3 = Payment3.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment4 = Payment4.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment5 = Payment5.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment6 = Payment6.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment7 = Payment7.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment8 = Payment8.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment9 = Payment9.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment10 = Payment10.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment11 = Payment11.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment12 = Payment12.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment13 = Payment13.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
            ShowPayment14 = Payment14.Year < startYear ? Visibility.Collapsed : Visibility.Visible;
        }
        #endregion
    }
}
