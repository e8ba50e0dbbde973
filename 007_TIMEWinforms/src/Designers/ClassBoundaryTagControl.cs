/*
 * Shows a draggable tag that marks and edits the upper bound (Max) of a DataClass on a
 * ViewControl's horizontal data axis. The tag, its label and an external vertical line panel all
 * pass their mouse events to this control's own handlers, so dragging any of them moves the bound.
 * The new Max is computed from the tag's pixel position relative to the pixels of the data's Min
 * and Max. Double-clicking the label swaps it for a text box whose value is clamped into the data
 * range when focus leaves, and Tab there asks the parent dialog to select the next tag.
 * ViewControl must be set before update or any drag, and setting parentForm makes the tag follow
 * the form's resizes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TIME.DataTypes;
using TIME.Tools;

namespace TIME.Winforms.Designers
{
	public class ClassBoundaryTagControl : Control
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ViewControl _viewControl;
		private Label upperBoundLabel;
		private TextBox upperBoundTextBox;
		public System.Windows.Forms.Panel line;
		private Form _parentForm;
		public DataClass dataClass;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Also detaches the text box handlers, so disposing removes every subscription
				// this control added to the form and the text box.
				unregisterFromResize();
				if (components != null) 
				{
					components.Dispose();
				}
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
		}
		#endregion

		public ClassBoundaryTagControl(DataClass c, Panel line, Color col)
		{
			InitializeComponent();
			
			this.line = line;
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true) ; 
			this.UpdateStyles() ; 
			this.BackColor = col;

			// The text box stays hidden until editing starts; its KeyUp event is routed to
			// tb_KeyDown.
			tb = new TabTextBox();
			tb.Visible = false;
			tb.LostFocus += new EventHandler(tb_LostFocus);
			tb.KeyUp += new KeyEventHandler(tb_KeyDown);
			this.Controls.Add(tb);

			// The height of 300 is temporary, because update sets it to 18.
			this.Size = new Size(60, 300);
			this.dataClass = c;
			// The tag's colour is written into the DataClass, so both carry the same colour.
			c.Color = col;
			
			upperBoundTextBox = new TextBox();
			upperBoundTextBox.Width = 50;
			upperBoundTextBox.Height = 18;
			upperBoundTextBox.BackColor = Color.DarkBlue;
			upperBoundTextBox.ForeColor = Color.White;

			this.upperBoundLabel = new Label();
			upperBoundLabel.Width = Width - 10;
			upperBoundLabel.Left = this.Left + 10;
			upperBoundLabel.BackColor = Color.DarkBlue;
			upperBoundLabel.ForeColor = Color.White;
			Font f = new Font("Arial", 8, FontStyle.Bold);
			upperBoundLabel.Font = f;
			upperBoundLabel.TextAlign = ContentAlignment.MiddleCenter;
			upperBoundLabel.MouseDown += new MouseEventHandler(upperBoundLabel_MouseDown);
			upperBoundLabel.MouseUp += new MouseEventHandler(upperBoundLabel_MouseUp);
			upperBoundLabel.MouseMove += new MouseEventHandler(upperBoundLabel_MouseMove);
			upperBoundLabel.DoubleClick += new EventHandler(upperBoundLabel_DoubleClick);
			this.Controls.Add(upperBoundLabel);

			this.line.BackColor = Color.DarkBlue;
			// events:
			this.line.MouseDown += new MouseEventHandler(line_MouseDown);
			this.line.MouseUp += new MouseEventHandler(line_MouseUp);
			this.line.MouseMove += new MouseEventHandler(line_MouseMove);
		}

		public Form parentForm 
		{
			get
			{
				return this._parentForm;
			}
			set
			{
				this._parentForm = value;
				// Each assignment adds one more SizeChanged subscription, and assigning null
				// throws here because registerToResize dereferences the form.
				this.registerToResize();
			}
		}
		public ViewControl ViewControl
		{
			get
			{
				return this._viewControl;
			}
			set
			{
				this._viewControl = value;
			}
		}

		public void registerToResize() 
		{
			this._parentForm.SizeChanged += new EventHandler(_parentForm_Resize);
		}
		public void unregisterFromResize() 
		{
			if (this._parentForm != null)
				this._parentForm.SizeChanged -= new EventHandler(_parentForm_Resize);
			this.tb.LostFocus -= new EventHandler(tb_LostFocus);
			this.tb.KeyUp -= new KeyEventHandler(tb_KeyDown);
		}

		public void update() 
		{
			// Centres the tag over Max's pixel. The ViewControl client point goes to screen
			// coordinates, then into Parent client coordinates, and then half the width (30) is
			// subtracted.
			Point p = this.ViewControl.screenPixel(new Coordinate(dataClass.Max, 0));
			this.Left = Parent.PointToClient(this.ViewControl.PointToScreen(p)).X - this.Width / 2;

			this.Height = 18;
			// Places the tag 5 pixels above the view control; for example, a view Top of 100 gives
			// a tag Top of 77.
			this.Top = _viewControl.Top - this.Height - 5;

			// The 3-pixel line starts at the tag's top edge at its horizontal centre.
			line.Width = 3;
			line.Height = _viewControl.Height - 10;
			line.Left = this.Left + this.Width / 2;
			line.Top = this.Top;

			// The "f" format uses the current culture's default number of decimal digits.
			this.upperBoundLabel.Text = string.Format("{0:f}", dataClass.Max);
		}

		protected override void OnPaint(PaintEventArgs pe) {
			base.OnPaint (pe);
		}

		bool mouseDown = false;
		int lastX;
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			if (e.Button == MouseButtons.Left) {
				this.mouseDown = true;
				// Uses the screen-based MousePosition, so the deltas stay consistent whether the
				// event came from the tag, the label or the line.
				this.lastX = MousePosition.X;
			}
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			if (e.Button == MouseButtons.Left)
				this.mouseDown = false;
		}
		protected override void OnMouseMove(MouseEventArgs e) {
			// No drag happens while Max equals the data's Max.
			if (this.mouseDown && this.dataClass.Max != this.dataClass.Data.Max) {
				Point start = this.ViewControl.PointToScreen(this.ViewControl.screenPixel(new Coordinate(this.dataClass.Data.Min, 0)));
				Point end = this.ViewControl.PointToScreen(this.ViewControl.screenPixel(new Coordinate(this.dataClass.Data.Max, 0)));

				// The candidate Left is converted to screen coordinates and tested so that the
				// tag's centre stays between the pixels of data Min and Max. lastX advances only
				// when the move is accepted.
				int newLeft = this.Left +(MousePosition.X - this.lastX);
				Point testMouse = Parent.PointToScreen(new Point(newLeft, this.Location.Y));
				int boundRight = end.X - Width / 2;
				int boundLeft = start.X - Width / 2;

				if (testMouse.X <= boundRight && testMouse.X >= boundLeft) {
					this.Left = newLeft;	
					line.Left = newLeft + Width / 2;
					
					this.lastX = MousePosition.X;

					Point np = Parent.PointToScreen(this.Location);
					// With start.X=100, end.X=300 and the tag centre at 150, perc is 0.25. With
					// data from 0 to 40, Max becomes 10.
					double dataRange = (double)end.X - (double)start.X;
					double enddif = (double)(np.X+Width/2) - (double)start.X;
					double perc = enddif / dataRange;
					double max = perc * (dataClass.Data.Max - dataClass.Data.Min) + dataClass.Data.Min;

					dataClass.Max = max;
					upperBoundLabel.Text = string.Format("{0:f}", max);
				}
			}
		}

		void _parentForm_Resize(object sender, EventArgs e){
			_viewControl.Redraw();
			// Pending messages are processed so that the redrawn view's layout is current before
			// update reads positions.
			Application.DoEvents();
			update();
		}
		
		/// <summary>
		/// The label and line handlers below forward events, so a drag started on any of them
		/// shares the same mouseDown and lastX state.
		/// </summary>
		void upperBoundLabel_MouseDown(object sender, MouseEventArgs e)
		{
			this.OnMouseDown(e);
		}
		void upperBoundLabel_MouseUp(object sender, MouseEventArgs e)
		{
			this.OnMouseUp(e);
		}
		void upperBoundLabel_MouseMove(object sender, MouseEventArgs e)
		{
			this.OnMouseMove(e);
		}
		
		void line_MouseDown(object sender, MouseEventArgs e)
		{
			this.OnMouseDown(e);
		}
		void line_MouseUp(object sender, MouseEventArgs e)
		{
			this.OnMouseUp(e);
		}
		void line_MouseMove(object sender, MouseEventArgs e)
		{
			this.OnMouseMove(e);
		}
		
		private TabTextBox tb;
		/// <summary>
		/// Does the same as a double-click, but also pumps messages after focusing.
		/// </summary>
		public void editUpperBound() {
			upperBoundLabel.Visible = false;
			tb.Visible = true;
			tb.Text = upperBoundLabel.Text;
			tb.Focus();
			Application.DoEvents();
		}
		
		void upperBoundLabel_DoubleClick(object sender, EventArgs e)
		{
			upperBoundLabel.Visible = false;
			tb.Visible = true;
			tb.Text = upperBoundLabel.Text;
			tb.Focus();
		}
		
		void tb_LostFocus(object sender, EventArgs e)
		{
			double d;
			// Unparsable text leaves Max unchanged. For a range of 0–40, typing 55 sets Max to 40;
			// the label briefly shows 55.00 until update rewrites it from Max.
			if (double.TryParse(tb.Text, out d))
			{
				if ( d >= this.dataClass.Data.Min && d <= this.dataClass.Data.Max)
					this.dataClass.Max = d;
				else if (d < this.dataClass.Data.Min)
					this.dataClass.Max = this.dataClass.Data.Min;
				else if (d > this.dataClass.Data.Max)
					this.dataClass.Max = this.dataClass.Data.Max;

				this.upperBoundLabel.Text = string.Format("{0:f}", d);
			}

			this.upperBoundLabel.Visible = true;
			this.tb.Visible = false;
			this.update();
		}
		
		void tb_KeyDown(object sender, KeyEventArgs e)
		{
			// The cast requires parentForm to be a SelectColorSchemeDialog.
			if (sender == tb && e.KeyCode == Keys.Tab) {
				Console.WriteLine(sender);
				((SelectColorSchemeDialog)this._parentForm).selectNextBoundaryTag(this);
			}
		}
		
	}
}
