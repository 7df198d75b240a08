/*
 * Provides a user control whose integer Hour, Min and Sec properties are kept in step with
 * two-digit text fields on a view model. A change to a dependency property writes its number as
 * text into SetTimeCtrlModel. The model's NotifyPropertyChanged then parses the named text back,
 * writes the number to the control and caps it at 23 or 59. The text getters read from the control
 * rather than from the stored text, so the text shown is the clamped number in D2 form.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using NNViewModel;

namespace SyreRex.Control
{
    /// <summary>
    /// SetTimeCtrl.xaml の相互作用ロジック
    /// </summary>
    public partial class SetTimeCtrl : UserControl
    {
        public SetTimeCtrl()
        {
            InitializeComponent();
            // Registration comes after InitializeComponent because DataModel is read from
            // DataContext, and the model reaches the control through its Ctrl.
            DataModel.AddControl(this);
        }

        public static readonly DependencyProperty HourProperty = DependencyProperty.Register("Hour", typeof(int), typeof(SetTimeCtrl), new FrameworkPropertyMetadata((sender, e) =>
        {
            var ctrl = sender as SetTimeCtrl;
            // The round trip ends because the model writes the same number back, and WPF raises no
            // change callback when a dependency property is set to its current value.
            ctrl.DataModel.TextHour = e.NewValue.ToString();
        }));

        public int Hour
        {
            get { return (int)GetValue(HourProperty); }
            set { SetValue(HourProperty, value); }
        }

        public static readonly DependencyProperty MinProperty = DependencyProperty.Register("Min", typeof(int), typeof(SetTimeCtrl), new FrameworkPropertyMetadata((sender, e) =>
        {
            var ctrl = sender as SetTimeCtrl;
            // Like Hour, Min and Sec are pushed into the model's text.
            ctrl.DataModel.TextMin = e.NewValue.ToString();
        }));

        public int Min
        {
            get { return (int)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public static readonly DependencyProperty SecProperty = DependencyProperty.Register("Sec", typeof(int), typeof(SetTimeCtrl), new FrameworkPropertyMetadata((sender, e) =>
        {
            var ctrl = sender as SetTimeCtrl;
            ctrl.DataModel.TextSec = e.NewValue.ToString();
        }));

        public int Sec
        {
            get { return (int)GetValue(SecProperty); }
            set { SetValue(SecProperty, value); }
        }

        public SetTimeCtrlModel DataModel
        {
            get { return DataContext as SetTimeCtrlModel; }
        }
    }
    /// <summary>
    /// モデル
    /// </summary>
    public class SetTimeCtrlModel : ControlViewModel
    {
        public SetTimeCtrlModel() : base() {}

        /// <summary>
        /// ローディング時に発生する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Loaded(object sender, RoutedEventArgs e)
        {
            base.Loaded(sender, e);
        }

        /// <summary>
        /// コントロールのプロパティ変更通知系
        /// </summary>
        /// <param name="info">プロパティ名</param>
        protected override void NotifyPropertyChanged(string info)
        {
            /// 基底側にも忘れずに呼ぶこと
            base.NotifyPropertyChanged(info);
            // With no attached control there is nothing to update, and the base notification has
            // already run.
            if (_SetTimeCtrl == null)
                return;

            // Pads with leading zeros and keeps the first two characters, so "7" becomes "07",
            // "123" becomes "12" and an empty entry becomes "00".
            var t = (this.Getstring(info) ?? "").PadLeft(2, '0').Substring(0, 2);
            switch (info)
            {
                case "TextHour":
                    {
                        int value;
                        // Text that does not parse, such as "ab", leaves Hour unchanged, but the
                        // cap below still runs. For "30", Hour becomes 30 and then 23, and that
                        // second change rewrites the text as "23".
                        if( int.TryParse(t ,out value))
                            _SetTimeCtrl.Hour = value;
                        if( _SetTimeCtrl.Hour > 23 )
                            _SetTimeCtrl.Hour = 23;
                    }
                    break;
                case "TextMin":
                    {
                        int value;
                        if (int.TryParse(t, out value))
                            _SetTimeCtrl.Min = value;
                        // Minutes and seconds share the same cap of 59.
                        if (_SetTimeCtrl.Min > 59)
                            _SetTimeCtrl.Min = 59;
                    }
                    break;
                case "TextSec":
                    {
                        int value;
                        if (int.TryParse(t, out value))
                            _SetTimeCtrl.Sec = value;
                        if (_SetTimeCtrl.Sec > 59)
                            _SetTimeCtrl.Sec = 59;
                    }
                    break;
                // Any other property name only gets the base notification.
                default:
                    break;
            }
        }

        /// <summary>
        /// 暇な時間に呼ばれ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnIdle(object sender, EventArgs e)
        {
           base.OnIdle(sender, e);
        }

        public string TextHour
        {
            // The getter ignores the text passed to the setter and formats the control's current
            // value instead, falling back to "00" when no control is attached.
            get { return _SetTimeCtrl?.Hour.ToString("D2")??"00"; }
            set { SetValue("TextHour", value); }
        }
        public string TextMin
        {
            get { return _SetTimeCtrl?.Min.ToString("D2") ?? "00"; }
            set { SetValue("TextMin", value); }
        }
        public string TextSec
        {
            get { return _SetTimeCtrl?.Sec.ToString("D2") ?? "00"; }
            set { SetValue("TextSec", value); }
        }

        /// <summary>
        /// The base's Ctrl as a SetTimeCtrl. It is null when Ctrl is another type or not yet set.
        /// </summary>
        private SetTimeCtrl _SetTimeCtrl
        {
            get { return Ctrl as SetTimeCtrl; }
        }
    }
}
