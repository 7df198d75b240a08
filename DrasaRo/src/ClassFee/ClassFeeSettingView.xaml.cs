using System;
using System.Collections.ObjectModel;
using System.Windows;
using DatabaseInterface;
using DrasaRo.AllocateClass.Controls;
using DrasaRo.ClassFee.Controls;
using NNViewModel;
using SelnoNor.Calendar;
using SelnoNor.ClassFee;

namespace DrasaRo.ClassFee
{
    /// <summary>
    /// The class fees of a year, and, when opened for a class row, that student's payments.
    /// </summary>
    public partial class ClassFeeSettingView : Window
    {
        public ClassFeeSettingView()
        {
            InitializeComponent();
        }

        public ClassFeeSettingViewModel DataModel => DataContext as ClassFeeSettingViewModel;

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            DialogResult = DataModel.Applied;
        }
    }

    public class ClassFeeSettingViewModel : ClassFeeDetailCtrlModel
    {
        public ClassFeeSettingViewModel()
        {
            AcademicYearList = new ObservableCollection<string>(AcademicYears.AcademicYearList(DateTime.Now.Year));
            ApplyCommand = new Command(x => { if (IsChanged) Apply(); Applied = true; });
            SelectedYear = DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear();
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            // A row of another year moves to that year, which shows the row's student in turn.
            if (info == nameof(PersonItem) && SelectedYear != PersonItem.AcademicYear)
                SelectedYear = PersonItem.AcademicYear;
            else if (info == nameof(SelectedYear) || info == nameof(PersonItem))
            {
                // A year without a fee schedule starts from a blank one for that year.
                var fees = DatabaseFactory.Model<ClassFees>().GetItem(SelectedYear) ?? new ClassFeeItem { AcademicYearRef = SelectedYear };
                if (PersonItem == null)
                    UpdateView(fees);
                else
                    UpdateView(fees, PersonItem.StudentRef);
            }
        }

        public Command ApplyCommand { get; }

        public bool Applied { get; private set; }

        public ObservableCollection<string> AcademicYearList { get; }

        public string SelectedYear { get => Getstring(); set => SetValue(value); }

        /// <summary>The class row whose student's payments are shown.</summary>
        public AllocatePersonItem PersonItem
        {
            get => GetValue<AllocatePersonItem>();
            set => SetValue(value);
        }
    }
}
