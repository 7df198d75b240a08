/*
 * A day cell in the month grid. A double click opens a booking dialog set to the cell's date, and
 * every press reports the cell as selected.
 */
using SelnoNor.Calendar;
using System.Windows.Controls;
using System.Windows.Input;

namespace DrasaRo.Calendar.Days
{
    /// <summary>
    /// Interaction logic for MonthDay.xaml
    /// </summary>
    public partial class MonthDay : UserControl
    {
        private MonthDayViewModel DataModel => DataContext as MonthDayViewModel;

        public MonthDay()
        {
            InitializeComponent();
        }

        private void OnGridPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if(e.ClickCount>1)
            {
                var newEvent = new BookAppointmentDlg();
                // The new appointment is on the day that was clicked.
                var appointment = newEvent.DataContext as BookAppointmentDlgViewModel;
                // Start and end both take the cell's date, so the new booking begins as a one-day
                // event.
                appointment.StartDate = appointment.EndDate = DataModel.CurrentDate;
                newEvent.ShowDialog();
                // ShowDialog is modal, so this refresh runs only after the dialog closes and can
                // show a newly booked event.
                DataModel.UpdateCanvasItems();
            }
            // Single and double presses both pass the cell to the selection callback; nothing
            // happens when no callback is set.
            DataModel.SelectionChanged?.Invoke(DataModel);
        }
    }
}
