/*
 * Draws one title line across the top of the decorated view and shrinks the view to sit below it.
 * DrawDecoration centres the text in a band as tall as the text and keeps the drawn bounds.
 * ConstrainRegion reads those bounds, so drawing must come before constraining.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TIME.Visualisation.Decorators
{
    public class ViewTitle : ViewDecorator
    {
        #region Constructors
        public ViewTitle(View v)
            : base(v)
        {
            Init(Color.Black);
        }

        public ViewTitle(View v, Color c)
            : base(v)
        {
            Init(c);
        }
        #endregion

        #region Properties
        public Color TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                // Constrain all values for certain properties
                _textColor = value;         //all values
                Redraw();
            }
        }

        public string Text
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
        #endregion

        #region Methods
        protected void Init(Color c)
        {
            // Placeholder text shown until Text is set.
            _text = "This Is The Title";
            _textFont = new Font(DecoratorFontFamily,EmSize);
            _textColor = c;
            _brush = new SolidBrush(c);
        }
        #endregion

        #region Member variables
        const float EmSize = 12;
        protected string _text;
        private Font _textFont;
        protected Color _textColor;
        protected RectangleF _textBounds;
        protected SolidBrush _brush;
        #endregion
        #region ViewDecorator Members

        public override void DrawDecoration(Graphics g)
        {
            // The brush colour is refreshed from TextColor on every draw, so the TextColor setter
            // does not need to touch the brush.
            _brush.Color = _textColor;
            SizeF labelSize = StringSizeInWorldCoordinates(g, _textFont, _text);
            RectangleF r = new RectangleF(0, 0, 1, labelSize.Height);
            _textBounds = DrawUnscaledText(g, _text, _textFont, _brush, r, LengthWiseTextPosition.Centre, HeightWiseTextPosition.Centre, 0, true);
        }

        public override void ConstrainRegion(Graphics g)
        {
            // The 1.01 factor leaves a small gap under the title. A title ending at 0.08 moves the
            // view down by 0.0808 and scales it to the remaining 0.9192 of the height.
            float mag = 1.01f * (_textBounds.Bottom);
            // Prepend applies these steps before the transform already on the graphics object, so
            // the offset is in the view's current coordinates.
            g.TranslateTransform(0, mag, MatrixOrder.Prepend);
            g.ScaleTransform(1, 1 - mag, MatrixOrder.Prepend);
        }
        #endregion
    }
}
