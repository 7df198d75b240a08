using System.Windows;
using System.Windows.Controls;

namespace NNCalendar.Controls
{
    /// <summary>The month and week tabs of a CalendarTabCtrlModel; it reloads when it is shown.</summary>
    public partial class CalendarTabCtrl : UserControl
    {
        public CalendarTabCtrl()
        {
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
                (DataContext as CalendarTabCtrlModel)?.UpdateView();
        }
    }
}
