using System;
using System.Windows.Media;

namespace NNCalendar
{
    /// <summary>An event shown as a band across the days it spans.</summary>
    public class MonthEvent
    {
        public string Description { get; set; }
        public string Information { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public double FontSize { get; set; } = 12;
        public double Height { get; set; } = 16;
    }
}
