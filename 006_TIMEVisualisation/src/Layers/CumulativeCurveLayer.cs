/*
 * Draws the cumulative frequency of a Data object as a staircase of horizontal and vertical
 * segments. The frequency table is rebuilt through DataStatistics on construction and on every
 * change notification from the subscribed Data. The first and last table entries give the west and
 * east extents, while south and north stay fixed at 0 and 1. Paint builds a pen sized from those
 * extents and passes it to the smoothing or the basic drawing routine, chosen by SmoothCurve.
 */
using System;
using System.Drawing;
using TIME.Core;
using TIME.DataTypes;
using TIME.Science.Statistics;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.LegendItems;

namespace TIME.Visualisation.Layers
{
	
	public class CumulativeCurveLayer : Layer, Observer
	{
		/// <summary>
		/// paintSmooth multiplies this by each axis extent to get the smallest step drawn as its
		/// own segment; a horizontal extent of 1000 gives 0.25.
		/// </summary>
		private const float MIN_LENGTH_FRACTION_AVOID_DASHING = 0.00025F; // 0.025% of length of axis values
		
		private Data _data;
		/// <summary>
		/// Each entry holds an x value at index 0 and its cumulative frequency at index 1, mapped
		/// through the X and Y axis transforms when painted.
		/// </summary>
		private double[][] cumulatedFrequencies;
		private double east;
        private double north;
        private double south;
        private double west;
		private Color colour;

		private bool smoothCurve = true; // set to false for backwards compatibility
		
		public CumulativeCurveLayer(Data d) {
			init(d,Color.Black);
		}
		
		public CumulativeCurveLayer(Data d,Color c) {
			init(d,c);
		}

		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("Smoothen the curve (also prevents unwanted dashing of the curve for large data sets)")]
		[System.ComponentModel.Browsable(true)]
		public bool SmoothCurve {
			get {return smoothCurve;}
			set {smoothCurve = value; notify();}
		}

        
		public Color Colour {
			get {return colour; } 
			set { colour = value; notify(); }
		}
		
		public override double East{
			get{return east;}
		}

        public override Data data
        {
            get { return _data; }
        }

		public override LegendItemGroup LegendItemGroup {
			get {
				LegendItemGroup lig;
				LegendItem[] cats = new LegendItem[1];
					cats[0]= new SingleLegendItem(ToString(), Colour);
				lig = new LegendItemGroup(cats);
				lig.individualItems = true;
				return lig;
			}
		}

		public  override double North {
			get {return north;}
		}
		public override double South {
			get {return south;}
		}
        public override double West
        {
            get { return west; }
        }

		
		private static bool farEnough(float a, float b, float minExtent) {
			return Math.Abs(a-b) >= minExtent;
		}
		
		/// <summary>
		/// Both constructors call this, and it subscribes to d so that later changes arrive through
		/// update. It reads the first and last entries directly, so d must yield at least one
		/// entry, and west and east are the extremes only when entries are in ascending x order.
		/// </summary>
		protected void init(Data d, Color c) {
			colour = c;
			_data = d;
			_data.subscribe(this);
			cumulatedFrequencies = DataStatistics.cumulatedFrequency(d);
			west = cumulatedFrequencies[0][0];
			east  = cumulatedFrequencies[cumulatedFrequencies.Length-1][0];
			south=0;
			north = 1;
			constrained = false;
		}



		public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
		{
			// With the fixed 0 to 1 vertical extent the width is at most 0.001; for example an x
			// extent of 50 gives min(1, 50) = 1 and a width of 0.001.
			float width =  0.001F * (float) Math.Min(Math.Abs(north-south),Math.Abs(east-west));
            var linePen = new Pen(colour,width); // arbitrary width that works well.
			if (smoothCurve)
			    paintSmooth(g,linePen,atX,atY);
			else
				paintBasic(g,linePen,atX,atY);
			linePen.Dispose();
		}
		
		/// <summary>
		/// For each consecutive pair this draws a horizontal segment at the previous frequency out
		/// to the new x, then a vertical segment to the new frequency, so every entry adds two
		/// lines.
		/// </summary>
		private void paintBasic(Graphics g, Pen p, AxisTransform atX ,AxisTransform atY) {
		    for (int i=1;i<cumulatedFrequencies.Length;i++)
		    {
		        float l = (float) Transform(cumulatedFrequencies[i-1][0],atX);
		        float r = (float) Transform(cumulatedFrequencies[i-1][1],atY);
		        float nl = (float) Transform(cumulatedFrequencies[i][0],atX);
		        float nr = (float) Transform(cumulatedFrequencies[i][1],atY);

		        PointF s = new PointF(l,r);
		        PointF e = new PointF(nl,r);

		        // draw the horiz. line
		        g.DrawLine(p,s,e);

		        // the the vertical line
		        s=e;
		        e = new PointF(nl,nr);
		        g.DrawLine(p,s,e);
		    }
		}
		
		private void paintSmooth(Graphics g, Pen p, AxisTransform atX ,AxisTransform atY)
		{
		    float l = (float) Transform(cumulatedFrequencies[0][0],atX);
		    float r = (float) Transform(cumulatedFrequencies[0][1],atY);

		    float mnLy = (float) Math.Abs(North-South)*MIN_LENGTH_FRACTION_AVOID_DASHING;
		    float mnLx = (float) Math.Abs(East-West)*MIN_LENGTH_FRACTION_AVOID_DASHING;

		    for (int i=1;i<cumulatedFrequencies.Length;i++)
		    {
		        float nl = (float) Transform(cumulatedFrequencies[i][0],atX);

		        // When the next x is closer than mnLx to the last drawn x, nothing is drawn and l
		        // is not advanced, so close entries merge until their combined distance reaches
		        // the threshold.
		        if (farEnough(nl,l,mnLx)) {
		            PointF s = new PointF(l,r);
		            PointF e = new PointF(nl,r);

		            // draw the horiz. line
		            g.DrawLine(p,s,e);

		            float nr = (float) Transform(cumulatedFrequencies[i][1],atY);

		            // A small rise leaves r at the old height, so the line continues flat and the
		            // rise is drawn once the accumulated gap reaches mnLy.
		            if (farEnough(nr,r,mnLy)) {
		                // only if the cumulative freq has shifted enough
		                    // the the vertical line
		                    s=new PointF(nl,r);
		                    e = new PointF(nl,nr);
		                    g.DrawLine(p,s,e);
		                    // change our vertical co-ordinate
		                    r =nr;
		                }
		            l = nl;
		        }
		    }
		}

		/// <summary>
		/// If the rebuilt table is empty, the previous west and east are kept before observers are
		/// notified.
		/// </summary>
		public void update(Subject s) {
			cumulatedFrequencies = DataStatistics.cumulatedFrequency(_data);
			if (cumulatedFrequencies.Length > 0) {
				west = cumulatedFrequencies[0][0];
				east  = cumulatedFrequencies[cumulatedFrequencies.Length-1][0];
			}
			notify();
		}
	}
}
