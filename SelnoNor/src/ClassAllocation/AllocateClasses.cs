using DatabaseInterface;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SelnoNor.ClassAllocation
{
    public class AllocateClasses : DatabaseModel<AllocatedClass>
    {
        /// <summary>   Constructor. </summary>
        /// <param name="db">   The database. </param>
        public AllocateClasses(IDatabaseContext db) : base("AllocateClasses", db)
        { }

        /// <summary>   News class reference. </summary>
        /// <returns>   A string. </returns>
        public string NewClassRef()
        {
            // A value below 1 means no row holds a parsable ClassREF reference, so the number
            // falls back to the table's highest ID.
            int id = MaxClassRefID();
            if (id < 1)
            {
                using (DataTable data = DB.ExecuteSQL("SELECT MAX(ID) as ID FROM " + TableName))
                {
                    // MAX(ID) on an empty table comes back as DBNull, whose text does not parse,
                    // so the first reference is number 1.
                    if (!int.TryParse(data.Rows[0]["ID"].ToString(), out id))
                    {
                        id = 1;
                    }
                    else
                    {
                        // increment the latest ID and create the reference.
                        id++;
                    }
                }
            }
            // Example: a stored top reference of "ClassREF00041" gives id 42 and returns
            // "ClassREF00042".
            return ClassRef(id);
        }

        /// <summary>   Maximum class reference identifier. </summary>
        /// <returns>   An int. </returns>
        public int MaxClassRefID()
        {
            // sort in ascending order and take the last item.
            string reference = _data.OrderBy(x => x.ClassRef).LastOrDefault()?.ClassRef;
            // remove the class ref string and get the ID.
            int id = -1;
            // When there are no rows, the reference is null and the parse fails, leaving -1 for
            // NewClassRef to detect.
            if (int.TryParse(reference?.Replace("ClassREF", ""), out id))
            {
                // increment the id.
                id++;
            }
            return id;
        }

        /// <summary>   Class reference. </summary>
        /// <param name="id">   The identifier. </param>
        /// <returns>   A string. </returns>
        public static string ClassRef(int id)
        {
            // Pads to five digits: 7 becomes "ClassREF00007". Numbers above 99999 grow wider and
            // break the text ordering in MaxClassRefID.
            return $"ClassREF{id:00000}";
        }

        /// <summary>
        /// Gets the items in this collection filtered by academic year.
        /// </summary>
        /// <param name="academicYear">
        /// The academic year in the format yyyy - yyyy.
        /// </param>
        /// <returns>
        /// An enumerator that allows foreach to be used to process the items in this collection.
        /// </returns>
        public IEnumerable<AllocatedClass> GetItems(string academicYear)
        {
            // Queries the database directly rather than the cached Data; single quotes are doubled
            // so the year text stays inside the SQL literal.
            return DB.ExecuteSQL<AllocatedClass>("SELECT * FROM " + TableName 
                + "\r\n WHERE AcademicYear = '"+academicYear?.Replace("'", "''")+"'");
        }

        public AllocatedClass GetItem(string academicYear, string classRef)
        {
            return Data.FirstOrDefault(
                x => x.AcademicYear == academicYear && x.ClassRef == classRef);
        }

        public IEnumerable<AllocatedClass> GetItems(string academicYear, string classRef)
        {
            return Data.Where(
                x => x.AcademicYear == academicYear && x.ClassRef == classRef);
        }

        public override int SetItem(AllocatedClass value)
        {
            return base.SetItem(value);
        }

        protected override bool CreateTable()
        {
            return base.CreateTable();
        }                
    }
}
