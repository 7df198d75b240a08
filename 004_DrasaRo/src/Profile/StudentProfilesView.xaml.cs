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
        }

        public StudentProfilesView(string studentRef) : this()
        {
        }

    }
}
