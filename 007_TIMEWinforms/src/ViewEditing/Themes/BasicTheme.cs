/*
 * Applies a black-on-white look to a chart's ViewControl. ApplyTheme first makes sure the main
 * labels and a chart filler exist, adding them if missing. It then hands each label, the filler,
 * the axis when one is found, and every TimeSeriesLayer on the canvas to protected virtual hooks.
 * Subclasses override those hooks to change colours while keeping this sequence. iconImage builds
 * a bordered preview picture of the theme from a resource bitmap.
 */
using TIME.Visualisation;
using TIME.Visualisation.Decorators;
using System.Drawing;
using TIME.Winforms.Properties;

namespace TIME.Winforms.ViewEditing.Themes
{
	public class BasicTheme : IChartThemer
	{
		#region IChartThemer Members

		public virtual string Name
		{
			get
			{
				return "Basic";
			}
		}

		public void ApplyTheme(ViewControl vc)
		{
			var v = vc.View;
			// The as cast gives null when the view is not a ViewDecorator, and the axis may then
			// be null; the null check below skips axis styling in that case.
			var a = Axis.FindAxis(v as ViewDecorator);
			
			if (!VCEditorHelper.HasMainLabels(vc))
			{
				VCEditorHelper.AddMainLabels(vc, SystemFonts.DefaultFont);
			}

			foreach (AxisLabel label in VCEditorHelper.FindAllLabels(vc))
			{
				ModifyLabel(label);
			}

			// The filler is found or created before ModifyBackground runs, so the hook always
			// receives one to style.
			RegionFiller rf = VCEditorHelper.FindChartFiller(vc);

			if (rf == null)
			{
				rf = VCEditorHelper.AddChartFiller(vc, false);
			}

			ModifyBackground(rf);
			if (a != null)
			{
				ModifyAxis(a);
			}

			foreach (Layer l in vc.Canvas.Layers)
			{
				if (l is TIME.Visualisation.Layers.TimeSeriesLayer)
				{
					ModifyTimeSeriesLayer((TIME.Visualisation.Layers.TimeSeriesLayer)l);
				}
			}
		}

		protected virtual void ModifyBackground(RegionFiller rf)
		{
			rf.Visible = false;
		}


		protected virtual void ModifyLabel(AxisLabel label)
		{
			label.TextColor = Color.Black;
		}

		protected virtual void ModifyAxis(Axis axis)
		{
			axis.TickColor = Color.Black;
			axis.GraticuleColor = Color.Black;
			axis.BorderColor = Color.Black;
			axis.TickTextColor = Color.Black;
			axis.Backwall.Fill = true;
			axis.Backwall.BeginColor = Color.White;
			axis.Backwall.EndColor = Color.White;
			axis.Backwall.GradientAngle = 135;
		}

		protected virtual void ModifyTimeSeriesLayer(TIME.Visualisation.Layers.TimeSeriesLayer tsl)
		{
			tsl.dashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			tsl.smoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
			tsl.PenWidth = 1;
			// Only white lines are recoloured, so they stay visible on the white backwall; lines
			// of any other colour keep their colour.
			if (tsl.lineColor == Color.White)
			{
				tsl.lineColor = Color.Black;
			}
			tsl.Points.DrawPoints = false;
		}

		public virtual Image iconImage(Size size)
		{
			Bitmap result = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(result))
			{
				g.DrawImage(Resources.BasicTheme, 0, 0, size.Width, size.Height);
				// Width-1 and Height-1 keep the one-pixel border inside the bitmap's edges.
				g.DrawRectangle(Pens.Black, 0, 0, size.Width - 1, size.Height - 1);
			}

			return result;
		}

		#endregion
	}
}
