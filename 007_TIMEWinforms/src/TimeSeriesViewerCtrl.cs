/*
 * Plots one TimeSeries through a TimeSeriesLayer added to the inherited view control, and labels
 * the axes and title from that series. Assigning the timeSeries property unsubscribes from the old
 * series, refreshes the display, then subscribes this control as an observer. After that,
 * notifications arrive through update and repeat the same refresh. Every refresh resets the view
 * extent and raises timeSeriesChanged. A drop replaces the series with the first dropped item.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TIME.DataTypes;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.Layers;

namespace TIME.Winforms
{
    public class TimeSeriesViewerCtrl : AbstractViewerCtrl, TIME.Core.Observer
    {
        /// <summary>
        /// Currently shown series; stays null until a non-null value is first assigned.
        /// </summary>
        TimeSeries _ts;
        TimeSeriesLayer _tsl;
        /// <summary>
        /// Backing delegate for the timeSeriesChanged event.
        /// </summary>
        EventHandler timeSeriesChangedHandler;
        private System.ComponentModel.IContainer components;

        public TimeSeriesViewerCtrl()
            :
            base()
        {

            InitializeComponent();

            // The layer is created once and kept for the control's lifetime, so every later series
            // goes through setData on this same layer.
            _tsl = new TimeSeriesLayer();
            _vc.AddLayer(_tsl);
            AxisStyle.Date.ApplyTo(this.Axis.XAxisStyle);
        }

        public TimeSeriesViewerCtrl(TimeSeries ts)
            :
            this()
        {
            this.timeSeries = ts;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(false)]
        public virtual TimeSeries timeSeries
        {
            set
            {

                // A null assignment is ignored, so the previous series stays shown and subscribed.
                if (value == null)
                {
                    return;
                }

                if (_ts != null)
                {
                    // Unsubscribing before replacing stops the old series from calling update and
                    // redrawing stale data.
                    _ts.unsubscribe(this);
                }


                _ts = value;

                // The refresh runs directly here, so the display does not wait for the new series
                // to send a notification.
                tsChanged();

                _ts.subscribe(this);
            }
            get
            {
                return _ts;
            }
        }

        [Description("Properties of the time series layer pertaining to uncertainty visualisation")]
        [Browsable(false)]
        public TIME.Visualisation.Layers.UncertaintyInfo uncertaintyInfo
        {
            get
            {
                return _tsl.Uncertainty;
            }
        }

        private void tsChanged()
        {
            _tsl.setData(_ts);

            if (_ts != null)
            {
                this.AxisLabelX.Text = "Date/Time";
                // Series whose units are the NoUnit singleton get a placeholder label instead of a
                // unit name.
                if (_ts.units != TIME.Core.Units.NoUnit.instance)
                {
                    this.AxisLabelY.Text = _ts.units.ShortName;
                }
                else
                {
                    this.AxisLabelY.Text = "<no units>";
                }

                // An empty name is replaced by a generic title so the chart is never left
                // untitled.
                this.title.Text = _ts.name == "" ? "Unnamed time series" : _ts.name;
            }
            //else don't change the title, because there may be a specific (invalid) selection

            _vc.ResetExtent();

            onTimeSeriesChanged();

        }

        protected override void onSuccessfulDrop(DataDropEventArgs ddea)
        {
            TIME.Core.Data[] datas = DragDropManager.instance.allData(ddea.dragEventArgs);

            // Assigning null reaches the setter, which ignores it, so an empty drop leaves the
            // current series in place.
            if (datas == null || datas.Length == 0)
            {
                this.timeSeries = null;
                return;
            }


            // Only the first dropped item is used; if it is not a TimeSeries, `as` yields null and
            // the setter ignores it.
            this.timeSeries = datas[0] as TimeSeries;
        }

        protected override void onGraphColorChanged(Color newGraphColor)
        {
            _tsl.lineColor = newGraphColor;
        }

        protected override void initViewControl()
        {
            base.initViewControl();

            // These styles are applied after the base initialisation so they replace whatever axis
            // styles it set.
            this.Axis.XAxisStyle = TIME.Visualisation.Decorators.AxisStyle.Date;
            this.Axis.YAxisStyle = TIME.Visualisation.Decorators.AxisStyle.DecimalTicks;
        }

        void onTimeSeriesChanged()
        {
            // The delegate is null when no handler is attached.
            if (timeSeriesChangedHandler != null)
            {
                timeSeriesChangedHandler(this, EventArgs.Empty);
            }
        }

        public event EventHandler timeSeriesChanged
        {
            add
            {
                timeSeriesChangedHandler += value;
            }
            remove
            {
                timeSeriesChangedHandler -= value;
            }
        }

        #region Observer Members

        /// <summary>
        /// Any notification from the subject triggers a full refresh; the subject argument itself
        /// is not examined.
        /// </summary>
        public void update(TIME.Core.Subject s)
        {
            tsChanged();

        }

        #endregion


        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on explicit disposal, not during finalisation.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            if( disposing && (_ts != null) )
            {
                _ts.unsubscribe(this);
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // viewControlDropTool1
            // 
            this.viewControlDropTool1.types = new string[] {
        "TIME.Core.Data, TIME",
        "System.Collections.ArrayList, mscorlib"};
            // 
            // TimeSeriesViewerCtrl
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "TimeSeriesViewerCtrl";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
