/*
 * Hosts the complaints record form. The db constructor loads the XAML and attaches a
 * ComplaintsRecordCtrlViewModel, while the parameterless one leaves DataContext for the print
 * preview to assign.
 */
using DatabaseInterface;
using SelnoNor.Reports;
using DrasaRo.Search;
using NNViewModel;
using System.Windows;

namespace DrasaRo.Reports.Control
{
    /// <summary>
    /// Interaction logic for ComplaintsRecordCtrl.xaml
    /// </summary>
    public partial class ComplaintsRecordCtrl
    {

        public ComplaintsRecordCtrl()
        {
            InitializeComponent();
        }

        public ComplaintsRecordCtrl(IDatabaseContext db) : this()
        {
            this.DataContext = new ComplaintsRecordCtrlViewModel(db);
        }
        ComplaintsRecordCtrlViewModel ViewModel => DataContext as ComplaintsRecordCtrlViewModel;

    }
}
