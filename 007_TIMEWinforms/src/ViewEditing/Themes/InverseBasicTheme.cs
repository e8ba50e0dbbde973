/*
 * White-on-black variant of the basic theme. It overrides the label, background, axis and line
 * hooks and inherits ApplyTheme's order unchanged. Unlike the base theme, it shows the chart
 * filler and fills it black.
 */
using TIME.Visualisation.Decorators;
using TIME.Visualisation;
using System.Drawing;
using TIME.Winforms.Properties;

namespace TIME.Winforms.ViewEditing.Themes
{
	public class InverseBasicTheme:BasicTheme
	{
		#region IChartThemer Members

		public override string Name
		{
			get
			{
				return "Inverse Basic";
			}
		}


		protected override void ModifyLabel(AxisLabel label)
		{
			// White text stays readable on the black filler set in ModifyBackground.
			label.TextColor = Color.White;
		}

		protected override void ModifyBackground(RegionFiller rf)
		{
			rf.BeginColor = Color.Black;
			rf.EndColor = Color.Black;
			rf.Visible = true;
		}

		protected override void ModifyAxis(Axis axis)
		{
			
			axis.TickColor = Color.White;
			axis.GraticuleColor = Color.White;
			axis.BorderColor = Color.White;
			axis.TickTextColor = Color.White;
			axis.Backwall.Fill = true;
			axis.Backwall.BeginColor = Color.Black;
			axis.Backwall.EndColor = Color.Black;
		}

		protected override void ModifyTimeSeriesLayer(TIME.Visualisation.Layers.TimeSeriesLayer tsl)
		{
			// The base method runs first and turns white lines black; the check below then turns
			// black lines white. A line that starts white or black therefore ends white.
			base.ModifyTimeSeriesLayer(tsl);
			if (tsl.lineColor == Color.Black)
			{
				tsl.lineColor = Color.White;
			}
		}

		public override Image iconImage(Size size)
		{
			Bitmap result = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Graphics g = Graphics.FromImage(result);
			g.DrawImage(Resources.InverseBasicTheme, 0, 0, size.Width, size.Height);
			g.DrawRectangle(Pens.Black, 0, 0, size.Width - 1, size.Height - 1);
			g.Dispose();

			return result;
		}


		#endregion
	}
}
