/*
 * A fixed-size window titled Network that shows a RemotePCView, bound to a new RemotePCViewModel
 * for each window opened.
 */
using System.Windows;
using NNServerClientViews.Computers;

namespace NNSMSControls.Views
{
    /// <summary>The machines on the school network.</summary>
    public class MobileListView : Window
    {
        public MobileListView()
        {
            Title = "Network";
            Width = 500;
            Height = 400;
            Content = new RemotePCView { DataContext = new RemotePCViewModel() };
        }
    }
}
