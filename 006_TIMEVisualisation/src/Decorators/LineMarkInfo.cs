using System.Drawing;
using System.Drawing.Drawing2D;

namespace TIME.Visualisation.Decorators
{
    /// <summary>
    /// Provides information about line markings drawn perpendicular to the Axis
    /// direction, i.e. as tick lines.
    /// </summary>
    public class LineMarkInfo
    {
        #region DataMembers
        /// <summary>
        /// Color used for the line for the line marking.  Can be ignored.
        /// </summary>
        private Color _lineColor = Color.Red;

        /// <summary>
        /// The width of the line markings.  Can be ignored.
        /// </summary>
        private int _lineWidth = 1;

        /// <summary>
        /// The style of the lines for the markings.  Can be ignored.  Solid by default.
        /// </summary>
        private DashStyle _dashStyle;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LineMarkInfo()
        {
        }

        /// <summary>
        /// Constructor specifying the value for the line marking.
        /// </summary>
        /// <param name="value">The value for the line marking.</param>
        public LineMarkInfo(double value)
        {
            Value = value;
        }

        /// <summary>
        /// Constructor specifying the value and color for the line marking.
        /// </summary>
        /// <param name="value">The value for the line marking.</param>
        /// <param name="lineColor">The color of the line marking.</param>
        public LineMarkInfo(double value, Color lineColor) : this(value)
        {
            _lineColor = lineColor;
        }

        #endregion
        #region Properties
        /// <summary>
        /// Value of the line mark.  This is a location along the Axis direction, not a position relative to
        /// the window or canvas.
        /// </summary>
        /// <value>Value of the line mark (a location along the Axis direction).</value>
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets the color used for the line marking.
        /// </summary>
        /// <value>The line color.</value>
        public Color LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; }
        }

        /// <summary>
        /// Gets or sets the width of the lines used for the markings.
        /// </summary>
        /// <value>The width.</value>
        public int LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }

        /// <summary>
        /// Gets or sets the dash style of the lines used for the markings.
        /// </summary>
        /// <value>The dash style.</value>
        public DashStyle DashStyle
        {
            get { return _dashStyle; }
            set { _dashStyle = value; }
        }
        #endregion
    }
}
