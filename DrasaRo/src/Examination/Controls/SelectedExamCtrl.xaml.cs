/*
 * Code-behind for one exam slot that passes user actions to the SelectedExamCtrlModel in its
 * DataContext, and every handler assumes that model is there. A filled slot can be dragged out
 * with its model as the payload. An empty slot accepts another slot's model, which moves that
 * exam, or an AssesmentContent, which places one. Double-click opens the date editor, and the
 * close button empties the slot.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelnoNor.Exams;

namespace DrasaRo.Examination.Controls
{
    /// <summary>
    /// Interaction logic for SelectedExamCtrl.xaml
    /// </summary>
    public partial class SelectedExamCtrl : UserControl
    {
       
        public SelectedExamCtrl()
        {
            InitializeComponent();
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            // A slot that already shows an exam ignores drops, so one exam cannot overwrite
            // another.
            if(DataModel.Visible == Visibility.Visible) return;

            // Checked before AssesmentContent so that a drag from another slot is handled as a
            // move of that slot's exam.
            if (e.Data.GetDataPresent(typeof(SelectedExamCtrlModel)))
            {
                DataModel.UpdateDrop(e.Data.GetData(typeof(SelectedExamCtrlModel)) as SelectedExamCtrlModel);
                return;
            }

            if (e.Data.GetDataPresent(typeof(AssesmentContent)))
            {
                DataModel.UpdateDrop(e.Data.GetData(typeof(AssesmentContent)) as AssesmentContent);
            }
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(AssesmentContent)))
            {
                e.Effects = DragDropEffects.Copy;
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Only a visible slot holds an exam, so an empty slot never starts a drag.
            if (DataModel.Visible == Visibility.Collapsed) return;
            if (e.LeftButton == MouseButtonState.Pressed)
                DataModel.StartDrop(this);
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataModel.ShowExamDateView();
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            DataModel.HidePanel();
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        public SelectedExamCtrlModel DataModel => DataContext as SelectedExamCtrlModel;

     

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // Only an AssesmentContent drag is marked as a copy here, and every other payload, a
            // slot model included, gets None on entry.
            if (e.Data.GetDataPresent(typeof(AssesmentContent)))
            {
                e.Effects = DragDropEffects.Copy;
                return;
            }

            e.Effects = DragDropEffects.None;
        }

        private void OnDragLeave(object sender, DragEventArgs e)
        {
           
        }
    }
}
