/*
 * Exposes a log viewer window as a designer-droppable component whose settings are forwarded to
 * that window's logReporter. The constructor creates one LogListenerForm, which is kept for the
 * component's lifetime. The component stores no settings of its own, so every property reads and
 * writes the live form. Show turns log listening on and then opens the form. Dispose turns
 * listening off before releasing the form.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TIME.Winforms
{
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(LogReporterDialog), "Resources.LogReporterDialog.bmp")]
	public class LogReporterDialog : System.ComponentModel.Component
	{
		/// <summary>
		/// Set in the constructor and cleared to null in Dispose, so any forwarding property used
		/// after disposal dereferences null.
		/// </summary>
		protected LogListenerForm _form;

		public LogReporterDialog()
			: base()
		{
			_form = new LogListenerForm();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _form != null)
			{
				// Listening is switched off before the form is disposed, so the form no longer
				// receives log messages once it is released.
				_form.ListenToLog = false;
				_form.Dispose();
				_form = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Hidden from the property grid and from designer code generation; callers configure the
		/// viewer through the forwarding properties below instead.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LogListenerForm Form 
		{ 
			get 
			{ 
				return _form; 
			} 
		}

		/// <summary>
		/// This property and those after it pass straight through to the logReporter inside the
		/// form, so values set at design time are applied to that control when the component is
		/// initialised.
		/// </summary>
		public BorderStyle TextBorderStyle 
		{
			get
			{
				return _form.logReporter.TextBorderStyle;
			}
			set
			{
				_form.logReporter.TextBorderStyle = value;
			}
		}


		[DefaultValue(true)]
		[Description("Show the counts of each type of message in the bottom bar")]
		public bool ShowCounts 
		{ 
			get
			{
				return _form.logReporter.ShowCounts; 
			}
			set
			{
				_form.logReporter.ShowCounts = value;
			}
		}

		public Color ErrorColor
		{
			get
			{
				return _form.logReporter.ErrorColor;
			}
			set
			{
				_form.logReporter.ErrorColor = value;
			}
		}
		public Color WarningColor
		{
			get
			{
				return _form.logReporter.WarningColor;
			}
			set
			{
				_form.logReporter.WarningColor = value;
			}
		}
		public Color InfoColor
		{
			get
			{
				return _form.logReporter.InfoColor;
			}
			set
			{
				_form.logReporter.InfoColor = value;
			}
		}
		public Color DebugColor
		{
			get
			{
				return _form.logReporter.DebugColor;
			}
			set
			{
				_form.logReporter.DebugColor = value;
			}
		}


		[DefaultValue(true)]
		[Description("Show the message type prefix before the message. e.g \"Error: <message>\"")]
		public bool ShowLogTypePrefix
		{
			get
			{
				return _form.logReporter.ShowLogTypePrefix;
			}
			set
			{
				_form.logReporter.ShowLogTypePrefix = value;
			}
		}

		[Description("Make the message text the color associated with the message type.")]
		[DefaultValue(true)]
		public bool ColorText
		{
			get
			{
				return _form.logReporter.ColorText; 
			}
			set
			{
				_form.logReporter.ColorText = value; 
			}
		}
		
		[DefaultValue(true)]
		[Description("Make the prefix the color associated with the message type.")]
		public bool ColorPrefix
		{
			get 
			{
				return _form.logReporter.ColorPrefix;
			}
			set
			{
				_form.logReporter.ColorPrefix = value;
			}

		}

		[DefaultValue(true)]
		public bool BoldPrefix
		{
			get
			{
				return _form.logReporter.BoldPrefix;
			}
			set
			{
				_form.logReporter.BoldPrefix = value;
			}
		}


		
		[DefaultValue(false)]
		[Description("Group the messages based on type.")]
		public bool GroupMessages
		{
			get 
			{
				return _form.logReporter.GroupMessages;
			}
			set
			{
				_form.logReporter.GroupMessages = value;
			}
		}

		[Description("Should the same message appear multiple times.")]
		[DefaultValue(true)]
		public bool ShowRepeats
		{
			get
			{
				return _form.logReporter.ShowRepeats;
			}
			set
			{
				_form.logReporter.ShowRepeats = value;
			}
		}
		
		[DefaultValue(false)]
		[Description("Add the date to the prefix.")]
		public bool ShowTime
		{
			get 
			{
				return _form.logReporter.ShowTime;
			}
			set
			{
				_form.logReporter.ShowTime = value;
			}
		}

		/// <summary>
		/// Measured in seconds, so the default of 5 keeps the count labels flashing for five
		/// seconds after a message arrives.
		/// </summary>
		[DefaultValue(5)]
		[Description("The time that the labels should flash for after a message has arrived. (Secs)")] 
		public int FlashingTimeOut
		{
			get
			{
				return _form.logReporter.FlashingTimeOut;
			}
			set
			{
				_form.logReporter.FlashingTimeOut = value;
			}
		}

		[Description("Flash the message counts when they change.")]
		[DefaultValue(true)]
		public bool FlashCount
		{
			get
			{
				return _form.logReporter.FlashCount;
			}
			set
			{
				_form.logReporter.FlashCount = value;
			}
		}
		


		/// <summary>
		/// ListenToLog is set even in design mode, where nothing is shown. A modal call blocks and
		/// returns the form's dialog result. A modeless call opens the form without using parent
		/// and returns Ignore at once.
		/// </summary>
		public DialogResult Show(Form parent, bool modal)
		{
			_form.ListenToLog = true;

			if (!DesignMode)
			{
				if (modal)
				{
					return _form.ShowDialog(parent);
				}
				else
				{
					_form.Show();
				}
			}

			// Reached for both modeless and design-mode calls, so Ignore does not show whether the
			// form is open.
			return DialogResult.Ignore;
		} 

		
	}
}
