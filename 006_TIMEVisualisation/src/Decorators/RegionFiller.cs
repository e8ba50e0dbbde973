/*
 * Fills a view's background with a linear gradient, acting as a decorator around a View passed in
 * at construction. Setting any of the three gradient settings calls notify. DrawDecoration paints
 * through DrawBackWall using those settings, and update passes incoming notifications straight on.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace TIME.Visualisation.Decorators
{
    /// <summary>
    /// Fills the background of a view
    /// </summary>
    public class RegionFiller : ViewDecorator
    {
        // fields
        protected Color _backWallBeginColor;
        protected Color _backWallEndColor;
        /// <summary>
        /// Degrees, handed unchanged to LinearGradientBrush, which measures clockwise from the x
        /// axis.
        /// </summary>
        protected float _backWallGradientAngle;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="v">The view to be decorated</param>
        public RegionFiller(View v) : base(v)
        {
            // Writes the fields directly, so setting the defaults calls no notify.
            Init();
        }

        /// <summary>
        /// The start color of the gradient fill
        /// </summary>
        [Description("The start color of the gradient fill")]
        public Color BeginColor
        {
            get { return _backWallBeginColor; }
            // The field is assigned before notify, so anything reacting reads the new colour.
            set { _backWallBeginColor = value; notify(); }
        }

        /// <summary>
        /// The end color of the gradient fill
        /// </summary>
        [Description("The end color of the gradient fill")]
        public Color EndColor
        {
            get { return _backWallEndColor; }
            set { _backWallEndColor = value; notify(); }
        }

        /// <summary>
        /// The angle of the gradient fill
        /// </summary>
        [Description("The angle of the gradient fill")]
        public float GradientAngle
        {
            get { return _backWallGradientAngle; }
            set { _backWallGradientAngle = value; notify(); }
        }

        /// <summary>
        /// Initializes the fields of the view with default values
        /// </summary>
        protected void Init()
        {
            // set start color
            _backWallBeginColor = Color.PaleGoldenrod;

            // set end color
            _backWallEndColor = Color.WhiteSmoke;

            // set gradient angle
            _backWallGradientAngle = 270;

        }

        /// <summary>
        /// Draws the gradient back wall
        /// </summary>
        /// <param name="g">The graphics object</param>
        /// <param name="rectf">The rectangle that defines the back wall</param>
        public void DrawBackWall(Graphics g, RectangleF rectf)
        {
            // At the default 270 degrees the gradient runs upward, BeginColor at the bottom edge
            // and EndColor at the top.
            using (LinearGradientBrush brush = new LinearGradientBrush(rectf,
                BeginColor, EndColor, GradientAngle))
            {
                g.FillRectangle(brush, rectf);
            }
        }

        /// <summary>
        /// Leaves the region untouched.
        /// </summary>
        public override void ConstrainRegion(Graphics g)
        {
        }

        public override void DrawDecoration(Graphics g)
        {
            // Always fills the unit rectangle at the origin, whatever the view's size.
            DrawBackWall(g, new RectangleF(0,0,1,1));
        }

        public override void update(Core.Subject s)
        {
            // Relays every update by calling notify, whichever subject s sent it.
            notify();
        }
    }

}
