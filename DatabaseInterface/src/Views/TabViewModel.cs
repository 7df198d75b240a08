/*
 * One database tab, holding a name, a selection flag and the DatabaseCtrlModel behind the tab's
 * content, to which UpdateView is forwarded.
 */
using DatabaseInterface.UIControls;
using NNViewModel;

namespace DatabaseInterface.Views
{
    public class TabViewModel : ViewModel
    {
        public TabViewModel()
        { }

        public override void UpdateView()
        {
            DatabaseContext.UpdateView();
        }

        /// <summary>
        /// A plain property with no change notification, so a change made after binding does not
        /// update the view.
        /// </summary>
        public string Name { get; set; }

        public bool IsSelected
        {
            get { return GetValue<bool>("IsSelected"); }
            set { SetValue<bool>("IsSelected", value); }
        }

        public DatabaseCtrlModel DatabaseContext
        {
            get { return GetValue<DatabaseCtrlModel>("DatabaseContext"); }
            set { SetValue<DatabaseCtrlModel>("DatabaseContext", value); }
        }
    }
}
