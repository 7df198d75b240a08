/*
 * Stores behaviour reports in the BehaviourReports table, each with a BREF reference built from
 * the table's highest ID. A report names the complainant and the student both by ref and by
 * display name, but records the class by name only. The incident outline and the action taken are
 * kept as free text. SetItem and CreateTable add nothing to the base model.
 */
using DatabaseInterface;
using System;
using System.ComponentModel;
using System.Data;

namespace SelnoNor.Reports
{
    public class BehaviourReports : DatabaseModel<BehaviourReport>
    {
        public  BehaviourReports(IDatabaseContext db): base("BehaviourReports", db)
        {

        }

        /// <summary>
        /// The next behaviour reference: MAX(ID) plus one, padded to five digits, so 7 gives
        /// "BREF00008". An empty table gives "BREF00001".
        /// </summary>
        public string NewBehaviourRef()
        {
            // MAX(ID) is read from the database at call time, not counted from rows, and nothing
            // is reserved. Two calls with no save in between therefore return the same reference.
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
                return string.Format("BREF{0:00000}", id);
            }
        }

        public override int SetItem(BehaviourReport value)
        {
            return base.SetItem(value);
        }

        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }

    public class BehaviourReport: IDataRow
    {
        [Description("PRIMARY KEY"), DisplayName("ID")]
        public int ID { get; set; } = -1;

        [DisplayName("Behaviour Ref")]
        public string BehaviourRef { get; set; } = string.Empty;

        [DisplayName("Ref Date")]
        public DateTime RefDate { get; set; } = DateTime.Now;

        [DisplayName("Complainant Name")]
        public string ComplainantName { get; set; } = string.Empty;

        [DisplayName("Complainant Ref")]
        public string ComplainantRef { get; set; } = string.Empty;

        [DisplayName("Student Name")]
        public string StudentName { get; set; } = string.Empty;

        [DisplayName("Student Ref")]
        public string StudentRef { get; set; } = string.Empty;

        /// <summary>
        /// Only the class name is kept here; unlike the complainant and the student, there is no
        /// class ref field.
        /// </summary>
        [DisplayName("Class Name")]
        public string ClassName { get; set; } = string.Empty;

        [DisplayName("Incedent Date")]
        public DateTime IncedentDate { get; set; } = DateTime.Now;

        [DisplayName("Outline Incedent")]
        public string OutlineIncedent { get; set; } = string.Empty;

        [DisplayName("Action Taken")]
        public string ActionTaken { get; set; } = string.Empty;

        #region IDataRow
        /// <summary>
        /// Title is the reference and TooltipText the incident outline, both read fresh from the
        /// current values each time.
        /// </summary>
        public string Title => BehaviourRef;
        public string TooltipText => OutlineIncedent;
        #endregion

        
        #region Object override

        public override string ToString()
        {
            return BehaviourRef;
        }
        #endregion
    }
}
