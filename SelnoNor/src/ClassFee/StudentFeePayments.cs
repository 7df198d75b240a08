/*
 * Records a student's monthly fee and fourteen paid flags per academic year in the
 * StudentFeePayments table. The single-argument GetItems fills in the current year from
 * MadresahDatabaseFactory and forwards to the two-argument form, which queries the table with SQL.
 * GetItem instead filters the base model's Data, so the two paths reach rows by different routes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using DatabaseInterface;
using SelnoNor.Calendar;

namespace SelnoNor.ClassFee
{
    public class StudentFeePayments : DatabaseModel<StudentFeePayment>
    {
        public StudentFeePayments(IDatabaseContext db)
            : base("StudentFeePayments", db)
        {
        }
     
        public IEnumerable<StudentFeePayment> GetItems(string studentRef)
        {
            // The current academic year is looked up on every call, through the shared model.
            string year = MadresahDatabaseFactory.AcademicYearRef;
            return GetItems(year, studentRef);
        }

        public IEnumerable<StudentFeePayment> GetItems(string academicYear, string studentRef)
        {
            // Each value has its single quotes doubled and null turned into an empty string before
            // it is placed inside quotes, so a ref of O'B becomes 'O''B'. A null ref therefore
            // matches rows whose column holds an empty string.
            return DB.ExecuteSQL<StudentFeePayment>(
                                    "SELECT * FROM " + this.TableName + "\r\n" +
                                           " WHERE AcademicYearRef = '" + (academicYear ?? string.Empty).Replace("'", "''") + "'" + "\r\n" +
                                           "   AND StudentRef  = '" + (studentRef ?? string.Empty).Replace("'", "''") + "'");             
        }


        public StudentFeePayment GetItem(string academicYear, string studentRef)
        {
            // With string ==, a null argument matches only rows whose field is null, unlike the
            // SQL path above. No match gives null.
            return Data.FirstOrDefault(x => x.AcademicYearRef == academicYear &&
              x.StudentRef == studentRef);
        }

        /// <summary>
        /// Passes straight through to the base SetItem and returns its result.
        /// </summary>
        public override int SetItem(StudentFeePayment value)
        {
            return base.SetItem(value);
        }

        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }

    public class StudentFeePayment : IDataRow
    {
        [DisplayName("ID")]
        [Description("PRIMARY KEY")]
        public int ID { get;  set; } = -1;

        [DisplayName("Academic Year")]
        public string AcademicYearRef { get; set; }

        [DisplayName("Student Ref")]
        public string StudentRef { get; set; }

        [DisplayName("Monthly Fee")]
        public double MonthlyFee { get; set; }

        /// <summary>
        /// The fourteen flags default to false, so a new record shows nothing paid.
        /// </summary>
        [DisplayName("Paid 1")]
        public bool Paid1 { get; set; }

        [DisplayName("Paid 2")]
        public bool Paid2 { get; set; }

        [DisplayName("Paid 3")]
        public bool Paid3 { get; set; }

        [DisplayName("Paid 4")]
        public bool Paid4 { get; set; }

        [DisplayName("Paid 5")]
        public bool Paid5 { get; set; }

        [DisplayName("Paid 6")]
        public bool Paid6 { get; set; }

        [DisplayName("Paid 7")]
        public bool Paid7 { get; set; }

        [DisplayName("Paid 8")]
        public bool Paid8 { get; set; }

        [DisplayName("Paid 9")]
        public bool Paid9 { get; set; }

        [DisplayName("Paid 10")]
        public bool Paid10 { get; set; }

        [DisplayName("Paid 11")]
        public bool Paid11 { get; set; }

        [DisplayName("Paid 12")]
        public bool Paid12 { get; set; }

        [DisplayName("Paid 13")]
        public bool Paid13 { get; set; }

        [DisplayName("Paid 14")]
        public bool Paid14 { get; set; }

    }

}
