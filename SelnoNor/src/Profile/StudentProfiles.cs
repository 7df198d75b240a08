/*
 * Stores student profiles and hands out references of the form SREF plus five digits.
 * NewStudentRef first derives the next number from the highest StudentRef among the items in
 * _data. It falls back to MAX(ID) from the table only when that number is below one.
 */
using DatabaseInterface;
using System;
using System.Data;
using System.Linq;
using SelnoNor.Profile.Common;

namespace SelnoNor.Profile
{
    public class StudentProfiles : DatabaseModel<StudentProfile>
    {
        public StudentProfiles(IDatabaseContext db) : base("StudentProfiles", db)
        {

        }

        public string NewStudentRef()
        {
            int id = MaxStudentRefID();

            if(id < 1)
            {
                using (DataTable dt = DB.ExecuteSQL("SELECT MAX(ID) as ID FROM " + TableName))
                {
                    if (int.TryParse(dt.Rows[0]["ID"].ToString(), out id))
                    {
                        id++;
                    }
                    else
                    {
                        id = 1;
                    }

                }
            }
            

            return string.Format("SREF{0:00000}", id);
        }

        /// <summary>
        /// Sorts refs as strings, strips "SREF" from the last one and adds one: "SREF00041" yields
        /// 42. String order matches numeric order only while every ref keeps the same five-digit
        /// width. An empty or unparseable ref makes TryParse set id to 0, so the method returns 0.
        /// </summary>
        public int MaxStudentRefID()
        {
            string maxStudentRef = _data.OrderBy(x => x.StudentRef).LastOrDefault()?.StudentRef ?? string.Empty;
            int id = -1;
            if (int.TryParse(maxStudentRef.Replace("SREF",""), out id))
            {
                id++;
            }

            return id;
        }

        public StudentProfile GetItem(string studentRef)
        {            
            return DB.ExecuteSQL<StudentProfile>("SELECT * FROM "+ TableName + " WHERE StudentRef = '" + studentRef?.Replace("'", "''") + "'").FirstOrDefault() ?? new StudentProfile();
        }

        public override int SetItem(StudentProfile value)
        {
            return base.SetItem(value);
        }

        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }
}
