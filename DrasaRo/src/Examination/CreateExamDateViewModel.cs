/*
 * Edits the four column headings and the time of day of one assessment content record and shows
 * the result as an A4 print preview. The record is handed in through UpdateView<T>, which looks up
 * the stored version and copies its headings and time into the window's fields. Loading the window
 * creates the control model and the preview model and renders once. Idle polling recomputes
 * ApplyData from the control's unsaved edits and from the typed time. Apply saves through the
 * control model and then writes the new time.
 */
using DatabaseInterface;
using SelnoNor.Exams;
using DrasaRo.Examination.Controls;
using NNPrinter;
using NNSkinEditor;
using NNSkinEditor.Script;
using NNViewModel;
using System;
using System.Windows;

namespace DrasaRo.Examination
{
    public class CreateExamDateViewModel : WindowViewModel
    {
        MVVMControl _mvvmControl;
        ISkinViewModel _skinViewModel;
        /// <summary>
        /// Holds the control last placed in the preview; UpdateView replaces it on every refresh.
        /// </summary>
        AssesmentDefaultCtrl _assesmentDefaultCtrl;
        AssesmentContents _assesmentContents;
        AssesmentContent _assesmentContent;

        public CreateExamDateViewModel()
        {
           
            UpdateViewCommand = new Command(UpdateViewCommandExecute);
        }

        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
            // The control model exists only from this point, so OnIdle does nothing before the
            // window has loaded.
            _skinViewModel = new AssesmentDefaultCtrlModel();
            _assesmentContents = DatabaseFactory.Model<AssesmentContents>();

            // The preview model has to exist before UpdateView, which renders into it.
            DataModel = new PrintPreViewModel();
            UpdateView();
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            if (_skinViewModel == null) return;
            // True when the control holds unsaved edits or the typed time differs from the stored
            // time of day; the Apply command's state is refreshed on every idle pass.
            ApplyData = _skinViewModel.HasChanged || HasDateTimeChanged();
            ApplyCommand.RaiseCanExecute();
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
        }

        public Command UpdateViewCommand { get; set; }

        private void UpdateViewCommandExecute(object parameter)
        {
            UpdateView();
        }


        protected override bool ApplyCanExecute(object parameter)
        {
            // The base result is discarded, so only ApplyData decides whether Apply is enabled.
            base.ApplyCanExecute(parameter);
            return ApplyData;
        }

        protected override void ApplyExecute(object parameter)
        {
            if (_skinViewModel.HasChanged)
            {
                // Save returns the saved object, and it replaces the held record so the time
                // written next and later comparisons use it.
                _assesmentContent = _skinViewModel.Save(_assesmentContent) as AssesmentContent;
            }

            // Runs after the control save so the new time goes onto the record Save returned;
            // SetDateTime then stores it with SetItem.
            if (HasDateTimeChanged())
                SetDateTime();
            base.ApplyExecute(parameter);
        }

        public override void UpdateView()
        {
            // The headings are pushed into the control model before it is refreshed with the
            // record, so the headings loaded into this window appear in the rendered sheet.
            var assesmentDefaultCtrlModel = _skinViewModel as AssesmentDefaultCtrlModel;
            assesmentDefaultCtrlModel.Column1Name = ColumnName1;
            assesmentDefaultCtrlModel.Column2Name = ColumnName2;
            assesmentDefaultCtrlModel.Column3Name = ColumnName3;
            assesmentDefaultCtrlModel.Column4Name = ColumnName4;

            _skinViewModel.UpdateView(_assesmentContent);

            // A new control is built on every refresh, as wide as an A4 page and 100 units taller
            // than one, and becomes the preview's only element.
            DataModel.UpdateView(NNPrinter.PageLayout.A4s, 90d, new DocumentElement[] { new DocumentElement(_assesmentDefaultCtrl = new AssesmentDefaultCtrl(_skinViewModel) { Height = PageLayout.A4s.Size.Height + 100, Width = PageLayout.A4s.Size.Width }) });
        }

