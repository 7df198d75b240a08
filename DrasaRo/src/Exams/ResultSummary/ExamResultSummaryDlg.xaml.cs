/*
 * Dialog that summarises exam results, with a tree view of classes whose first item is selected
 * once the window has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace DrasaRo.Exams.ResultSummary
{
    public partial class ExamResultSummaryDlg : Window
    {
        
        public ExamResultSummaryDlg()
        {
            InitializeComponent();
        }
        public ExamResultSummaryDlg(string year)
            : this()
        {
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
        }

        private void OnClassListSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.SelectItem(0);
        }

        private void SelectItem(int index)
        {
            // Nothing happens when the index is past the end, or when the tree view has not yet
            // generated that item's container.
            if (this._tv.Items.Count > index)
            {
                var item = this._tv.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                if (item != null)
                {
                    item.IsSelected = true;
                }
            }
        }
    }
}
