using System.Drawing;

namespace TIME.Visualisation
{
    /// <summary>
    /// One row of a legend: a small icon and a line of text.
    /// </summary>
    public abstract class LegendItem
    {
        private string _numFormat = "g";

        /// <summary>
        /// The text shown beside the icon.
        /// </summary>
        public abstract string TextToDisplay();

        /// <summary>
        /// Draws the icon into the rectangle x, y, w, h of g.
        /// </summary>
        public abstract void DrawIcon(Graphics g, float x, float y, float w, float h);

        /// <summary>
        /// Format string for numbers in the text (double.ToString format, e.g. "g" or "0.00").
        /// </summary>
        public string numFormat
        {
            get { return _numFormat; }
            set { _numFormat = value; }
        }
    }
}
