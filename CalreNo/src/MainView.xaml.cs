using System.Windows;

namespace CalreNo
{
    /// <summary>
    /// The main window: ribbon, login panel, class status and calendar.
    /// </summary>
    public partial class MainView : Window
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
