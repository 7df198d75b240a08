using System.Linq;
using System.Windows;
using SelnoNor.Profile.Common;

namespace DrasaRo.Profile
{
    /// <summary>
    /// The examiners: external ones and teachers who examine.
    /// </summary>
    public partial class ExaminersProfilesDlg : Window
    {
        public ExaminersProfilesDlg()
        {
            InitializeComponent();
            // The view model moves the tree selection after adding or removing an examiner.
            ViewModel.SelectItem = _profiles.SelectItem;
        }

        public ExaminersProfilesDlg(IPersonName person) : this()
        {
            Person = person;
            // The examiner the dialog is opened for is selected once the list has loaded.
            Loaded += (sender, e) =>
            {
                int index = ViewModel.ProfileList?.IndexOf(ViewModel.ProfileList.FirstOrDefault(x => x.Person.ID == person?.ID)) ?? -1;
                if (index >= 0)
                    _profiles.SelectItem(index);
            };
        }

        /// <summary>The examiner the dialog was opened for.</summary>
        public IPersonName Person { get; }

        private ExaminersProfilesDlgViewModel ViewModel => DataContext as ExaminersProfilesDlgViewModel;
    }
}
