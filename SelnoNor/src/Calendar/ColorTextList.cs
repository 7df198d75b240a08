using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace SelnoNor.Calendar
{
    /// <summary>   A color list. </summary>
    /// <seealso cref="T:System.Collections.Generic.List{ColourTextBlock}"/>
    public class ColorTextList : List<ColourTextBlock>
    {
        /// <summary>   Constructor. </summary>
        public ColorTextList() : base()
        {
            // Each list instance holds blocks of its own, as an element has one parent; a list
            // selects by the colour's name.
            AddRange(Values.Select(x => new ColourTextBlock(x.Text)));
        }

        /// <summary>   Color. </summary>
        /// <param name="key">  String form of the color. </param>
        /// <returns>   A Color. </returns>
        public static ColourTextBlock Value(string key = "White")
        {
            // Returns null when no brush has this exact name.
            return Values.FirstOrDefault(t => t.Text == key);
        }

        /// <summary>   Gets a list of values. </summary>
        /// <value> A List of values. </value>
        public static List<ColourTextBlock> Values
        {
            get
            {
                // The cache is filled once per process; the static list is not locked, so the
                // first fill assumes a single thread.
                if (_list.Count > 0)
                {
                    return _list;
                }
                // change the name of the brush to a string, and get the value of the brush action
                var colors = typeof(Brushes).GetProperties()
                    .Select(p => new { Name = p.Name, Brush = p.GetValue(null) as Brush }).ToArray();
                // for the all color properties in the brushes class, create a color text box
                foreach (var color in colors)
                {
                    _list.Add(new ColourTextBlock(color.Name, color.Brush));
                }
                return _list;
            }
        }

        private static List<ColourTextBlock> _list = new List<ColourTextBlock>();
    }
}
