/*
 * Draws one box-and-whisker plot per parameter set, centred at x = 1, 2, …, with the vertical
 * extent fitted to all the minima and maxima. Assigning BoxPlotParameterList checks the ordering
 * of every set, puts the previous list back if any set fails, and otherwise recomputes the bounds
 * and notifies observers. Changing the returned list in place skips both the check and the bounds
 * update, so callers must reassign the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TIME.Visualisation.Decorators;
using TIME.Core;
using TIME.Visualisation.LegendItems;

namespace TIME.Visualisation.Layers
{
    public class BoxPlotLayer : Layer
    {
        double _e, _n, _s, _w;
        /// <summary>
        /// May be null. Paint and update treat null the same as an empty list.
        /// </summary>
        List<BoxPlotParamaters> bpp;

        public BoxPlotLayer()
        {
            // Goes through the setter, so the bounds start at the empty-list default of 0 to 1 on
            // both axes.
            BoxPlotParameterList = new List<BoxPlotParamaters>();
        }

        public BoxPlotLayer(List<BoxPlotParamaters> boxPlotParameterList)
        {
            this.BoxPlotParameterList = boxPlotParameterList;
        }

        public List<BoxPlotParamaters> BoxPlotParameterList
        {
            get
            {
                return bpp;
            }
            set
            {
                // If validation throws, the old list is put back and update() is not run, so the
                // layer's bounds are unchanged.
                List<BoxPlotParamaters> previous = bpp;
                bpp = value;
                try
                {
                    checkParameterList();
                }
                catch
                {
                    bpp = previous;
                    throw;
                }
                update();
            }
        }

        public override LegendItemGroup LegendItemGroup
        {
            get { return null; }
        }

        public override Data data
        {
            get { return null; }
        }
        public override double East
        {
            get { return _e; }
        }

        public override double West
        {
            get { return _w; }
        }

        public override double North
        {
            get { return _n; }
        }

        public override double South
        {
            get { return _s; }
        }

        private void checkParameterList()
        {
            if (bpp == null)
            {
                return;
            }
            for (int i = 0; i < bpp.Count; i++)
            {
                BoxPlotParamaters b = bpp[i];
                // Each set must satisfy min ≤ 25th ≤ median ≤ 75th ≤ max. Equal values are
                // allowed. The error message reports a 1-based index.
                if (!(b.max >= b.seventyFifth &&
                    b.seventyFifth >= b.median &&
                    b.median >= b.twentyFifth &&
                    b.twentyFifth >= b.min))
                {
                    throw new ArgumentException("Invalid box plot parameters in parameter set " + (i + 1) + ".");
                }
            }
        }

        private void update()
        {
            // Default extent of 0 to 1 on both axes, used when there are no boxes.
            _w = _s = 0;
            _n = _e = 1;
            if (bpp == null || bpp.Count == 0)
            {
                return;
            }
            _s = double.MaxValue;
            _n = double.MinValue;

            int numBoxes = bpp.Count;
            // Boxes sit at x = 1 to n with a 0.5 margin each side. For example, 3 boxes give West
            // 0.5 and East 3.5.
            _w = 0.5;
            _e = numBoxes + 0.5;

            for (int i = 0; i < numBoxes; i++)
            {
                _s = Math.Min(_s, bpp[i].min);
                _n = Math.Max(_n, bpp[i].max);
            }

            // Pads the range by 1/16 on each side. For example, min 0 and max 16 give p = 1, so
            // South becomes -1 and North 17. If every value is equal, p is 0 and no padding is
            // added.
            double p = (_n - _s) / (double)16;
            _n += p;
            _s -= p;
            notify();
        }
        public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
        {
            // Get the current clip bounds.
            float top = g.ClipBounds.Top;
            float bottom = g.ClipBounds.Bottom;

            if (bpp==null || bpp.Count==0)
            {
                return;
            }
            // The pen width is derived from the clip's vertical size divided by 100, so it follows
            // the visible range rather than being fixed.
            using (Pen p = new Pen(Color.Black, (top - bottom) / (float)100))
			for (int bci=0; bci<bpp.Count; bci++)
			{
				double min = bpp[bci].min;
				double twentyFifthsLine = bpp[bci].twentyFifth;
				double medianLine = bpp[bci].median;
				double seventyFifthLine = bpp[bci].seventyFifth;
				double max = bpp[bci].max;
                double boxWidth = 0.6;

                using (Brush b = new SolidBrush(Color.White))
					drawStdBoxPlot(g, p, b, bci + 1, boxWidth, max, seventyFifthLine, medianLine, twentyFifthsLine, min);
			}
        }

        protected void drawStdBoxPlot(Graphics g, Pen p, Brush fill, double centre, double boxWidth, 
            double topLine, double topBox, double median, double bottomBox, double bottomLine)
        {
            // Left and right edges of the box. For example, centre 2 with width 0.6 gives 1.7 and
            // 2.3.
            float bc = (float)(centre - boxWidth / 2);
            float ec = (float)(bc + boxWidth);
            // The full min–max whisker is drawn first. The box fill then covers its middle part,
            // and the outline, caps and median line are drawn on top, so this order determines
            // what shows.
            g.DrawLine(p, (float)centre, (float)topLine, (float)centre, (float)bottomLine);
            g.DrawLine(p, bc, (float)topLine, ec, (float)topLine);
            // Height topBox - bottomBox is never negative, because validation ensures the 75th
            // percentile is at least the 25th.
            g.FillRectangle(fill, bc, (float)bottomBox, (float)boxWidth, (float)topBox - (float)bottomBox);
            g.DrawRectangle(p, bc, (float)bottomBox, (float)boxWidth, (float)topBox - (float)bottomBox);
            g.DrawLine(p, bc, (float)bottomLine, ec, (float)bottomLine);
            g.DrawLine(p, bc, (float)median, ec, (float)median);
        }


    }
}
