using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TIME.Visualisation.Decorators
{
   /// <summary>
   /// Used to display a string of text within a Canvas instance as a Axis Label.
   /// Position on the canvas and the text itself are configurable.
   /// </summary>
   public class AxisLabel : ViewDecorator
   {
      #region Data members
      protected SolidBrush _brush;
      protected Font _font;
      protected Position _position;
      protected string _text;
      private RectangleF _textBounds;
      protected Color _textColor;

      private float _xMargin, _yMargin;

      //scale factors used for scaling up text that we are going to print in Part1.
      private float heightScaleFactor, widthScaleFactor;
      //origins used to draw and to constrain the next view.
      private float xOrigin, yOrigin;
      #endregion
      #region Construction
      //Construct a new AxisLabel
      public AxisLabel(View v)
         : base(v)
      {
         xOrigin = yOrigin = 0.0f;

         _position = Position.Bottom;
         _textColor = Color.Black;

         _font = new Font(DecoratorFontFamily, 10.0f);
         _brush = new SolidBrush(_textColor);
      }
      #endregion
      #region Properties
      public Color TextColor
      {
         get { return _textColor; }
         set { _textColor = value; Redraw(); }
      }

      [Description("Text for this label")]
      public string Text
      {
         get { return _text; }
         set { _text = value; Redraw(); }
      }

      [Description("Position on the graph of this label")]
      public Position Position
      {
         get { return _position; }
         set { _position = value; Redraw(); }
      }

      public Font Font
      {
         get { return _font; }
         set { _font = value; Redraw(); }
      }

      [Browsable(false)]
      public float XMargin
      {
         get { return _xMargin; }
         set { _xMargin = value; Redraw(); }
      }

      [Browsable(false)]
      public float YMargin
      {
         get { return _yMargin; }
         set { _yMargin = value; Redraw(); }
      }

      #endregion

      #region Public Methods

      public void DrawLabel(Graphics g, Font f)
      {
         //first store the current transform so it can be restored afterwards.

         Matrix savedTransform = g.Transform;

         SizeF stringSize = StringSizeInWorldCoordinates(g, f, _text);
         _brush.Color = _textColor;

         RectangleF bounds;
         switch (_position)
         {
            case Position.Bottom:
               bounds = new RectangleF(0.0f, 1.0f - stringSize.Height, 1.0F, stringSize.Height);
               _textBounds = DrawUnscaledText(g, _text, f, _brush, bounds, LengthWiseTextPosition.Centre,
                                              HeightWiseTextPosition.Top, 0.0f, false);
               break;
            case Position.Left:
               bounds = new RectangleF(0.00f, 1.0f, 1.0F, stringSize.Height);
               _textBounds = DrawUnscaledText(g, _text, f, _brush, bounds, LengthWiseTextPosition.Centre,
                                              HeightWiseTextPosition.Top, -90.0f, false);
               break;
            case Position.Top:
               bounds = new RectangleF(0.00f, 0.00f, 1.0F, stringSize.Height);
               _textBounds = DrawUnscaledText(g, _text, f, _brush, bounds, LengthWiseTextPosition.Centre,
                                              HeightWiseTextPosition.Top, 0.0f, false);
               break;
            case Position.Right:
               bounds = new RectangleF(1.00f, 0.00f, 1.0F, stringSize.Height);
               _textBounds = DrawUnscaledText(g, _text, f, _brush, bounds, LengthWiseTextPosition.Centre,
                                              HeightWiseTextPosition.Top, 90.0f, false);
               break;
         }
         g.Transform = savedTransform;
         savedTransform.Dispose();
      }

      public override void DrawDecoration(Graphics g)
      {
         //Note that factors (like width factor when #_position is south or east, or height factor when #_position is
         //north or west, i.e. vertically aligned) also account for the space needed to preserve the margin and 
         //the space for the text itself.
         
         //The xOrigin can start at the XMargin, so there is no more padding needed on the x-axis.
         xOrigin = XMargin + 0.0f;

         //The yOrigin starts at the upper-left corner of the canvas in a coordinate system with the origin 
         //at bottom left corner.  1 - ...
         //We go down by the margin first, then we have to go down by the height of the string
         //itself.
         yOrigin = 1.0f - (YMargin + StringSizeInWorldCoordinates(g, _font, _text).Height);

         heightScaleFactor = yOrigin - YMargin;
         widthScaleFactor = 1.0f - xOrigin - XMargin;

         //now we draw the label
         DrawLabel(g, _font);
      }

      public override void ConstrainRegion(Graphics g)
      {
         switch (_position)
         {
            case Position.Bottom:
               g.ScaleTransform(1, _textBounds.Top);
               break;
            case Position.Left:
               g.TranslateTransform(_textBounds.Right, 0f);
               g.ScaleTransform(1 - _textBounds.Right, 1);
               break;
            case Position.Top:
               g.TranslateTransform(0, _textBounds.Bottom);
               g.ScaleTransform(1, 1 - _textBounds.Bottom);
               break;
            case Position.Right:
               g.ScaleTransform(_textBounds.Left, 1);
               break;
         }
      }
      #endregion
   }
}
