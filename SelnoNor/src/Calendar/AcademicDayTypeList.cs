using System.Collections.Generic;
using System.Linq;

namespace SelnoNor.Calendar
{
    /// <summary>   A academic day list. </summary>
    /// <seealso cref="T:System.Collections.Generic.List{string}"/>
    public class AcademicDayTypeList : List<string>
    {
        /// <summary>   Constructor. </summary>
        public AcademicDayTypeList() : base()
        {
            // Fills the list with the display labels that a picker binds to.
            AddRange(Values.Keys);
        }

        /// <summary>   Values that represent Days. </summary>
        /// <param name="key">  The key. </param>
        /// <returns>   A DayType. </returns>
        public static AcademicDayType Value(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                // Labels are case-sensitive and must match exactly; an unknown label throws
                // KeyNotFoundException.
                return Values[key];
            }
            // An empty or null label falls back to Holiday, so blank stored values still load.
            return AcademicDayType.Holiday;
        }

        /// <summary>   Values. </summary>
        /// <param name="value">    The value. </param>
        /// <returns>   A string. </returns>
        public static string Value(AcademicDayType value)
        {
            return Values.FirstOrDefault(k => k.Value == value).Key;
        }

        /// <summary>   Gets a list of values. </summary>
        /// <value> A List of values. </value>
        public static Dictionary<string, AcademicDayType> Values
        {
            get
            {
                // A new dictionary is built on every access; the labels differ from the enum
                // names, e.g. "Insert Day" for StaffInsert.
                return new Dictionary<string, AcademicDayType>()
                {
                    {"Holiday", AcademicDayType.Holiday },
                    {"Exams", AcademicDayType.Exams },
                    {"Term Time", AcademicDayType.TermTime },
                    {"Parent evenings", AcademicDayType.ParentsEvening },
                    {"Insert Day", AcademicDayType.StaffInsert },
                    {"Others", AcademicDayType.Others },
                    {"Enrollment", AcademicDayType.Enrollment },
                    {"Festival", AcademicDayType.Festival },
                    {"Year", AcademicDayType.Year },
                    {"School", AcademicDayType.School },
                };
            }
        }

    }
}
