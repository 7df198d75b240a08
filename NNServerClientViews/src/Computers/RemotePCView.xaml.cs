/*
 * Code-behind for the remote-computer view. It builds its XAML and exposes its DataContext as a
 * RemotePCViewModel; its tree handlers and SelectItem have empty bodies.
 */
using System.Windows;
using System.Windows.Controls;
using NNTCPInterface;
using NNViewModel;

namespace NNServerClientViews.Computers
{
    /// <summary>
    /// Interaction logic for RemotePCView.xaml
    /// </summary>
    public partial class RemotePCView : UserControl
    {
        public RemotePCView()
        {
            InitializeComponent();
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            SelectItem(0);
        }

        void OnTvSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

        }

        void OnTvExpanded(object sender, RoutedEventArgs e)
        {
        }

        public void SelectItem(int index)
        {

        }

        /// <summary>
        /// Gives null when the DataContext is of any other type.
        /// </summary>
        public RemotePCViewModel ViewModel => DataContext as RemotePCViewModel;
    }
}