        public override void UpdateView<T>(T item)
        {
            var assesmentContent = item as AssesmentContent;
            if (assesmentContent == null) return;

            // The date is taken from the passed item before the lookup replaces it, because the
            // stored record may carry another date or time.
            var date = assesmentContent.AssesmentDate;

            _assesmentContents = DatabaseFactory.Model<AssesmentContents>();
            // When nothing is stored for this subject, class and objective in the date's exam
            // period, the passed item is used.
            assesmentContent = _assesmentContents.GetItem(assesmentContent.SubjectRef, assesmentContent.ClassRef, assesmentContent.CourseObjectiveRef, assesmentContent.AcademicYear, date) ?? assesmentContent;
            // The passed date wins over the stored one: if the stored record says 14:30 and the
            // passed item 09:00, the hour field shows "09".
            assesmentContent.AssesmentDate = date;

            ColumnName1 = assesmentContent.Column1Name;
            ColumnName2 = assesmentContent.Column2Name;
            ColumnName3 = assesmentContent.Column3Name;
            ColumnName4 = assesmentContent.Column4Name;
            // Each time part goes through its property setter, so it is padded to two digits and
            // capped.
            UpdateDateTime(assesmentContent.AssesmentDate);

            _assesmentContent = assesmentContent;            
        }

        private void AddSkin(SkinLayout skinLayout)
        {
            _mvvmControl = new MVVMControl(skinLayout);            
            _mvvmControl.Model.GetControl(null);

            _skinViewModel = _mvvmControl.Model.Control as ISkinViewModel;
            DataModel.UpdateView(NNPrinter.PageLayout.A4s, 90d, new DocumentElement[] { new DocumentElement(_mvvmControl.View) });
        }

        private void UpdateDateTime(DateTime dateTime)
        {
            // Day, full month name and four-digit year; the time is shown separately in the hour,
            // minute and second fields.
            BookInDate = dateTime.ToString("dd MMMM yyyy");
            TextHour = dateTime.Hour.ToString();
            TextMin = dateTime.Minute.ToString();
            TextSec = dateTime.Second.ToString();
        }

        private void SetDateTime()
        {
            // Keeps the date part and replaces only the time of day with the typed fields, for
            // example the same day at 14:05:30.
            _assesmentContent.AssesmentDate = _assesmentContent.AssesmentDate.Date + GetTime();
            _assesmentContents.SetItem(_assesmentContent);
        }

        private bool HasDateTimeChanged()
        {
            // Only the time of day is compared; a different date part alone never counts as a
            // change.
            return _assesmentContent.AssesmentDate.TimeOfDay.CompareTo(GetTime()) != 0;
        }

        private TimeSpan GetTime()
        {
            // Values stored through the setters are already two-digit numbers capped at 23 or 59.
            return new TimeSpan(int.Parse(TextHour), int.Parse(TextMin), int.Parse(TextSec));
        }

        /// <summary>
        /// Keeps the first two characters and caps them at 23 for hours or 59 for minutes and
        /// seconds. For example, "9" gives "09", "123" gives "12" and "75" gives "59". Unparseable
        /// text keeps the previous value.
        /// </summary>
        private string ToTwoDecimal(string property, string value)
        {
            int n;
            if (int.TryParse(value?.Length > 2 ? value.Substring(0, 2) : value, out n))
            {
                if (property == "TextHour" && n > 23)
                    n = 23;
                else if (n > 59)
                    n = 59;
                return n.ToString("D2");
            }
            // Returning the current value makes the setter store the same text again, so bad input
            // leaves the field unchanged.
            return Getstring(property);
        }

        /// <summary>
        /// Print preview model; set when the window loads and filled by UpdateView.
        /// </summary>
        public PrintPreViewModel DataModel
        {
            get { return GetValue<PrintPreViewModel>("DataModel"); }
            set { SetValue<PrintPreViewModel>("DataModel", value); }
        }
        public string BookInDate
        {
            get { return Getstring("BookInDate"); }
            set { SetValue<string>("BookInDate", value); }
        }
        public string TextHour
        {
            get { return Getstring("TextHour"); }
            // The setter stores the normalised text, so the getter returns a capped two-digit
            // value rather than what was typed.
            set { SetValue<string>("TextHour", ToTwoDecimal("TextHour", value)); }
        }
        public string TextMin
        {
            get { return Getstring("TextMin"); }
            set { SetValue<string>("TextMin", ToTwoDecimal("TextMin", value)); }
        }
        public string TextSec
        {
            get { return Getstring("TextSec"); }
            set { SetValue<string>("TextSec", ToTwoDecimal("TextSec", value)); }
        }
        public string ColumnName1
        {
            get { return Getstring("ColumnName1"); }
            set { SetValue<string>("ColumnName1", value); }
        }
        public string ColumnName2
        {
            get { return Getstring("ColumnName2"); }
            set { SetValue<string>("ColumnName2", value); }
        }
        public string ColumnName3
        {
            get { return Getstring("ColumnName3"); }
            set { SetValue<string>("ColumnName3", value); }
        }
        public string ColumnName4
        {
            get { return Getstring("ColumnName4"); }
            set { SetValue<string>("ColumnName4", value); }
        }
    }
}
