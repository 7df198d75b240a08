/*
 * Maps display labels to AttendedType values both ways. The list holds the labels in table order,
 * starting with the empty label for None.
 */
using System.Collections.Generic;
using System.Linq;

namespace NNServerClientViews.ClassList.Control
{
    public class AttendedTypeList : List<string>
    {
        public AttendedTypeList() : base()
        {
            AddRange(Values.Keys);
        }

        public static AttendedType Value(string key)
        {
            // A label that is not in the table throws KeyNotFoundException.
            return Values[key];
        }

        public static string Value(AttendedType value)
        {
            // A value with no label gives the default pair, whose Key is null.
            return Values.FirstOrDefault(k => k.Value == value).Key;
        }

        /// <summary>
        /// A new dictionary is built on each access.
        /// </summary>
        public static Dictionary<string, AttendedType> Values => new Dictionary<string, AttendedType>()
        {
            { "", AttendedType.None },
            { "Punctual", AttendedType.Punctual },
            { "Late", AttendedType.Late },
            { "Absent", AttendedType.Absent },
            { "Sick", AttendedType.Sick },
            { "Holiday", AttendedType.Holiday },
            { "Authorize Leave", AttendedType.AuthorizeLeave },
            { "Early Pick Up", AttendedType.EarlyPickUp }
        };
    }
}
