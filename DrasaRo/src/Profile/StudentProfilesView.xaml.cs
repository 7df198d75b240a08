using System.Linq;
using System.Windows;
using System.Windows.Controls;

using DrasaRo.Search;
using SelnoNor.Profile.Common;

namespace DrasaRo.Profile
{
    /// <summary>
    /// Interaction logic for StudentProfilesView.xaml
    /// </summary>
    public partial class StudentProfilesView : Window
    {
        public StudentProfilesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so that InitializeComponent runs first.
        /// </summary>
        public StudentProfilesView(IPersonName person) : this()
        {
            // The person the view is opened for is selected once the list has loaded.
            Loaded += (sender, e) => ViewModel.SelectedProfile = ViewModel.ProfileList?.FirstOrDefault(x => x.Person?.ID == person?.ID);
        }

        public StudentProfilesView(string studentRef) : this()
        {
            Loaded += (sender, e) => ViewModel.SelectedProfile = ViewModel.ProfileList?.FirstOrDefault(x => x.StudentRef == studentRef);
        }

        private StudentProfilesViewModel ViewModel => DataContext as StudentProfilesViewModel;

    }
}
