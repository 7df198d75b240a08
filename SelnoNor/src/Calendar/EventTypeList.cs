using System.Collections.Generic;
using System.Linq;

namespace SelnoNor.Calendar
{
    /// <summary>   An event type list. </summary>
    /// <seealso cref="T:System.Collections.Generic.List{string}"/>
    public class EventTypeList : List<string>
    {
        /// <summary>   Constructor. </summary>
        public EventTypeList() : base()
        {
            AddRange(Values.Keys);
        }

        /// <summary>   Values that represent EventTypes. </summary>
        /// <param name="key">  The key. </param>
        /// <returns>   An EventType. </returns>
        public static EventType Value(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                // Labels must match exactly, including the spelling "Appoinment"; an unknown key
                // throws.
                return Values[key];
            }
            // A blank key is read as Other.
            return EventType.Other;
        }

        /// <summary>   Values. </summary>
        /// <param name="value">    The value. </param>
        /// <returns>   A string. </returns>
        public static string Value(EventType value)
        {
            return Values.FirstOrDefault(k => k.Value == value).Key;
        }

        /// <summary>   Gets a list of values. </summary>
        /// <value> A List of values. </value>
        public static Dictionary<string, EventType> Values
        {
            get
            {
                // The dictionary is rebuilt on each access and its order differs from the enum
                // order.
                return new Dictionary<string, EventType>()
                {
                    {"Holiday", EventType.Holiday },
                    {"Appoinment", EventType.Appointment },
                    {"Family", EventType.Family },
                    {"Jury duty", EventType.JuryDuty },
                    {"Other", EventType.Other },
                    {"Sickness", EventType.Sickness },
                };
            }
        }
            
    }
}
