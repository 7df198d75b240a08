/*
 * A TextBox that rewrites its content into a clamped HH:MM:SS string after every text change or
 * text input, putting the caret back where it was. CreateTimeSpan splits the text on colons,
 * shortens each part to two digits, parses the parts and caps hours at 23 and minutes and seconds
 * at 59.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SyreRex.Control
{
    public class TimeSpanTextBox : TextBox
    {
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            var tb = e.Source as TextBox;
            var caretIndex = this.CaretIndex;
            // Setting Text here raises TextChanged again, but formatting an already formatted
            // string returns the same string, so the nested pass changes nothing further.
            tb.Text = CreateTimeSpan(tb.Text);
            this.CaretIndex = caretIndex;
        }

        protected override void OnTextInput(System.Windows.Input.TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            var tb = e.Source as TextBox;
            var caretIndex = this.CaretIndex;
            tb.Text = CreateTimeSpan(tb.Text);
            this.CaretIndex = caretIndex;
        }

        private string CreateTimeSpan(string text)
        {
            string[] SplitTime(string time)
            {
                // Leading zeros are removed, so "07" becomes "7" and "00" becomes empty, which
                // then parses as nothing and counts as 0.
                var times = time.Split(':').Select(ad => ad.TrimStart('0')).ToArray();
                List<string> list = new List<string>();
                foreach (var t in times)
                    list.Add((t.Length > 1) ? t.Substring(0, 2) : t);

                return list.ToArray();
            }

            var timeParts = SplitTime(text);
            int hours = 0;
            // A failed parse leaves the value at 0, missing parts count as 0, and parts after the
            // third are dropped. For example, "99:75:5" gives "23:59:05", and empty text gives
            // "00:00:00".
            if (timeParts.Length > 0 && int.TryParse(timeParts[0], out hours))
                if (hours > 23)
                    hours = 23;

            int minutes = 0;
            if (timeParts.Length > 1 && int.TryParse(timeParts[1], out minutes))
                if (minutes > 59)
                    minutes = 59;

            int seconds = 0;
            if (timeParts.Length > 2 && int.TryParse(timeParts[2], out seconds))
                if (seconds > 59)
                    seconds = 59;

            return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
        }

    }
}
