namespace DrasaRo.Profile
{
  using SelnoNor.Profile.Common;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;

  public partial class TeacherProfilesView : Window
  {
    public TeacherProfilesView()
    {
      InitializeComponent();
    }
    public TeacherProfilesView( IPersonName person )
      : this()
    {
      Person = person;
      // The person the view is opened for is selected once the list has loaded.
      Loaded += (sender, e) => ViewModel.SelectedProfile = ViewModel.ProfileList?.FirstOrDefault(x => x.Person?.ID == person?.ID);
    }
    public IPersonName Person { get; }

    /// <summary>
    /// Null when the DataContext is not a TeacherProfilesViewModel.
    /// </summary>
    private TeacherProfilesViewModel ViewModel { get { return DataContext as TeacherProfilesViewModel; } }
  }
}
