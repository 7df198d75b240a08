/*
 * Stores complaint records in the ComplaintsRecords table and numbers them as CREF plus five
 * digits, taken from the highest ID in that table. Each record names both the complainee and the
 * complainant by ref and by display name. It also holds free-text details, outcome and comments,
 * plus a notified date. Title and TooltipText expose the reference and the details.
 */
using DatabaseInterface;
using System;
using System.ComponentModel;
using System.Data;

namespace SelnoNor.Reports
{
    public  class ComplaintRecords : DatabaseModel<ComplaintRecord>
    {
        /// <summary>
        /// The table is ComplaintsRecords, with an s after Complaint. All SQL here uses TableName,
        /// so this exact string must match the stored table.
        /// </summary>
        public ComplaintRecords(IDatabaseContext db): base("ComplaintsRecords", db)
        {

        }

        /// <summary>
        /// MAX(ID) = 9 gives "CREF00010". An empty table yields NULL, whose text fails to parse, so
        /// the result is "CREF00001". The number follows the highest ID, not the count of rows.
        /// </summary>
        public string NewComplaintRef()
        {
            using (DataTable dt = DB.ExecuteSQL("SELECT MAX(ID) as ID FROM " + TableName))
            {
                int id = 0;
                if (int.TryParse(dt.Rows[0]["ID"].ToString(), out id))
                {
                    id++;
                }
                else
                {
                    id = 1;
                }
                return string.Format("CREF{0:00000}", id);
            }
        }

        public override int SetItem(ComplaintRecord value)
        {
            return base.SetItem(value);
        }

        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }

    public class ComplaintRecord : IDataRow
    {
        [Description("PRIMARY KEY"), DisplayName("ID")]
        public int ID { get; set; } = -1;

        [DisplayName("Complaint Ref")]
        public string ComplaintRef { get; set; } = string.Empty;

        [DisplayName("Ref Date")]
        public DateTime RefDate { get; set; } = DateTime.Now;

        [DisplayName("Complainee Ref")]
        public string ComplaineeRef { get; set; } = string.Empty;

        [DisplayName("Complainee Name")]
        public string ComplaineeName { get; set; } = string.Empty;

        [DisplayName("Complainant Ref")]
        public string ComplainantRef { get; set; } = string.Empty;

        [DisplayName("Complainant Name")]
        public string ComplainantName { get; set; } = string.Empty;

        [DisplayName("Comments")]
        public string Comments { get; set; } = string.Empty;

        [DisplayName("Complaint Details")]
        public string ComplaintDetails { get; set; } = string.Empty;

        [DisplayName("Complaint Outcome")]
        public string ComplaintOutcome { get; set; } = string.Empty;

        /// <summary>
        /// Like RefDate, this defaults to the moment the object is built until it is set.
        /// </summary>
        [DisplayName("Notified Date")]
        public DateTime NotifiedDate { get; set; } = DateTime.Now;

        #region IDataRow
        public string Title => ComplaintRef;
        public string TooltipText => ComplaintDetails;
        #endregion

        #region Object override

        public override string ToString()
        {
            return ComplaintRef;
        }
        #endregion

    }


}
