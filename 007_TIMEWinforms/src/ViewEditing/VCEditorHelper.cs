/*
 * Reads and edits a chart's layered view, in which the ViewControl's View is either a plain view
 * or a ViewDecorator whose View property holds the next layer inward. Every method either walks
 * that chain from the outside in, or splices a new layer into it by wrapping an existing inner
 * view and assigning itself to the parent's View (or to vc.View). Find methods return the matching
 * layer or null, Has methods test that result, and Add methods choose the depth at which the new
 * layer goes. AddMainLabels relies on call order, because a subtitle can only be added under an
 * existing title.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using TIME.Visualisation;
using TIME.Visualisation.Decorators;
using Decorators = TIME.Visualisation.Decorators;

namespace TIME.Winforms.ViewEditing
{
	public class VCEditorHelper
	{
		#region Title / Subtitle / Labels

		public static bool HasBoundingTitle( ViewControl vc )
		{
			return ( FindBoundingTitle( vc ) != null );
		}

		public static ViewTitle FindBoundingTitle( ViewControl vc )
		{
			// The walk stops at the first layer that is not a decorator, so a title below such a
			// layer is never found.
			if ( vc.View is ViewDecorator )
			{
				ViewDecorator decorator = (ViewDecorator) vc.View;
				// The loop returns the outermost ViewTitle, or null as soon as the chain ends
				// without one.
				while ( !( decorator is ViewTitle ) )
				{
					if ( decorator.View is ViewDecorator )
						decorator = (ViewDecorator) decorator.View;
					else
						return null;
				}

				return (ViewTitle) decorator;
			}
			return null;
		}

		public static bool HasTitle( ViewControl vc )
		{
			return ( FindTitle( vc ) != null );
		}

		/// <summary>
		/// The title is the first Top label met from the outside in, and FindSubTitle treats the
		/// second one as the subtitle.
		/// </summary>
		public static AxisLabel FindTitle( ViewControl vc )
		{
			AxisLabel[] labels = FindAllLabels( vc );
			foreach ( AxisLabel label in labels )
				if ( label.Position == Decorators.Position.Top )
					return label;
			return null;
		}

		public static AxisLabel AddTitle( ViewControl vc )
		{
			AxisLabel label;
			// When the outermost layer is the chart filler, the label goes just inside it, so the
			// filler stays on top where FindChartFiller expects it.
			if ( vc.View is RegionFiller )
			{
				label = new AxisLabel( ( (RegionFiller) vc.View ).View );
				((RegionFiller) vc.View ).View = label;
			}
			else
			{
				label = new AxisLabel( vc.View );
				vc.View = label;
			}

			// The new label starts hidden, as do most layers added here, and the caller decides
			// when to show it.
			label.Visible = false;
			label.Position = Decorators.Position.Top;
			label.Font = new Font( label.Font.FontFamily, 16f, FontStyle.Bold | FontStyle.Underline );

			label.Text = "Chart Title";

			return label;
		}

		public static bool HasSubTitle( ViewControl vc )
		{
			return ( FindSubTitle( vc ) != null );
		}

		public static AxisLabel FindSubTitle( ViewControl vc )
		{
			AxisLabel[] labels = FindAllLabels( vc );
			AxisLabel title = null;
			foreach ( AxisLabel label in labels )
				if ( label.Position == Decorators.Position.Top )
				{
					if ( title == null )
						title = label;
					else
						return label;
				}
			return null;
		}

		public static AxisLabel AddSubTitle( ViewControl vc, AxisLabel title )
		{
			// The subtitle wraps whatever the title wrapped and becomes the title's View, so it is
			// the next Top label after the title. A null title throws here.
			AxisLabel label = new AxisLabel( title.View );
			label.Visible = false;
			label.Position = Decorators.Position.Top;
			label.Text = "(Sub Title)";
			// The size is cut to a whole point size, so a 16pt title gives 12.8, which becomes 12.
			label.Font = new Font( title.Font.FontFamily, (float) (int)( title.Font.SizeInPoints * 0.8 ) );

			title.View = label;

			return label;
		}

		public static bool HasXAxisLabel( ViewControl vc )
		{
			return ( FindXAxisLabel( vc ) != null );
		}

		public static AxisLabel FindXAxisLabel( ViewControl vc )
		{
			AxisLabel[] labels = FindAllLabels( vc );
			AxisLabel xAxisLabel = null;
			// Unlike FindTitle, this keeps the last match, which is the innermost Bottom label.
			foreach ( AxisLabel label in labels )
				if ( label.Position == Decorators.Position.Bottom )
				{
					xAxisLabel = label;
				}
			return xAxisLabel;
		}

		public static AxisLabel AddXAxisLabel( ViewControl vc, Font f )
		{
			// The search finds the decorator directly above an Axis, so the label is inserted just
			// outside the axis. With no axis, the label wraps the whole view instead.
			ViewDecorator decorator = vc.View as ViewDecorator;
			while ( decorator != null )
			{
				if ( decorator.View is Axis )
					break;
				decorator = decorator.View as ViewDecorator;
			}

			AxisLabel label;
			if ( decorator != null )
			{
				label = new AxisLabel( decorator.View );
				decorator.View = label;
			}
			else
			{
				label = new AxisLabel( vc.View );
				vc.View = label;
			}

			label.Visible = false;
			label.Position = Decorators.Position.Bottom;
			label.Font = f;

			label.Text = "X-Axis";

			return label;
		}

		public static bool HasYAxisLabel( ViewControl vc )
		{
			return ( FindYAxisLabel( vc ) != null );
		}

		public static AxisLabel FindYAxisLabel( ViewControl vc )
		{
			AxisLabel[] labels = FindAllLabels( vc );
			AxisLabel yAxisLabel = null;
			foreach ( AxisLabel label in labels )
				if ( label.Position == Decorators.Position.Left )
				{
					yAxisLabel = label;
				}
			return yAxisLabel;
		}

		public static AxisLabel AddYAxisLabel( ViewControl vc, Font f )
		{
			// This uses the same placement as AddXAxisLabel: just outside the axis if one exists,
			// otherwise outermost.
			ViewDecorator decorator = vc.View as ViewDecorator;
			while ( decorator != null )
			{
				if ( decorator.View is Axis )
					break;
				decorator = decorator.View as ViewDecorator;
			}

			AxisLabel label;
			if ( decorator != null )
			{
				label = new AxisLabel( decorator.View );
				decorator.View = label;
			}
			else
			{
				label = new AxisLabel( vc.View );
				vc.View = label;
			}

			label.Visible = false;
			label.Position = Decorators.Position.Left;
			label.Font = f;

			label.Text = "Y-Axis";

			return label;
		}

		#endregion Title / Subtitle / Labels

		#region Axis

		public static bool HasAxis( ViewControl vc )
		{
			return ( FindAxis( vc ) != null );
		}

		public static Axis FindAxis( ViewControl vc )
		{
			return Axis.FindAxis( vc.View as ViewDecorator );
		}

		public static Axis AddAxis( ViewControl vc )
		{
			// The search finds the decorator directly above the Canvas, so the new axis sits
			// between it and the canvas.
			ViewDecorator decorator = vc.View as ViewDecorator;
			while ( decorator != null )
			{
				if ( decorator.View is Canvas )
					break;
				decorator = decorator.View as ViewDecorator;
			}

			Axis axis;
			if ( decorator != null )
			{
				axis = new Axis( decorator.View );
				decorator.View = axis;
			}
			else
			{
				// With no such decorator, the axis wraps vc.Canvas and becomes the entire view.
				axis = new Axis( vc.Canvas );
				vc.View = axis;
			}
			return axis;
		}

		#endregion Axis

		#region Legend

		public static bool HasLegend( ViewControl vc )
		{
			return ( FindLegend( vc ) != null );
		}

		public static Legend FindLegend( ViewControl vc )
		{
			return Legend.FindLegend( vc.View as ViewDecorator );
		}

		public static Legend AddLegend( ViewControl vc )
		{
			// The loop keeps the innermost Top label or filler. For a chain of Filler, Title,
			// SubTitle and Axis, mid is SubTitle and the legend goes between SubTitle and Axis,
			// below every title.
			ViewDecorator decorator = vc.View as ViewDecorator;
			ViewDecorator mid = null;
			while ( decorator != null )
			{
				bool topLabel = ( decorator is AxisLabel && ( (AxisLabel) decorator ).Position == Decorators.Position.Top );
				bool regionFiller = ( decorator is RegionFiller );

				if ( topLabel || regionFiller )
				{
					mid = decorator;
				}

				decorator = decorator.View as ViewDecorator;
			}

			Legend legend;
			if ( mid != null )
			{
				legend = new Legend( mid.View );
				legend.Visible = false;
				mid.View = legend;
			}
			else
			{
				legend = new Legend( vc.View );
				legend.Visible = false;
				vc.View = legend;
			}

			return legend;
		}

		#endregion Legend

		#region ChartDesc

		public static bool HasChartFiller( ViewControl vc )
		{
			return ( FindChartFiller( vc ) != null );
		}

		public static RegionFiller FindChartFiller( ViewControl vc )
		{
			// only on top:
			return vc.View as RegionFiller;
		}

		public static RegionFiller AddChartFiller( ViewControl vc, bool visible )
		{
			// The filler wraps the current view and becomes the outermost layer.
			RegionFiller filler = new RegionFiller( vc.View );
			filler.Visible = visible;
			filler.BeginColor = Color.LightGray;
			filler.EndColor = Color.White;
			vc.View = filler;
			return filler;
		}

		#endregion ChartDesc

		/// <summary>
		/// Labels are listed outermost first, and the Find methods depend on this order.
		/// </summary>
		public static AxisLabel[] FindAllLabels( ViewControl vc )
		{
			List<AxisLabel> list = new List<AxisLabel>();

			ViewDecorator decorator = vc.View as ViewDecorator;
			while ( decorator != null )
			{
				if ( decorator is AxisLabel )
					list.Add( (AxisLabel) decorator );

				decorator = decorator.View as ViewDecorator;
			}

			return list.ToArray();
		}

		public static void AddMainLabels( ViewControl vc, Font f )
		{
			// The title must exist before the subtitle step, because AddSubTitle wraps what
			// FindTitle returns.
			if ( !HasTitle( vc ) )
				AddTitle( vc );

			if ( !HasSubTitle( vc ) )
				AddSubTitle( vc, FindTitle( vc ) );

			if ( !HasXAxisLabel( vc ) )
				AddXAxisLabel( vc, f );

			if ( !HasYAxisLabel( vc ) )
				AddYAxisLabel( vc, f );
		}

		public static bool HasMainLabels( ViewControl vc )
		{
			return ( HasTitle( vc ) && HasSubTitle( vc ) && HasXAxisLabel( vc ) && HasYAxisLabel( vc ) );
		}
	}
}
