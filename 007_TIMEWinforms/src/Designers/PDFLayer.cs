/*
 * Draws a histogram as one filled polygon. The constructor takes the value range and the bin
 * frequencies. The extent properties give the box from (min, 0) to (max, highest frequency). Paint
 * maps each step corner through the two axis transforms.
 */
using System;
using System.Drawing;
using TIME.Core;
using TIME.Visualisation;
using TIME.Visualisation.Decorators;

namespace TIME.Winforms.Designers
{
    /// <summary>
    /// The distribution of a data set's values: a filled histogram of relative frequencies over
    /// equal-width bins from the data's minimum (West) to its maximum (East).
    /// </summary>
    public class PDFLayer : Layer
    {
        private double _min;
        private double _max;
        private double[] _frequencies;
        /// <summary>
        /// Starts at 0 and ends as the largest frequency, so North stays 0 when there are no
        /// frequencies.
        /// </summary>
        private double _north;

        public PDFLayer(double min, double max, double[] frequencies)
        {
            _min = min;
            _max = max;
            _frequencies = frequencies;
            foreach (double f in frequencies)
                _north = Math.Max(_north, f);
        }

        public override Data data { get { return null; } }
        public override double East { get { return _max; } }
        public override double West { get { return _min; } }
        public override double North { get { return _north; } }
        public override double South { get { return 0; } }
        public override LegendItemGroup LegendItemGroup { get { return null; } }

        public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
        {
            double width = (_max - _min) / _frequencies.Length;
            // Two corners per bin plus the two baseline ends. With min 0, max 10 and frequencies
            // {0.2, 0.8}, width is 5 and the points run (0,0), (0,0.2), (5,0.2), (5,0.8),
            // (10,0.8), (10,0).
            PointF[] outline = new PointF[2 * _frequencies.Length + 2];
            outline[0] = point(_min, 0, atX, atY);
            for (int i = 0; i < _frequencies.Length; i++)
            {
                outline[2 * i + 1] = point(_min + i * width, _frequencies[i], atX, atY);
                outline[2 * i + 2] = point(_min + (i + 1) * width, _frequencies[i], atX, atY);
            }
            outline[outline.Length - 1] = point(_max, 0, atX, atY);
            using (Brush b = new SolidBrush(Color.SteelBlue))
                g.FillPolygon(b, outline);
        }

        private PointF point(double x, double y, AxisTransform atX, AxisTransform atY)
        {
            return new PointF((float)Transform(x, atX), (float)Transform(y, atY));
        }
    }
}
