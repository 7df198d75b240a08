using DatabaseInterface;
using System.ComponentModel;

namespace SelnoNor.ClassAllocation
{
    /// <summary>   Allocated class. </summary>
    /// <seealso cref="M:DatabaseInterface.IDataRow"/>
    public class AllocatedClass : IDataRow
    {
        /// <summary>   Gets or sets the identifier. </summary>
        /// <value> The identifier. </value>
        [Description("PRIMARY KEY"), DisplayName("ID")]
        public int ID { get; set; } = -1;
        /// <summary>   Gets or sets the class r e f.</summary>
        /// <value> The class r e f. </value>
        [DisplayName("ClassRef")]
        public string ClassRef { get; set; } = string.Empty;
        /// <summary>   Gets or sets the name. </summary>
        /// <value> The name. </value>
        [DisplayName("Name")]
        public string Name { get; set; } = string.Empty;
        /// <summary>   Gets or sets the academic year. </summary>
        /// <value> The academic year. </value>
        [DisplayName("Academic Year")]
        public string AcademicYear { get; set; }
        /// <summary>   Gets or sets the syllabus identifier. </summary>
        /// <value> The syllabus identifier. </value>
        [DisplayName("Syllabus Id")]
        public int SyllabusId { get; set; }
        /// <summary>   Gets or sets the syllabus reference. </summary>
        /// <value> The syllabus reference. </value>
        [DisplayName("Syllabus Ref")]
        public string SyllabusRef { get; set; } = string.Empty;
        /// <summary>   Gets or sets the full name of the course. </summary>
        /// <value> The name of the course title. </value>
        [DisplayName("Course Title")]
        public string CourseTitle { get; set; } = string.Empty;
        /// <summary>   Gets or sets the room identifier. </summary>
        /// <value> The room identifier. </value>
        [DisplayName("Room Id")]
        public int RoomId { get; set; }
        /// <summary>   Gets or sets the room reference. </summary>
        /// <value> The room reference. </value>
        [DisplayName("Room Ref")]
        public string RoomRef { get; set; } = string.Empty;
        /// <summary>   Returns a string that represents the current object. </summary>
        /// <returns>   A string that represents the current object. </returns>
        public override string ToString() => Name;
    }
}
