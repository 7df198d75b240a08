/*
 * Keeps fee settings per academic year in the ClassFees table through the base DatabaseModel: each
 * row holds a Nazirah fee, a Hifz fee and fourteen payment dates. Lookups filter the base model's
 * Data by AcademicYearRef with exact, case-sensitive string equality. GetItem gives a single row
 * and GetItems gives all rows for that year.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using DatabaseInterface;
using SelnoNor.Calendar;

namespace SelnoNor.ClassFee
{
    public class ClassFees : DatabaseModel<ClassFeeItem>
    {
        public ClassFees(IDatabaseContext db)
            : base("ClassFees", db)
        {
        }

        public ClassFeeItem GetItem(string academicYear)
        {
            // Returns null when no row carries the year. If several rows do, the first one in
            // Data's order wins.
            return Data.FirstOrDefault(x => x.AcademicYearRef == academicYear);
        }
        public IEnumerable<ClassFeeItem> GetItems(string academicYear)
        {
            // The filter is deferred, so it runs against Data again each time the result is
            // enumerated.
            return Data.Where(x => x.AcademicYearRef == academicYear);
        }

        /// <summary>
        /// Adds nothing to the base behaviour and returns whatever the base SetItem returns.
        /// </summary>
        public override int SetItem(ClassFeeItem value)
        {
            return base.SetItem(value);
        }

        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }

    public class ClassFeeItem : IDataRow
    {
        [DisplayName("ID")]
        [Description("PRIMARY KEY")]
        public int ID { get; set; } = -1;

        [DisplayName("Academic Year")]
        public string AcademicYearRef { get; set; }

        [DisplayName("Nazirah Fee")]
        public double Nazirah { get; set; }

        [DisplayName("Hifz Fee")]
        public double Hifz { get; set; }

        /// <summary>
        /// Payment dates have no initializer, so a new item holds DateTime.MinValue in all fourteen
        /// until they are set.
        /// </summary>
        [DisplayName("Payment 1")]
        public DateTime Payment1 { get; set; }

        [DisplayName("Payment 2")]
        public DateTime Payment2 { get; set; }

        [DisplayName("Payment 3")]
        public DateTime Payment3 { get; set; }

        [DisplayName("Payment 4")]
        public DateTime Payment4 { get; set; }

        [DisplayName("Payment 5")]
        public DateTime Payment5 { get; set; }

        [DisplayName("Payment 6")]
        public DateTime Payment6 { get; set; }

        [DisplayName("Payment 7")]
        public DateTime Payment7 { get; set; }

        [DisplayName("Payment 8")]
        public DateTime Payment8 { get; set; }

        [DisplayName("Payment 9")]
        public DateTime Payment9 { get; set; }

        [DisplayName("Payment 10")]
        public DateTime Payment10 { get; set; }

        [DisplayName("Payment 11")]
        public DateTime Payment11 { get; set; }

        [DisplayName("Payment 12")]
        public DateTime Payment12 { get; set; }

        [DisplayName("Payment 13")]
        public DateTime Payment13 { get; set; }

        [DisplayName("Payment 14")]
        public DateTime Payment14 { get; set; }

    }
}
