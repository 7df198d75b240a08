using DatabaseInterface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelnoNor.Calendar
{
    public class AcademicYears : DatabaseModel<AcademicDates>
    {
        /// <summary>   Constructor. </summary>
        /// <param name="db">   The database. </param>
        public AcademicYears(IDatabaseContext db) : base("AcademicYears", db)
        { }

        /// <summary>   List of academic years. </summary>
        /// <param name="startYear">    The start year. </param>
        /// <returns>   An enumerator that allows foreach to be used to process academic year list in this
        /// collection. </returns>
        public static IEnumerable<string> AcademicYearList(int startYear)
        {
            // Seven labels from two years back to four years ahead. For 2020 this gives "2018 -
            // 2019" up to "2024 - 2025".
            return new string[] {
                    AcademicYearRef(startYear-2),
                    AcademicYearRef(startYear-1),
                    AcademicYearRef(startYear),
                    AcademicYearRef(startYear+1),
                    AcademicYearRef(startYear+2),
                    AcademicYearRef(startYear+3),
                    AcademicYearRef(startYear+4)
            };
        }
        /// <summary>   This function returns the academic year ref as a string. </summary>
        /// <param name="startYear">    The start year. </param>
        /// <returns>   The calculated academic year reference. </returns>
        private static string AcademicYearRef(int startYear)
        {
            // Example: 2020 becomes "2020 - 2021". AcademicYearRef values must match this exact
            // spacing so the equality filters can find them.
            return $"{startYear} - {startYear + 1}";
        }

        /// <summary>   Gets the current academic year. </summary>
        /// <returns>   The current academic year. </returns>
        public string GetCurrentAcademicYear()
        {
            // Only term-time rows that strictly span the present moment count. If several overlap,
            // the first one in Data wins.
            AcademicDates date = Data.FirstOrDefault(
                x => !string.IsNullOrEmpty(x.AcademicYearRef) 
                && x.AcademicDay == AcademicDayType.TermTime
                && x.StartDate.CompareTo(DateTime.Now) < 0
                && x.EndDate.CompareTo(DateTime.Now) > 0);
            // With no matching term, the year is built from the calendar year; an academic year
            // starts in September, so March 2024 gives "2023 - 2024".
            if (string.IsNullOrEmpty(date?.AcademicYearRef))
            {
                return AcademicYearRef(DateTime.Now.Month < 9 ? DateTime.Now.Year - 1 : DateTime.Now.Year);
            }
            return date?.AcademicYearRef;
        }
        /// <summary>   Gets the items in this collection filtered by academic year.    </summary>
        /// <param name="academicYear"> The academic year. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the items in this collection
        ///             filtered by academic years. </returns>
        public IEnumerable<AcademicDates> GetItems(string academicYear)
        {
            return Data.Where(x => x.AcademicYearRef == academicYear);
        }
        /// <summary>   Gets the items in this collection filtered by academic year and type.    </summary>
        /// <param name="academicYear"> The academic year. </param>
        /// <param name="type">         The academic type. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the items in this collection
        ///             filtered by academic years. </returns>
        public IEnumerable<AcademicDates> GetItems(string academicYear, AcademicDayType type)
        {
            return Data.Where(x => x.AcademicYearRef == academicYear && x.AcademicDay == type);
        }

        /// <summary>   Converts this object to the int. </summary>
        /// <param name="str">  The string. </param>
        /// <returns>   Start and end year. </returns>
        private int[] ConvertStringToInt(string str)
        {
            string[] list = str.Split('-');
            // Throws if the text has no '-' or either side is not a whole number. The spaces
            // around the dash in "2020 - 2021" are accepted by int.Parse.
            int[] years = { int.Parse(list[0]), int.Parse(list[1]) };
            return years;
        }

        public override int SetItem(AcademicDates value)
        {
            return base.SetItem(value);
        }
        protected override bool CreateTable()
        {
            return base.CreateTable();
        }

    }

    public class AcademicDates : IDataRow
    {
        /// <summary>   Gets or sets the identifier. </summary>
        /// <value> The identifier. </value>
        [System.ComponentModel.Description("PRIMARY KEY"), System.ComponentModel.DisplayName("ID")]
        public int ID { get; set; } = -1;
        /// <summary>   Gets or sets the academic identifier. </summary>
        /// <value> The academic identifier. </value>
        [System.ComponentModel.DisplayName("Academic Year")]
        public string AcademicYearRef { get; set; } = string.Empty;
        /// <summary>   Gets or sets the colour. </summary>
        /// <value> The colour. </value>
        [System.ComponentModel.DisplayName("Colour")]
        public string Colour { get; set; } = string.Empty;
        /// <summary>   Gets or sets the description. </summary>
        /// <value> The description. </value>
        [System.ComponentModel.DisplayName("Description")]
        public string Description { get; set; } = string.Empty;
        /// <summary>   Gets or sets a value indicating whether the currently selected item is active.  </summary>
        /// <value> True if active, false if not. </value>
        [System.ComponentModel.DisplayName("Active")]
        public bool Active { get; set; }
        /// <summary>   Gets or sets the name of the day type. </summary>
        /// <value> The name of the day type. </value>
        [System.ComponentModel.DisplayName("Academic Day")]
        public AcademicDayType AcademicDay { get; set; }
        /// <summary>   Gets or sets the academic day string. </summary>
        /// <value> The academic day string. </value>
        public string AcademicDayString
        {
            // Round-trips through AcademicDayTypeList; an empty or null string maps to Holiday.
            get => AcademicDayTypeList.Value(AcademicDay);
            set => AcademicDay = AcademicDayTypeList.Value(value);
        }
        /// <summary>   Gets or sets the start date. </summary>
        /// <value> The start date. </value>
        [System.ComponentModel.DisplayName("Start date")]
        public DateTime StartDate { get; set; } = DateTime.Now;
        /// <summary>   Gets or sets the end date. </summary>
        /// <value> The end date. </value>
        [System.ComponentModel.DisplayName("End date")]
        public DateTime EndDate { get; set; } = DateTime.Now;
        /// <summary>   Gets or sets the information. </summary>
        /// <value> The information. </value>
        [System.ComponentModel.DisplayName("Infomation")]
        public string Information { get; set; } = string.Empty;
        /// <summary>   Gets or sets the colour text. </summary>
        /// <value> The colour text. </value>
        public ColourTextBlock ColourText
        {
            // Lookup by exact brush name; an unknown or empty Colour gives null.
            get => ColorTextList.Value(Colour);
            // A null block clears Colour to empty instead of throwing.
            set => Colour = value?.Text ?? string.Empty;
        }
        /// <summary>   Returns a string that represents the current object. </summary>
        /// <returns>   A string that represents the current object. </returns>
        public override string ToString()
        {
            return Description;
        }
    }
           
}
