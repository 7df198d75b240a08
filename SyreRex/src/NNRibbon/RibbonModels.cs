/*
 * View models for a ribbon: tabs hold groups, and groups hold buttons, in observable collections
 * so the view follows additions. Buttons and menu entries wrap their action in a Command.
 * RibbonImage turns a GDI bitmap handle into a WPF image source and gives null for a zero handle.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NNViewModel;

namespace SyreRex.NNRibbon
{
    /// <summary>A ribbon tab: its header, its groups and whether it shows.</summary>
    public class RibbonTabModel : ViewModel
    {
        public RibbonTabModel(string name)
        {
            Name = name;
            RibbonGroupData = new ObservableCollection<RibbonGroupModel>();
        }

        public string Name { get; }

        public Visibility Visible
        {
            get => GetValue<Visibility>();
            set => SetValue(value);
        }

        public ObservableCollection<RibbonGroupModel> RibbonGroupData
        {
            get => GetValue<ObservableCollection<RibbonGroupModel>>();
            set => SetValue(value);
        }
    }

    /// <summary>A group of buttons on a tab.</summary>
    public class RibbonGroupModel : ViewModel
    {
        public RibbonGroupModel(string name)
        {
            Name = name;
            RibbonButtonData = new ObservableCollection<RibbonButtonModel>();
        }

        public string Name { get; }

        public ObservableCollection<RibbonButtonModel> RibbonButtonData
        {
            get => GetValue<ObservableCollection<RibbonButtonModel>>();
            set => SetValue(value);
        }
    }

    /// <summary>A button; clicking it runs its action.</summary>
    public class RibbonButtonModel : ViewModel
    {
        public RibbonButtonModel(string label, System.Drawing.Bitmap image, bool isLarge, Action<object> action, Func<object, bool> canExecute = null)
        {
            Label = label;
            IsLarge = isLarge;
            _image = image;
            // canExecute may be null, which Command treats as always allowed.
            Command = new Command(action, canExecute);
        }

        readonly System.Drawing.Bitmap _image;

        public string Label { get; }

        public bool IsLarge { get; }

        /// <summary>
        /// The image is rebuilt on every read, because each GetHbitmap call makes a new GDI bitmap.
        /// A null bitmap passes IntPtr.Zero, so the image is null.
        /// </summary>
        public ImageSource Image => RibbonImage.FromHBitmap(_image?.GetHbitmap() ?? IntPtr.Zero);

        public string ButtonToolTip
        {
            get => Getstring();
            set => SetValue(value);
        }

        public Command Command { get; }
    }

    /// <summary>An entry of the application menu.</summary>
    public class RibbonApplicationMenuModel : ViewModel
    {
        public RibbonApplicationMenuModel(IntPtr hBitmap, string label, Action<object> action)
        {
            Label = label;
            // Unlike a button, a menu entry converts its image once, at construction, from a
            // handle the caller supplies.
            Image = RibbonImage.FromHBitmap(hBitmap);
            Command = new Command(action);
        }

        public string Label { get; }

        public ImageSource Image { get; }

        public Command Command { get; }

        public Visibility Visible
        {
            get => GetValue<Visibility>();
            set => SetValue(value);
        }
    }

    static class RibbonImage
    {
        public static ImageSource FromHBitmap(IntPtr hBitmap)
        {
            if (hBitmap == IntPtr.Zero)
                return null;
            // Builds the source from the whole bitmap (Int32Rect.Empty), with no palette and
            // default size options.
            return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
