/*
 * Lists the seven grade bands, A* down to F, each with its mark range, grade and percentage range
 * as display text. The bands run from highest to lowest, and each new CourseGradings list starts
 * filled with them.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelnoNor.Syllabus
{
    public class CourseGradings : List<CourseGrading>
    {
        public CourseGradings()
        {
            AddRange(Values);
        }

        /// <summary>
        /// Each read of Values builds fresh objects, so changing one list's bands leaves other
        /// lists and later reads unchanged.
        /// </summary>
        public static IEnumerable<CourseGrading> Values => new[]
        {
                 new CourseGrading{Mark = "49 – 50", Grade = "A*", PercentageRange = "98 – 100 %"},
                 new CourseGrading{Mark = "46 – 48", Grade = "A",  PercentageRange = "90 – 96 %"},
                 new CourseGrading{Mark = "42 – 45", Grade = "B",  PercentageRange = "80 – 88 %"},
                 new CourseGrading{Mark = "37 – 41", Grade = "C",  PercentageRange = "70 – 78 %"},
                 new CourseGrading{Mark = "28 – 36", Grade = "D",  PercentageRange = "54 – 68 %"},
                 new CourseGrading{Mark = "14 – 27", Grade = "E",  PercentageRange = "30 – 52 %"},
                 new CourseGrading{Mark = "0 - 13 ", Grade = "F",  PercentageRange = "0 – 28 %"}
        };
    }

    /// <summary>
    /// All three fields are plain text; nothing here parses the ranges into numbers.
    /// </summary>
    public class CourseGrading
    {
        public string Mark { get; set; }

        public string Grade { get; set; }

        public string PercentageRange { get; set; }
    }
}
