/*
 * A day-view control that resizes its scroll area to fill the space below its label whenever the
 * control gets a new visual parent.
 */
using System.Windows;
using System.Windows.Controls;
using SelnoNor.Calendar;

namespace DrasaRo.Calendar.Days
{
    /// <summary>
    /// Interaction logic for WeekDayCtrl.xaml
    /// </summary>
    public partial class WeekDayCtrl : UserControl
    {
        public WeekDayCtrl()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            // Leaves a 10-unit margin: a height of 400 with a 30-high label gives 360. A result of
            // zero or less, as before layout, leaves the height unchanged.
            var newHeight = ActualHeight - _label.ActualHeight - 10;
            if (newHeight > 0)
            {
                _canvasScroll.Height = newHeight;
            }
        }
    }
}
