using System.Windows.Media;

namespace SelnoNor.Calendar
{
    /// <summary>   A colour text block. </summary>
    /// <remarks> Receive the text string, determine the colour then set the text font accordingly.
    /// (low alpha values look better with black, whilst high alpha value with white!) </remarks>
    /// <seealso cref="T:System.Windows.Controls.TextBlock"/>
    public class ColourTextBlock : System.Windows.Controls.TextBlock
    {
        /// <summary>   Constructor. </summary>
        /// <param name="name"> The name. </param>
        public ColourTextBlock(string name)
        {
            // Text, size and both brushes are derived from the name alone.
            SetTextColor(name);
        }

        /// <summary>
        /// The brush argument is ignored; the colour comes from the name.
        /// </summary>
        public ColourTextBlock(string name, Brush b) : this(name) { }

        /// <summary>   Sets the text colour. </summary>
        /// <param name="name"> The name. </param>
        public void SetTextColor(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                // An empty name falls back to White so the converter always gets a valid input.
                name = "White";
            }
            Text = name;
            Width = 150;
            Height = 20;
            // Throws FormatException for any name or hex string that WPF cannot parse.
            Color color = (Color)ColorConverter.ConvertFromString(name);
            Background = new SolidColorBrush(color);
            Foreground = new SolidColorBrush(Invert(color));
        }

        /// <summary>   Inverts the given color. </summary>
        /// <remarks>   COLOURTextBlock only.  Allows the text to be viewed against any color back drop </remarks>
        /// <param name="originalColor">    The original color. </param> 
        /// <returns>   A copier of the color. </returns>
        public static Color Invert(Color originalColor)
        {
            // Flips the scRGB channels but keeps alpha, so translucent colours keep their
            // transparency.
            Color inverted = new Color
            {
                ScR = 1f - originalColor.ScR,
                ScG = 1f - originalColor.ScG,
                ScB = 1f - originalColor.ScB,
                ScA = originalColor.ScA
            };
            // Channels at the extremes are forced to full on or full off for contrast. The green
            // low cut-off of 90 differs from the 10 used for red and blue.
            if (originalColor.R < 10) inverted.R = 255;
            else if (originalColor.R > 95) inverted.R = 0;
            if (originalColor.G < 90) inverted.G = 255;
            else if (originalColor.G > 95) inverted.G = 0;
            if (originalColor.B < 10) inverted.B = 255;
            else if (originalColor.B > 95) inverted.B = 0;
            return inverted;
        }
        public override string ToString()
        {
            return Text;
        }
    }
}
