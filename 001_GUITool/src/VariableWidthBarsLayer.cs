/*
 * Draws horizontal bars whose thickness varies per bar: bar i runs along x from 0 to values[i] and
 * across y within the band from widthStart[i] to widthEnd[i]. SetValues stores the four parallel
 * arrays and recomputes the bounding box that East, West, North and South report; Paint then draws
 * each bar through drawHorizontalBar. The arrays are expected to match in length, since Paint
 * indexes the width arrays by the values index.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

using TIME.Core;
using TIME.Visualisation;
using TIME.Visualisation.Layers;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.Decorators.AxisTransforms;

namespace GUITool {
    public class VariableWidthBarsLayer : Layer {
        #region fields

        protected const double MIN_BAR_WIDTH = 0.05;

        protected Color _barsColor;
        protected Color _barsContours;
        protected double _barWidth;
        protected string[] _descriptions;
        protected double _east;
        protected double _north;
        protected double _south;
        protected double[] _values;
        protected double _west;
        protected double[] _widthStart;
        protected double[] _widthEnd;

        #endregion fields

        /// <summary>
        /// SetValues runs before the defaults are set, so the extent is ready on return; _barWidth
        /// is assigned directly, skipping the clamp and notify.
        /// </summary>
        public VariableWidthBarsLayer( double[] values, double[] widthstart, double[] widthend, string[] descriptions ) {
            SetValues( values, widthstart, widthend, descriptions );
            _barsColor = Color.Blue;
            _barsContours = Color.Black;
            _barWidth = 1;
        }

        #region properties

        public Color barsColor {
            get { return _barsColor; }
            set {
                _barsColor = value;
                notify();
            }
        }

        public Color barsContours {
            get { return _barsContours; }
            set {
                _barsContours = value;
                notify();
            }
        }

        public double barWidth {
            get { return _barWidth; }
            set {
                // Clamped to 0.05..1, e.g. 2 becomes 1 and 0.01 becomes 0.05.
                _barWidth = Math.Min( 1.0, Math.Max( value, MIN_BAR_WIDTH ) );
                notify();
            }
        }

        public override Data data {
            get { return null; }
        }

        public override double East {
            get { return _east; }
        }

        public override double West {
            get { return _west; }
        }

        public override double North {
            get { return _north; }
        }

        public override double South {
            get { return _south; }
        }

        public override LegendItemGroup LegendItemGroup {
            get {
                LegendItemGroup lig = new LegendItemGroup();
                lig.label = this.Name;

                return lig;
            }
        }

        #endregion properties

        protected double min( double[] array ) {
            return array.Min();
        }

        protected double max( double[] array ) {
            return array.Max();
        }

        /// <summary>
        /// Horizontal bounds always include 0, and the vertical ones run from 0.5 to the deepest
        /// widthEnd plus 0.5; e.g. values {2, -1} and widthEnd {10, 30} give west -1, east 2, south
        /// 0.5, north 30.5. min and max use LINQ, which throws on an empty array.
        /// </summary>
        protected void CalculateExtent() {
            _east = Math.Max( 0, max( _values ) );
            _west = Math.Min( 0, min( _values ) );
            _north = _values == null ? 0 : _widthEnd.Max() + 0.5;
            _south = _values == null ? 0 : 0.5;
        }

        protected void drawHorizontalBar( Graphics g, Brush fillBrush, Pen contourPen, float xTop, float yTop, double value, float barWidth, AxisTransform atX ) {
            float f = (float) (atX == null ? value : atX.Function( value ));
            g.FillRectangle( fillBrush, xTop, yTop, f, barWidth );
            // The outline is drawn in device pixels: libgdiplus widens a pen thinner than a pixel to a
            // pixel of the smaller axis scale, a wide band where the two scales differ a lot.
            PointF[] p = { new PointF( xTop, yTop ), new PointF( xTop + f, yTop ), new PointF( xTop + f, yTop + barWidth ),
                           new PointF( xTop, yTop + barWidth ), new PointF( xTop, yTop ) };
            // Graphics.Transform returns a copy, which is put back after drawing so later bars are
            // again laid out in world units.
            Matrix world = g.Transform;
            world.TransformPoints( p );
            g.ResetTransform();
            g.DrawLines( contourPen, p );
            g.Transform = world;
        }

        public override void Paint( Graphics g, AxisTransform atX, AxisTransform atY ) {
            if( _values == null )
                return;

            // Hands the "upper-lower" labels to the y-axis transform when it is an
            // ItemNameTransform, so it can show them.
            if( atY != null && atY is ItemNameTransform )
                (atY as ItemNameTransform).descriptions = _descriptions;

            // The fill pen is used only for its brush, which supplies the bar color.
            using( Pen fill = new Pen( _barsColor, 1.0f / g.DpiX ) )
            using( Pen contours = new Pen( _barsContours, 1.0f / g.DpiX ) ) {
                double draw = 0;
                for( int i = 0; i < _values.Length; i++ ) {
                    // Get widths.
                    double w = _barWidth * (_widthEnd[i] - _widthStart[i]);
                    draw = _widthEnd[i];
                    drawHorizontalBar( g, fill.Brush, contours, 0, (float) (draw - w), _values[i], (float) w, atX );
                }
            }
        }
        /// <summary>
        /// Keeps the caller's arrays and, unlike the property setters, does not call notify, so
        /// MainForm redraws the view itself after updating.
        /// </summary>
        public void SetValues( double[] values, double[] widthstart, double[]widthend, string[] descriptions ) {
            _values = values;
            _descriptions = descriptions;
            _widthStart = widthstart;
            _widthEnd = widthend;
            CalculateExtent();
        }
    }
}
