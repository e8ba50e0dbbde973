using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using TIME.DataTypes;

using TIME.Visualisation;
using TIME.Visualisation.Layers;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.Colors;

namespace TIME.Winforms
{
	/// <summary>
	/// Displays one or more time series, together with the axis control to
	/// enable reading of units.
	/// </summary>
	public class MultiTimeSeriesCtrl : System.Windows.Forms.UserControl
	{
		#region Implementation

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// A series of colors designed to present visually different colors
		/// (as opposed to one kind of grayscale, such as blues)
		/// </summary>
		private VisiblyDifferentColors _colors = new VisiblyDifferentColors ();
		private LayerLegendControl layerLegendControl1;
		private System.Windows.Forms.Splitter splitter1;
		private TimeSeries[] _cachedPrevious = null;
		private ITimeSeriesProvider _timeSeriesProvider;
		private AbstractViewerCtrl abstractViewerCtrl1;

		#endregion
		#region Constructors

		public MultiTimeSeriesCtrl ()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// apply the settings
			initialiseViewControl ();
		}

		public MultiTimeSeriesCtrl (ITimeSeriesProvider provider) : this ()
		{
			timeSeriesProvider = provider;
		}

		#endregion
		#region Implementation

		[Browsable (false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public ITimeSeriesProvider timeSeriesProvider
		{
			get { return _timeSeriesProvider; }
			set
			{
				// seed it with the null time series: that causes it to 
				// release its reference to any DataSet (which would otherwise
				// prevent it from being garbage collected
				cleanup ();

				// get the new one
				_timeSeriesProvider = value;

				// if we got "null", then there's nothing more to do
				if (null == _timeSeriesProvider)
					return;

				TimeSeries[] ts = _timeSeriesProvider.timeSeries;
				// take a copy of it
				_cachedPrevious = (TimeSeries[])ts.Clone ();

				// silence notifications to the rendering while
				// iterating through and building those layers
				viewControl.Canvas.silence = true;

				// as we go, add a new layer to the view
				foreach (TimeSeries s in ts)
					viewControl.Canvas.AddLayer (layer (s));

				// done
				viewControl.Canvas.silence = false;
			}
		}

		/// <summary>
		/// Just shorthand for quicker access below.
		/// </summary>
		private ViewControl viewControl
		{
			get { return abstractViewerCtrl1.ViewControl; }
		}

		/// <summary>
		/// Outsource the initialisation
		/// </summary>
		private void initialiseViewControl ()
		{
			// associate the layer legend display to the view ctrl
			layerLegendControl1.ViewControl = abstractViewerCtrl1.ViewControl;

			// and associate the axis with the view
			AxisStyle.Date.ApplyTo (abstractViewerCtrl1.Axis.XAxisStyle);
			AxisStyle.DecimalTicks.ApplyTo (abstractViewerCtrl1.Axis.YAxisStyle);
		}

		/// <summary>
		/// Provides one place to create a new layer from the data source
		/// - this forces all layers to be formed in just the same way
		/// </summary>
		private TimeSeriesLayer layer (TimeSeries ts)
		{
			return new TimeSeriesLayer (ts, _colors.getColor (viewControl.Canvas.Layers.Count));
		}

		/// <summary>
		/// Reloads the time series from the underlying time series provider.
		/// This allows us to compare the original content of the time series provider
		/// with the new content as it will appear after the refresh has taken place
		/// to infer which time series need to be added and removed from the plot.
		/// </summary>
		public void reloadFromSource ()
		{
			if (null == _timeSeriesProvider)
				return;

			// first we must take note of the time series we currently have
			// and which come from the original provider
			List<TimeSeries> oldTimeSeries;
			if (null != _cachedPrevious)
				oldTimeSeries = new List<TimeSeries> (_cachedPrevious);
			else
				oldTimeSeries = new List<TimeSeries> ();

			// take note of the "new" time series
			List<TimeSeries> newTimeSeries = new List<TimeSeries> (_timeSeriesProvider.timeSeries);
			
			// (and now compare the two sets of time series)
		
			// From the time series we have and which are not in the new time series we must remove
			List<TimeSeries> toRemove = new List<TimeSeries> ();
			// From the time series we don't have and which are in the new time series we must add
			List<TimeSeries> toAdd = new List<TimeSeries> ();

			// remove
			foreach (TimeSeries i in oldTimeSeries)
			{
				if (!newTimeSeries.Contains (i))
					toRemove.Add (i);
			}

			// add
			foreach (TimeSeries i in newTimeSeries)
			{
				if (!oldTimeSeries.Contains (i))
					toAdd.Add (i);
			}

			// and now cache and prepare for the new end result:
			// NOTE: This does not copy each individual time series
			// so this doesn't ensure that we capture every change. but
			// because we're just noting referenced to old and new
			// instances used, it doesn't matter

			// again, we take a copy of it
			_cachedPrevious = (TimeSeries[])_timeSeriesProvider.timeSeries.Clone ();

			// is there anything to be done?
			if (toAdd.Count > 0 || toRemove.Count > 0)
			{
				// silence notifications to the rendering while
				// iterating through and building those layers
				viewControl.Canvas.silence = true;

				// remove
				foreach (TimeSeries i in toRemove)
				{
					// here, we take a copy
					List<Layer> layers = new List<Layer> (viewControl.Canvas.Layers);
					foreach (Layer j in layers)
					{
						TimeSeriesLayer tsl = j as TimeSeriesLayer;
						if (null != tsl && object.ReferenceEquals (tsl.timeSeries, i))
							viewControl.Canvas.RemoveLayer (tsl);
					}
				}

				// add
				foreach (TimeSeries i in toAdd)
				{
					viewControl.Canvas.AddLayer (layer (i));
				}

				// done
				viewControl.Canvas.silence = false;
			}
		}

		/// <summary>
		/// Seeds with no time series at all in order to kick the current ViewControl
		/// into doing-nothing mode
		/// </summary>
		private void cleanup ()
		{
			_cachedPrevious = null;
			abstractViewerCtrl1.ViewControl.Clear ();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}

				viewControl.Clear ();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.layerLegendControl1 = new TIME.Winforms.LayerLegendControl();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.abstractViewerCtrl1 = new TIME.Winforms.AbstractViewerCtrl();
			this.SuspendLayout();
			// 
			// layerLegendControl1
			// 
			this.layerLegendControl1.Dock = System.Windows.Forms.DockStyle.Left;
			this.layerLegendControl1.Location = new System.Drawing.Point(4, 4);
			this.layerLegendControl1.Name = "layerLegendControl1";
			this.layerLegendControl1.SelectedItem = null;
			this.layerLegendControl1.Size = new System.Drawing.Size(116, 304);
			this.layerLegendControl1.TabIndex = 1;
			this.layerLegendControl1.ViewControl = null;
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.splitter1.Location = new System.Drawing.Point(120, 4);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(8, 304);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// abstractViewerCtrl1
			// 
			this.abstractViewerCtrl1.BorderColors = System.Drawing.Color.Black;
			this.abstractViewerCtrl1.DefaultGraphColor = System.Drawing.Color.Black;
			this.abstractViewerCtrl1.DefaultTitle = "";
			this.abstractViewerCtrl1.DefaultViewControlBackColor = System.Drawing.SystemColors.Control;
			this.abstractViewerCtrl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.abstractViewerCtrl1.Location = new System.Drawing.Point(128, 4);
			this.abstractViewerCtrl1.Name = "abstractViewerCtrl1";
			this.abstractViewerCtrl1.Size = new System.Drawing.Size(332, 304);
			this.abstractViewerCtrl1.TabIndex = 3;
			// 
			// MultiTimeSeriesCtrl
			// 
			this.Controls.Add(this.abstractViewerCtrl1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.layerLegendControl1);
			this.DockPadding.All = 4;
			this.Name = "MultiTimeSeriesCtrl";
			this.Size = new System.Drawing.Size(464, 312);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
