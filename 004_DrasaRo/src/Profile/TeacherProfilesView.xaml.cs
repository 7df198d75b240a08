namespace DrasaRo.Profile
{
  using SelnoNor.Profile.Common;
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
    }
    public IPersonName Person { get; }

    /// <summary>
    /// Null when the DataContext is not a TeacherProfilesViewModel.
    /// </summary>
    private TeacherProfilesViewModel ViewModel { get { return DataContext as TeacherProfilesViewModel; } }
  }
}
