/*
 * Edits one numeric property through a Min, Current and Max row placed above a 0 to 1000 track
 * bar, and maps linearly between the bar position and the range Min to Max. providerChanged loads
 * Min, Max and the unit from the property's attributes. The Value setter handles every change,
 * whether it comes from the slider, the current box or the item: it writes itemValue, moves the
 * slider, syncs the box and colours the box red when the value is outside the hard metadata
 * limits. A reentrancy flag stops nested calls to the setter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TIME.Core.Metadata;
using System.Reflection;
using TIME.Winforms;


namespace TIME.Winforms
{
	public class SliderFieldControl : ReflectedItemControl
	{

		#region props
		/// <summary>
		/// Set while the Value setter runs, so any nested call to the setter made in the meantime,
		/// such as one from neCurrent_ValueChanged, returns at once.
		/// </summary>
		private bool _isBeingModified = false;
		/// <summary>
		/// The display range taken from the nominal attribute limits and used for slider mapping.
		/// It is separate from the hard Minimum and Maximum used for the red check.
		/// </summary>
		protected double _max;
		protected double _min;

		#endregion

		protected System.Windows.Forms.Label lblCurrentText;

		public System.Windows.Forms.TrackBar Slider;
		protected System.Windows.Forms.Label lblUnits;

		protected NumEditor neMin;
		protected NumEditor neCurrent;
		protected NumEditor neMax;
		protected System.Windows.Forms.Panel panel1;
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.Label label2;
		private System.ComponentModel.IContainer components;

        public bool ValueOutsideRange
        {
            get
            {
                // The two properties below read item.provider, so this returns false first when no
                // item is bound.
                if (item == null)
                    return false;

                return BelowMetadataMinimum || AboveMetadataMaximum;
            }
        }

		 

        public bool BelowMetadataMinimum
        {
            get 
            {
                bool rv = false;


                // Compares against the hard Minimum, not the NominalMinimum used for the slider
                // range, and takes the first matching attribute, inherited ones included.
                if (item.provider.IsDefined(typeof (MinimumAttribute), true))
                {
                    MinimumAttribute ma =
                        (MinimumAttribute) item.provider.GetCustomAttributes(typeof (MinimumAttribute), true)[0];

                    rv = this.Value < ma.Minimum;
                }
                return rv;
                 
        
            }
          }

        public bool AboveMetadataMaximum
        {
            get
            {
                bool rv = false;


                if (item.provider.IsDefined(typeof(MaximumAttribute), true))
                {
                    MaximumAttribute ma =
                        (MaximumAttribute)item.provider.GetCustomAttributes(typeof(MaximumAttribute), true)[0];

                    rv = this.Value > ma.Maximum;
                }
                return rv;


            }
        }
        

		//================================================================
		// Constructor
		//================================================================
		public SliderFieldControl() 
			: base()
		{
			InitializeComponent();
		}

		//================================================================
		// Min
		//================================================================
		public double Min
		{
			get{return _min;}
			set
			{
				_min = value;
				neMin.Value = _min;
			}
		}

		//================================================================
		// Max
		//================================================================
		public double Max
		{
			get{return _max;}
			set
			{
				_max = value;
				neMax.Value = _max;
			}
		}

		//================================================================
		// unit
		//================================================================
		public string Unit
		{
			get{return lblUnits.Text;}
			set{lblUnits.Text = value;}
		}

		//================================================================
		// Value
		//================================================================
		public double Value
		{
			get{return neCurrent.Value;}
			set
			{
				if (_isBeingModified)
					return;
				_isBeingModified = true;
				double val;
				
				double newValueNow = newValue(value);

				// An int property gets the value truncated toward zero, so 3.7 becomes 3, and val
				// then carries 3 to the slider and the box.
				if (itemType == typeof(int))
					itemValue = (int)newValueNow;
				else
					itemValue = newValueNow;

				// Reads itemValue back rather than using newValueNow, so the display shows what
				// the item holds. Any other type leaves the controls unchanged, and the flag is
				// cleared before returning.
				if (itemValue is double)
					val = (double)itemValue;
				else if (itemValue is int)
					val = (int)itemValue;
				else
				{
					_isBeingModified = false;
					return;
				}

				Slider.Value = valueToTrackbar(val);
				
				// Writing only when the value differs avoids rewriting a box that already shows
				// it.
				if (neCurrent.Value != val)
				{
					neCurrent.Value = val;
				}

				// Red marks values outside the hard metadata limits even when they are inside the
				// slider's nominal range.
				if (ValueOutsideRange)
				{
                    neCurrent.BackColor = System.Drawing.Color.Red;
				}
				else
				{
                    neCurrent.BackColor = System.Drawing.SystemColors.Window;
				}
				_isBeingModified = false;

			}

		}

		private double newValue(double val)
		{
			return val;
		}

		//================================================================
		// trackbarToValue
		//================================================================
		public double trackbarToValue(double tb)
		{
			// Example: Min 0, Max 50 and a slider of 0 to 1000 at position 200 give 0 +
			// 50*200/1000 = 10.
			return this.Min + ((this.Max - this.Min) * (tb - Slider.Minimum))
				/ (Slider.Maximum - Slider.Minimum);
		}

		//================================================================
		// valueToTrackbar
		//================================================================
		public int valueToTrackbar(double v)
		{
			// Equal limits would divide by zero, and NaN or out-of-range values would give
			// positions outside the bar, so these cases pin to an end.
			if (Max == Min)
				return Slider.Minimum;

			if (Double.IsNaN(v))
				return Slider.Minimum;
			
			if (v < Min)
				return Slider.Minimum;
			
			if (v > Max)
				return Slider.Maximum;

			// Example: Min 10, Max 20 and v 15 give 0 + 1000*5/10 = 500. The cast truncates toward
			// zero.
			return (int)(Slider.Minimum + ((Slider.Maximum - Slider.Minimum) * (v - Min)) / (Max - Min));

		}


		//================================================================
		// providerChanged
		//   re-loads the min, max and unit from the attributes
		//================================================================
		protected override void providerChanged()
		{
			// With no provider the range collapses to 0 to 0, so valueToTrackbar pins the slider
			// at its minimum.
			if (attributeProvider == null)
			{
				Min = 0;
				Max = 0;
				Unit = "";
				return;
			}


			// A missing minimum defaults to 0 and a missing maximum defaults to 100.
			if (attributeProvider.IsDefined(typeof (MinimumAttribute), true))
			{
				MinimumAttribute ma =
					((MinimumAttribute[]) attributeProvider.GetCustomAttributes(typeof (MinimumAttribute), true))[0];
				this.Min = ma.NominalMinimum;
			}
			else
				Min = 0;

			if (attributeProvider.IsDefined(typeof (MaximumAttribute), true))
			{
				MaximumAttribute ma =
					((MaximumAttribute[]) attributeProvider.GetCustomAttributes(typeof (MaximumAttribute), true))[0];
				Max = ma.NominalMaximum;
			}
			else
				Max = 100;

			// DisplayUnitAttribute takes precedence over CalculationUnitsAttribute. With neither,
			// the previous unit text is kept.
			if (attributeProvider.IsDefined(typeof(DisplayUnitAttribute), true))
			{
				DisplayUnitAttribute da =
					((DisplayUnitAttribute[]) attributeProvider.GetCustomAttributes(typeof (DisplayUnitAttribute), true))[0];
				Unit = da.Unit.ShortName;
			}
			else if (attributeProvider.IsDefined(typeof(CalculationUnitsAttribute), true))
			{
				Unit = CalculationUnitsAttribute.LabelUnits(attributeProvider);
			}
		}

		//================================================================
		// trackbar change
		// 
		//================================================================
		private void Slider_Scroll(object sender, System.EventArgs e)
		{
			// Scrolling goes through Value, so int truncation, the item write and the red check
			// also apply to slider moves.
			this.Value = trackbarToValue(Slider.Value);
		}


		//================================================================
		// text change
		//================================================================
		private void txtCurrent_TextChanged(object sender, System.EventArgs e)
		{
			OnControlChanged(new EventArgs());
		}

		//================================================================
		// valueChanged
		//================================================================
		protected override void valueChanged()
		{
			// Called for changes to the bound item that come from elsewhere, and routes them
			// through the same Value path.
			this.Value = System.Convert.ToDouble(itemValue);
		}

		#region Windows Form Designer generated code
		private void neCurrent_ValueChanged(object sender, System.EventArgs e)
		{
			// The item is updated through Value first, then listeners are notified, so they see
			// the stored value.
			this.Value = neCurrent.Value;
			this.OnControlChanged(new EventArgs());
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected void InitializeComponent()
		{
			this.Slider = new System.Windows.Forms.TrackBar();
            this.lblCurrentText = new System.Windows.Forms.Label();
			this.lblUnits = new System.Windows.Forms.Label();
			this.neMin = new TIME.Winforms.NumEditor();
			this.neCurrent = new TIME.Winforms.NumEditor();
			this.neMax = new TIME.Winforms.NumEditor();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.Slider)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// Slider
			// 
			this.Slider.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.Slider.AutoSize = false;
			this.Slider.Location = new System.Drawing.Point(0, 40);
			this.Slider.Maximum = 1000;
			this.Slider.Name = "Slider";
			this.Slider.Size = new System.Drawing.Size(368, 40);
			this.Slider.TabIndex = 18;
			this.Slider.TickFrequency = 20;
			this.Slider.Scroll += new System.EventHandler(this.Slider_Scroll);
			// 
			// lblCurrentText
			// 
			this.lblCurrentText.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblCurrentText.Location = new System.Drawing.Point(100, 12);
			this.lblCurrentText.Name = "lblCurrentText";
			this.lblCurrentText.Size = new System.Drawing.Size(42, 24);
			this.lblCurrentText.TabIndex = 14;
			this.lblCurrentText.Text = "Current";
			this.lblCurrentText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUnits
			// 
			this.lblUnits.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.lblUnits.Location = new System.Drawing.Point(209, 11);
			this.lblUnits.Name = "lblUnits";
			this.lblUnits.Size = new System.Drawing.Size(43, 24);
			this.lblUnits.TabIndex = 19;
			this.lblUnits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// neMin
			// 
			this.neMin.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.neMin.Lines = "";
			this.neMin.Location = new System.Drawing.Point(27, 15);
			this.neMin.Name = "neMin";
			this.neMin.Precision = TIME.Winforms.nePrecisions.Double;
			this.neMin.ReadOnly = true;
			this.neMin.ShowOnlySignificantDigits = false;
			this.neMin.significantDigits = 5;
			this.neMin.Size = new System.Drawing.Size(68, 20);
			this.neMin.TabIndex = 21;
			this.neMin.Value = 0;
			// 
			// neCurrent
			// 
			this.neCurrent.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.neCurrent.Lines = "";
			this.neCurrent.Location = new System.Drawing.Point(139, 15);
			this.neCurrent.Name = "neCurrent";
			this.neCurrent.Precision = TIME.Winforms.nePrecisions.Double;
			this.neCurrent.ShowOnlySignificantDigits = false;
			this.neCurrent.significantDigits = 5;
			this.neCurrent.Size = new System.Drawing.Size(70, 20);
			this.neCurrent.TabIndex = 22;
			this.neCurrent.Value = 0;
			this.neCurrent.ValueChanged += new System.EventHandler(this.neCurrent_ValueChanged);
			// 
			// neMax
			// 
			this.neMax.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.neMax.Lines = "";
			this.neMax.Location = new System.Drawing.Point(290, 15);
			this.neMax.Name = "neMax";
			this.neMax.Precision = TIME.Winforms.nePrecisions.Double;
			this.neMax.ReadOnly = true;
			this.neMax.ShowOnlySignificantDigits = false;
			this.neMax.significantDigits = 5;
			this.neMax.Size = new System.Drawing.Size(75, 20);
			this.neMax.TabIndex = 0;
			this.neMax.Value = 0;
			// 
			// panel1
			// 
			this.panel1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this.panel1.Controls.Add(this.neCurrent);
			this.panel1.Controls.Add(this.neMin);
			this.panel1.Controls.Add(this.neMax);
			this.panel1.Controls.Add(this.lblCurrentText);
			this.panel1.Controls.Add(this.lblUnits);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(368, 40);
			this.panel1.TabIndex = 23;
			// 
			// label1
			// 
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label1.Location = new System.Drawing.Point(2, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 24);
			this.label1.TabIndex = 23;
			this.label1.Text = "Min";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.label2.Location = new System.Drawing.Point(259, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(29, 24);
			this.label2.TabIndex = 24;
			this.label2.Text = "Max";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SliderFieldControl
			// 
			this.Controls.Add(this.Slider);
			this.Controls.Add(this.panel1);
			this.Name = "SliderFieldControl";
			this.Size = new System.Drawing.Size(368, 72);
			((System.ComponentModel.ISupportInitialize)(this.Slider)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
