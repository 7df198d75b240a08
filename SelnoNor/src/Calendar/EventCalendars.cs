using DatabaseInterface;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SelnoNor.Calendar
{
    /// <summary>   An event calendars. </summary>
    /// <seealso cref="M:DatabaseInterface.DatabaseModel&lt;SelnoNor.EventCalendar&gt;"/>
    public class EventCalendars : DatabaseModel<EventCalendar>
    {
        /// <summary>   Constructor. </summary>
        public EventCalendars(IDatabaseContext db) : base("EventCalendars", db)
        { }

        /// <summary>   News event calendars reference. </summary>
        /// <returns>   A string. </returns>
        public string NewEventCalendarsRef()
        {
            // Like AllocateClasses, this uses MAX(ID) from the table; an empty table gives DBNull
            // and starts at 1.
            using (DataTable data = DB.ExecuteSQL("SELECT MAX(ID) as ID FROM " + TableName))
            {
                int id;
                if (!int.TryParse(data.Rows[0]["ID"].ToString(), out id))
                {
                    id = 1;
                }
                else
                {
                    // increment the latest ID and create the reference.
                    id++;
                }
                // "100000" is a custom format and not zero padding: the leading 1 is literal and
                // the zeros pad to five digits, so 42 gives "CALEVREF100042".
                return $"CALEVREF{id:100000}";
            }
        }
        /// <summary>   Gets an enumerator.  </summary>
        /// <param name="date"> The date. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the items in this collection.
        ///             </returns>
        public IEnumerable<EventCalendar> GetItems(DateTime date)
        {
            // The start day lists the event, and so does every later day up to its end date.
            return Data.Where(x => x.StartDate.Date == date.Date || x.StartDate.Date <= date.Date && date.Date <= x.EndDate.Date);
        }

        public override int SetItem(EventCalendar value)
        {
            return base.SetItem(value);
        }
        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }
}
