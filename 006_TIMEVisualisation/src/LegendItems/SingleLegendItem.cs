using System.Drawing;

namespace TIME.Visualisation.LegendItems
{
    /// <summary>
    /// A legend row for one colour: by default a square of that colour, then the text.
    /// </summary>
    public class SingleLegendItem : LegendItem
    {
        private readonly string _text;

        public SingleLegendItem(string text, Color colour)
        {
            _text = text;
            legendIcon = new SquareLegendIcon(colour, colour);
        }

        public LegendIcon legendIcon { get; set; }

        public override string TextToDisplay()
        {
            return _text;
        }

        public override void DrawIcon(Graphics g, float x, float y, float w, float h)
        {
            legendIcon.Draw(g, new RectangleF(x, y, w, h));
        }
    }
}
