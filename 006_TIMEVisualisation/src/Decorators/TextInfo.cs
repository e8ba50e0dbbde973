/*
 * Draws a stack of text lines across the top of the decorated view and pushes the view down below
 * them. DrawDecoration writes each line centred horizontally in its own colour and adds up the
 * height used. ConstrainRegion then reads that total, so it must follow DrawDecoration in the same
 * paint.
 */
using System.Drawing;
using System.ComponentModel;

namespace TIME.Visualisation.Decorators
{
    public class TextInfo : ViewDecorator
    {
        #region Constructors
        public TextInfo(View v)
            : base(v)
        {
            _text = new string[] { };
            _colours = new Color[] { };
            _textFont = new Font(DecoratorFontFamily, EmSize);
            _brush = new System.Drawing.SolidBrush(Color.Black);
        }
        #endregion

        #region Properties
        [Browsable(false)]
        public virtual Color[] Colours
        {
            get
            {
                return _colours;
            }
            set
            {
                // Constrain all values for certain properties
                _colours = value;       //all values
                Redraw();
            }
        }

        public Font Font
        {
            get
            {
                return _textFont;
            }
            set
            {
                // Constrain all values for certain properties
                _textFont = value;         //all values
                Redraw();
            }
        }

        [Browsable(false)]
        public virtual string[] TextLines
        {
            get
            {
                return _text;
            }
            set
            {
                // Constrain all values for certain properties
                _text = value;              //all values
                Redraw();
            }
        }
        #endregion

        #region Methods
        #endregion

        #region Member variables
        protected const float EmSize = 6;
        protected string[] _text;
        protected Color[] _colours;
        protected SolidBrush _brush;
        protected float linesHeight;
        protected float linesWidth;
        private Font _textFont;

        #endregion

        #region ViewDecorator Members
        public override void DrawDecoration(System.Drawing.Graphics g)
        {
            linesHeight = 0;
            linesWidth = 0;
            Font f = _textFont;
            for (int i = 0; i < TextLines.Length; i++)
            {
                // Colours pair with lines by index, and lines beyond the colour list reuse the
                // last colour. With an empty list the brush keeps its previous colour, which is
                // black at first.
                if (i < Colours.Length)
                    _brush.Color = Colours[i];
                else if (Colours.Length > 0)
                    _brush.Color = Colours[Colours.Length-1];//in case we don't have enough colours
                SizeF size = StringSizeInWorldCoordinates(g, f, TextLines[i]);
                RectangleF r = new RectangleF(0, linesHeight, 1,1);
                DrawUnscaledText(g, TextLines[i], f, _brush, r, LengthWiseTextPosition.Centre, HeightWiseTextPosition.Top, 0, false);
                linesHeight += size.Height;
            }
        }

        public override void ConstrainRegion(System.Drawing.Graphics g)
        {
                // The view moves down by the text height and is squeezed into what is left: 0.85
                // of the height in the three-line example.
                g.TranslateTransform(0, linesHeight);
            g.ScaleTransform(1, 1 - linesHeight);
        }
        #endregion
    }
}
