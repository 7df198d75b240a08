/*
 * User control that accepts an image file dropped onto it and stores the file's raw bytes as the
 * birth certificate on whatever object is its DataContext.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace DrasaRo.Profile.Students
{
	/// <summary>
	/// Interaction logic for AdmittanceDetailsCtrl.xaml
	/// </summary>
	public partial class AdmittanceDetailsCtrl : UserControl
	{
		public AdmittanceDetailsCtrl()
		{
			this.InitializeComponent();
		}

		private void OnImageDragEnter(object sender, DragEventArgs e)
		{
			// Drags that carry no file list, or whose source is the handling element itself, are
			// marked as not droppable.
			if (!e.Data.GetDataPresent(DataFormats.FileDrop) || sender == e.Source)
			{
				e.Effects = DragDropEffects.None;
			}
		}

		private void OnImageDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				var files = (string[])e.Data.GetData(DataFormats.FileDrop);
				// Only the first dropped file is checked and stored; the rest are ignored.
				if (files == null || files.Length < 1 || !IsValidImage(files[0]))
				{
					return;
				}
				BirthCertificate = File.ReadAllBytes(files[0]);
			}
		}

		private bool IsValidImage(string filename)
		{
			try
			{
				new BitmapImage(new Uri(filename));
			}
			// An unknown format, a corrupt or truncated file and a file that cannot be read are
			// all rejected.
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		private byte[] BirthCertificate
		{
			// Bound at run time, so the DataContext must expose a BirthCertificate property, or
			// the access throws.
			get => ((dynamic)DataContext).BirthCertificate;
			set => ((dynamic)DataContext).BirthCertificate = value;
		}
	}
}
