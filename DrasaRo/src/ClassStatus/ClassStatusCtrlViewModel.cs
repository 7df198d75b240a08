using System;
using System.Collections.ObjectModel;
using DatabaseInterface;
using NNViewModel;
using SelnoNor;
using SelnoNor.Calendar;

namespace DrasaRo.ClassStatus
{
    /// <summary>
    /// The main window's class-status panel: the academic year chosen for the session, which the
    /// screens read through SelectedAcademicYearRef.
    /// </summary>
    public class ClassStatusCtrlViewModel : ViewModel
    {
        static string _selectedAcademicYearRef;

        public ClassStatusCtrlViewModel()
        {
            AcademicYearList = new ObservableCollection<string>(AcademicYears.AcademicYearList(DateTime.Now.Year));
            AcademicYearRef = SelectedAcademicYearRef;
        }

        /// <summary>The year chosen for the session; the current academic year until one is chosen.</summary>
        public static string SelectedAcademicYearRef
        {
            get => _selectedAcademicYearRef ?? (_selectedAcademicYearRef = MadresahDatabaseFactory.AcademicYearRef);
            set => _selectedAcademicYearRef = value;
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            if (info == nameof(AcademicYearRef))
                SelectedAcademicYearRef = AcademicYearRef;
        }

        public ObservableCollection<string> AcademicYearList { get => GetValue<ObservableCollection<string>>(); set => SetValue(value); }

        public string AcademicYearRef { get => Getstring(); set => SetValue(value); }
    }
}
