using System;
using System.Windows.Forms;
using TIME.Tools.Time;
using TIME.Core;

namespace TIME.Winforms.Time
{
	/// <summary>
	/// A DateTimePickerObserver is a DateTimePicker which initiates changes to observed
	/// TimeSpanRecord and which also observes TimeSpanRecord for changes.
	/// </summary>
	public class DateTimePickerObserver : DateTimePicker, Observer
	{
		/// <summary>
		/// The Time.TimeSpanRecord whose State is being displayed, observed or changed by this DateTimePickerObserver.
		/// </summary>
		protected TimeSpanRecord _tsr;
		/// <summary>
		/// This DateTimePickerObserver's Time.TSRDate. Observes and modifies _timeRange.(_tsr,_date).
		/// </summary>
		protected TSRDate _date;
		/// <summary>
		/// Intended to be a booelan property for aiding in updating the View 
		/// when the underlying model is changed.
		/// </summary>
		protected bool _sleep;
		/// <summary>
		/// Required by the component designer.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructs a new DateTimePickerObserver. CustomFormat = "dd' / 'MMMM' / 'yyyy".
		/// </summary>
		public DateTimePickerObserver()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// add the DateTimePicker specific event handler.
			this.ValueChanged += new System.EventHandler(valueChangedHandler);

			new System.Globalization.CultureInfo("en-AU");

			// default properties (actually with the custom format the .Format property is irrelevent.
			this.Format = DateTimePickerFormat.Custom;
            this.CustomFormat = "dd' / 'MMMM' / 'yyyy";
		}

		/// <summary>
		/// Getter/Setter for this DateTimePickerObserver's main displayed value. Excludes the time component, if any.
		///
		/// Normal date inputs display a time component of 12:00:00 ASM
		/// which is somewhat of no use when building a TimeSpanObjective,
		/// a parameter in build a TimeSeries. If the programmer knows better
		/// though, he can comehow grab/get a full value via base.Value.
		/// </summary>
		public new System.DateTime Value
		{
			get
			{
				return base.Value.Date;
			}
            set
            {
                base.Value = value.Date;
            }
        }

		/// <summary>
		/// Getter/Setter for this observer's Time.TimeSpanRecord. Given new timeSpanRecord,
		///this observer will unsubscribe from the old, subscribe to the new, then
		///assign this.tsr = value
		///
		/// </summary>
		public TimeSpanRecord timeSpanRecord
		{
			get
			{
				return _tsr;
			}
			set
			{
				if (null != _tsr)
					_tsr.unsubscribe (this);
				if (null != value)
					value.subscribe (this);

				_tsr = value;
			}
		}

		/// <summary>
		/// gets or sets this control's TSRDate - the 'element' of the TimeSpanRecord that
		/// this control is designed to track.
		/// </summary>
		public TSRDate modifiedDate
		{
			get
			{
				return _date;
			}
			set
			{
				_date = value;
			}
		}
		
		/// <summary>
		/// This control's event handling delegate. It handles ValueChanged events, in which case it
		/// modifies the subscribed Time.TimeSpanRecord as per this DateTimePickerObserver's settings to reflect
		/// the new value (modifiedDate and DateTimePicker value).
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="ea"></param>
		protected void valueChangedHandler(object sender, EventArgs ea)
		{
			if (this._sleep)
				return;
			this._sleep = true;
			this.updateTimeSpanRecord();
			this._sleep = false;
		}
		
		/// <summary>
		/// this method is part of the observer interface contract. This control
		/// should respond by assigning its value to the appropriate TSRDate element.
		/// </summary>
		/// <param name="tsr">TimeSpanRecord whose property changed</param>
		/// <param name="dateObserved">Time.TSRDate that changed</param>
		public void observe( TimeSpanRecord tsr, TSRDate dateObserved )
		{
			timeSpanRecord = tsr;
			modifiedDate = dateObserved;
		}

		/// <summary>
		/// this method is part of the observer interface contract. This control
		/// should respond by assigning its value to the appropriate TSRDate element.
		/// </summary>
		public void update( Subject s )
		{
			// ignore changes while we are updating _tr etc
			if (this._sleep)
				return;

			// only update from _tsr - ignore other subjects.
			if (s != this._tsr)
				return;

			// do it
			// values outside the picker's date range are ignored
			this._sleep = true;
			try
			{
				switch (this._date)
				{
					case TSRDate.begin:
						if (_tsr.begin >= MinDate && _tsr.begin <= MaxDate)
							this.Value = _tsr.begin;
						break;
					case TSRDate.middle:
						if (_tsr.middle >= MinDate && _tsr.middle <= MaxDate)
							this.Value = _tsr.middle;
						break;
					case TSRDate.end:
						if (_tsr.end >= MinDate && _tsr.end <= MaxDate)
							this.Value = _tsr.end;
						break;
				}
			}
			catch
			{
			}
			this._sleep = false;
		}
		
		/// <summary>
		/// helper function which assigns the contents of this control to the approprioate
		/// TSRDate element
		/// </summary>
		protected void updateTimeSpanRecord()
		{
			// detect stupidity
			if (null == _tsr)
				return;
			
			// if we get a change from the control, apply it to the current
			// TimeSpanRecord
			switch (this._date)
			{
				case TSRDate.begin:
					_tsr.begin = this.Value;
					break;
				case TSRDate.middle:
					_tsr.middle = this.Value;
					break;
				case TSRDate.end:
					_tsr.end = this.Value;
					break;
			}
		}
	
		/// <summary>
		/// VS2005 generated code to do cleanup.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				
				// unsubscribe from the observable
				if( null != _tsr )
					_tsr.unsubscribe( this );
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// VS2005 generated code to create GUI components.
		/// </summary>
		private void InitializeComponent()
		{
            this.Name = "DateTimePickerObserver";
            this.Size = new System.Drawing.Size(280, 48);
		}
	}

	/// <summary>
	/// This interface defines the EventArgs to be passed by DateTimePickerEx when it changes a datetime.
	/// </summary>
	public class DateChangedEventArgs : EventArgs
	{
		private DateTime _newTime;
		private TSRDate _timeSpanElement;
		
		/// <summary>
		/// Default constructor for this DateChangedEventArgs.
		/// </summary>
		/// <param name="dateTime">System.DateTime new value</param>
		/// <param name="tsrDate">Time.TSRDate that is changed</param>
		public DateChangedEventArgs(DateTime dateTime, TSRDate tsrDate)
		{
			this._timeSpanElement = tsrDate;
			this._newTime = dateTime;
		}

		/// <summary>
		/// Getter property. A System.DateTime holding the new value of this.Date
		/// </summary>
		public DateTime newTime
		{
			get
			{
				return _newTime;
			}
		}
		
		/// <summary>
		/// Getter property: gets a Time.TSRDate whose value has changed.
		/// </summary>
		public TSRDate timeSpanElement
		{
			get
			{
				return _timeSpanElement;
			}
		}
	}
}
