/*
 * Sends a batch of SMS packets and shows its progress. SendSMS must be called before the window is
 * shown, to give the model the client, the packets and the send delegate. The Loaded handler then
 * runs the model's SendAll on a thread-pool thread. The progress bar binds to Sent out of Total,
 * and the list shows the Replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using NNTCPInterface;
using NNTCPInterface.Packets;

namespace NNSMSControls.Views
{
    /// <summary>Shows the batch being sent: a progress bar and each reply.</summary>
    public class SendCollectionView : Window
    {
        public SendCollectionView()
        {
            Title = "Send SMS";
            Width = 400;
            Height = 350;
            // ViewModel comes from a property initializer, which runs before this constructor
            // body, so it already exists here.
            DataContext = ViewModel;
            var progress = new ProgressBar { Height = 16 };
            progress.SetBinding(ProgressBar.ValueProperty, new Binding(nameof(SendCollectionViewModel.Sent)));
            progress.SetBinding(ProgressBar.MaximumProperty, new Binding(nameof(SendCollectionViewModel.Total)));
            var panel = new DockPanel();
            DockPanel.SetDock(progress, Dock.Top);
            panel.Children.Add(progress);
            panel.Children.Add(new ListBox { ItemsSource = ViewModel.Replies });
            Content = panel;
            // Task.Run keeps the send loop off the UI thread, so the window stays responsive while
            // the batch goes out.
            Loaded += async (s, e) => await Task.Run(ViewModel.SendAll);
        }

        public SendCollectionViewModel ViewModel { get; } = new SendCollectionViewModel();

        /// <summary>The batch starts when the window shows.</summary>
        public void SendSMS(NetworkItem client, IEnumerable<SMSPacket> packets, Action<SMSPacket, Action<string>> send)
        {
            ViewModel.Client = client;
            // ToList enumerates the packets once, now, so later changes to their source do not
            // reach the batch.
            ViewModel.Packets = packets.ToList();
            ViewModel.Send = send;
        }
    }
}
