/*
 * Holds how a graph layer draws its data points, each setting in a private field with a default:
 * no points, a circle, size 3, white fill and black outline. Every setter stores the value and
 * then calls the inherited notify, so observers hear of each assignment, even one that repeats the
 * current value. The TypeConverter attribute lets a property grid open the object to edit its five
 * properties.
 */
using System.ComponentModel;
using System.Drawing;
using TIME.Core;
using TIME.Visualisation.Symbols;

namespace TIME.Visualisation.Plotting
{
    /// <summary>
    /// How a graph layer draws its data points: whether at all, with which symbol, size and
    /// colours. Every change notifies the observers (the layer).
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PointInfo : Subject
    {
        private bool _drawPoints;
        private SymbolGraphic _symbol = new Circle();
        /// <summary>
        /// Half the side in pixels, so the default 3 stands for a symbol 6 pixels across.
        /// </summary>
        private int _pointSize = 3;
        private Color _pointFill = Color.White;
        private Color _pointOutline = Color.Black;

        [DefaultValue(false), Description("Draw a symbol at each data point")]
        public bool DrawPoints
        {
            get { return _drawPoints; }
            // The field is set before notify, so an observer reading the property during
            // notification sees the new value.
            set { _drawPoints = value; notify(); }
        }

        [Description("The symbol drawn at each data point")]
        public SymbolGraphic Symbol
        {
            get { return _symbol; }
            set { _symbol = value; notify(); }
        }

        [DefaultValue(3), Description("Half the side of a point symbol, in pixels")]
        public int PointSize
        {
            get { return _pointSize; }
            set { _pointSize = value; notify(); }
        }

        public Color PointFill
        {
            get { return _pointFill; }
            set { _pointFill = value; notify(); }
        }

        public Color PointOutline
        {
            get { return _pointOutline; }
            set { _pointOutline = value; notify(); }
        }
    }
}
