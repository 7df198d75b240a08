/*
 * Stores accident reports in the AccidentRecords table and numbers them with references of the
 * form AREF plus five digits. NewAccidentRef reads MAX(ID) through the DB context. Unlike the
 * examiner save, SetItem adds nothing before the base save. An AccidentReport records the injured
 * person and the reporter each as a ref and as a display name, along with free-text fields about
 * the incident.
 */
using DatabaseInterface;
using System;
using System.ComponentModel;
using System.Data;

namespace SelnoNor.Reports
{
    public class AccidentReports : DatabaseModel<AccidentReport>
    {
        /// <summary>
        /// The table name differs from the class name. Every query here goes through TableName, so
        /// this string decides which table is read.
        /// </summary>
        public AccidentReports(IDatabaseContext db): base("AccidentRecords", db)
        {

        }

        /// <summary>
        /// Takes the highest ID plus one, padded to five digits: MAX(ID) = 41 gives "AREF00042". An
        /// empty table returns NULL, which fails to parse and gives "AREF00001".
        /// </summary>
        public string NewAccidentRef()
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
                return string.Format("AREF{0:00000}", id);
            }
        }

        public override int SetItem(AccidentReport value)
        {
            return base.SetItem(value);
        }

        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }

    public class AccidentReport : IDataRow
    {
        [Description("PRIMARY KEY"), DisplayName("ID")]
        public int ID { get; set; } = -1;

        [DisplayName("Accident Ref")]
        public string AccidentRef { get; set; } = string.Empty;

        [DisplayName("Ref Date")]
        public DateTime RefDate { get; set; } = DateTime.Now;

        [DisplayName("Injured Person Name Ref")]
        public string InjuredPersonNameRef { get; set; } = string.Empty;

        [DisplayName("Injured Person Name")]
        public string InjuredPersonName { get; set; } = string.Empty;

        [DisplayName("Reported By Name Ref")]
        public string ReportedByNameRef { get; set; } = string.Empty;

        [DisplayName("Reported By Name")]
        public string ReportedByName { get; set; } = string.Empty;

        [DisplayName("Incedent Date Time")]
        public DateTime IncedentDateTime { get; set; } = DateTime.Now;

        [DisplayName("Accident Location")]
        public string AccidentLocation { get; set; } = string.Empty;

        [DisplayName("How Accident Happend")]
        public string HowAccidentHappend { get; set; } = string.Empty;

        [DisplayName("Cause Of Accident")]
        public string CauseOfAccident { get; set; } = string.Empty;

        /// <summary>
        /// SufferedAnyInjury and ParentsBeenNotified are strings rather than bool, so any answer
        /// text is stored as given.
        /// </summary>
        [DisplayName("Suffered Any Injury")]
        public string SufferedAnyInjury { get; set; } = string.Empty;

        [DisplayName("Parents Been Notified")]
        public string ParentsBeenNotified { get; set; } = string.Empty;

        #region IDataRow
        /// <summary>
        /// Both are recomputed on each read from the current values, so they change as soon as
        /// AccidentRef or HowAccidentHappend does.
        /// </summary>
        public string Title => AccidentRef;
        public string TooltipText => HowAccidentHappend;
        #endregion

        #region Object override

        public override string ToString()
        {
            return AccidentRef;
        }
        #endregion
    }

}
