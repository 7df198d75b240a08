using DatabaseInterface;
using System;
using System.ComponentModel;

namespace SelnoNor.Calendar
{
    /// <summary>   An event calendar. </summary>
    /// <seealso cref="M:DatabaseInterface.IDataRow"/>
    public class EventCalendar : IDataRow
    {
        /// <summary>   Gets or sets the identifier. </summary>
        /// <value> The identifier. </value>
        [Description("PRIMARY KEY"), DisplayName("ID")]
        public int ID { get; set; } = -1;
        /// <summary>   Gets or sets the event calendar. </summary>
        /// <value> The event calendar. </value>
        [DisplayName("Event Calendar")]
        public string EventCalendarRef { get; set; } = string.Empty;
        /// <summary>   Gets or sets the colour. </summary>
        /// <value> The colour. </value>
        [DisplayName("Colour")]
        public string Colour { get; set; } = string.Empty;
        /// <summary>   Gets or sets the username. </summary>
        /// <value> The username. </value>
        [DisplayName("Username")]
        public string Username { get; set; }
        /// <summary>   Gets or sets the type. </summary>
        /// <value> The type. </value>
        [DisplayName("Type")]
        public EventType Type { get; set; }
        /// <summary>   Gets or sets the name of the type string. </summary>
        /// <value> The name of the type string. </value>
        public string TypeString
        {
            // A null or empty label maps to Other; an unknown label throws.
            get => EventTypeList.Value(Type);
            set => Type = EventTypeList.Value(value);
        }
        /// <summary>   Gets or sets the description. </summary>
        /// <value> The description. </value>
        [DisplayName("Description")]
        public string Description { get; set; }
        /// <summary>   Gets or sets the colour text. </summary>
        /// <value> The colour text. </value>
        public ColourTextBlock ColourText { get => ColorTextList.Value(Colour); set => Colour = value.Text; }
        /// <summary>   Gets or sets the end date. </summary>
        /// <value> The end date. </value>
        [DisplayName("End date")]
        public DateTime EndDate { get; set; }
        /// <summary>   Gets or sets the start date. </summary>
        /// <value> The start date. </value>
        [DisplayName("Start date")]
        public DateTime StartDate { get; set; }
        /// <summary>   Gets or sets the start time. </summary>
        /// <value> The start time. </value>
        [DisplayName("Start Time")]
        public string StartTime { get; set; }
        /// <summary>   Gets or sets the end time. </summary>
        /// <value> The end time. </value>
        [DisplayName("End Time")]
        public string EndTime { get; set; }
        /// <summary>   Returns a string that represents the current object. </summary>
        /// <returns>   A string that represents the current object. </returns>
        public override string ToString()
        {
            return Description;
        }
    }
}
