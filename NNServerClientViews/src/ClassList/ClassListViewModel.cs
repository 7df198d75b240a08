/*
 * Holds the state of the class-list screen. UpdateView takes a server and points NNDatabase at it,
 * then waits on a worker thread for the data. Once the data is there, it builds the class tree
 * from the database and selects the first class through the SelectItem delegate that the view
 * supplies. When a tree node is chosen, the generic UpdateView fills ClassName and PersonRows from
 * it. Every bound property is stored through the base ViewModel's GetValue/SetValue.
 */
using System;
using System.Windows;
using NNTCPInterface;
using NNViewModel;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NNServerClientViews.ClassList.Control;

namespace NNServerClientViews.ClassList
{
    public class ClassListViewModel : ViewModel
    {
        /// <summary>
        /// Read by the wait loop in UpdateView; set true when a load starts and cleared by the
        /// finalizer.
        /// </summary>
        bool _isActive;

        public ClassListViewModel()
        {
            ClassName = "Not Selected";
        }

        ~ClassListViewModel()
        {
            _isActive = false;
        }

        public override void UpdateView() {}

        /// <summary>
        /// Steps run in order: clear the old list, show the loading message, wait off the UI
        /// thread, build the list, select the first class, then hide the message.
        /// </summary>
        public async void UpdateView(Window owner, NetworkItem server)
        {
            _isActive = true;

            ClassItemList?.Clear();

            MessageView.ShowMessage("Loading Database");

            await Task.Factory.StartNew(() =>
            {
                NNDatabase.Set(server);

                // Busy-waits until NNDatabase reports a valid database, this view model is
                // deactivated, or ten seconds have passed.
                var waited = System.Diagnostics.Stopwatch.StartNew();
                do { } while (!NNDatabase.HasValidDB && _isActive && waited.ElapsedMilliseconds < 10 * 1000); // wait for data to load
            });

            // Built from NNDatabase.DB after the wait, even when the wait ended on the ten-second
            // limit rather than on a valid database.
            ClassItemList = new ObservableCollection<object>(new AllocatedClassList());
            // SelectItem stays null until the view's constructor assigns it; index 0 picks the
            // first class.
            if (ClassItemList.Count > 0) SelectItem(0);

            MessageView.HideMessage();
        }

        /// <summary>
        /// The tree view calls this with the selected node; ClassName becomes the heading and
        /// PersonRows becomes that node's attendance rows.
        /// </summary>
        public override void UpdateView<TValue>(TValue value)
        {
            var node = value as IClassTreeNode;

            ClassName = node.ClassName;
            PersonRows = new ObservableCollection<object>(node.Items);
        }

        /// <summary>
        /// Assigned by ClassListView to its tree's SelectItem.
        /// </summary>
        public Action<int> SelectItem { get; set; }
        public ObservableCollection<object> ClassItemList { get => GetValue<ObservableCollection<object>>(); set => SetValue(value); }
        public string ServerName { get => GetValue<string>(); set => SetValue(value); }
        public ObservableCollection<object> PersonRows { get => GetValue<ObservableCollection<object>>(); set => SetValue(value); }
        public string ClassName { get => GetValue<string>(); set => SetValue(value); }
    }
}
