/*
 * Implements a drop-down picker in which a small collapsed strip shows the current light image
 * beside a toggle button, and a popup panel holds a 3×3 grid of light buttons. InitializeComponent
 * builds the strip and loads the image list, and init then builds the grid from that list, so the
 * constructor must call them in that order. The toggle button calls show or hide, which move the
 * popup onto the desktop and resize the control to match. A grid click stores the value through
 * selectedLight, which repaints the strip, then collapses the popup and raises ValueChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TIME.Winforms
{
	public class TrafficLights : System.Windows.Forms.UserControl
	{
		
		#region declerations
		/// <summary>
		/// Tracks whether the popup is open; button1_Click reads it to choose between show and
		/// hide, and it starts false to match the hidden panel from init.
		/// </summary>
		private bool panelDispalyed;
		/// <summary>
		/// Each constant is used three ways: as the stored selection, as the index into imageList1
		/// for that button's image, and as that button's TabIndex in init.
		/// </summary>
		public const int SMALL_RED = 0;
		public const int MEDIUM_RED = 1;
		public const int LARGE_RED = 2;
		public const int SMALL_AMBER = 3;
		public const int MEDIUM_AMBER = 4;
		public const int LARGE_AMBER = 5;
		public const int SMALL_GREEN = 6;
		public const int MEDIUM_GREEN = 7;
		public const int LARGE_GREEN = 8;
		/// <summary>
		/// Raised only from the grid click handlers, after the value is stored and the popup is
		/// closed; setting selectedLight from code does not raise it.
		/// </summary>
		public event System.EventHandler ValueChanged;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private CoolButton smallRedButton;
		private CoolButton mediumRedButton;
		private CoolButton largeRedButton;
		private CoolButton smallAmberButton;
		private CoolButton mediumAmberButton;
		private CoolButton largeAmberButton;
		private CoolButton smallGreenButton;
		private CoolButton mediumGreenButton;
		private CoolButton largeGreenButton;
		private CoolButton coolButton1;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Starts at MEDIUM_AMBER (4); the strip keeps its designer resource image until the
		/// selectedLight setter first runs.
		/// </summary>
		private int _selectedLight = 4;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Panel panel1;
		#endregion

		// the SetParent for placing windows on top of other windows
		[System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern IntPtr SetParent(IntPtr childHwnd, IntPtr parentHwnd);	 // The new window's parent window. Can be NULL.


		#region public methods
		public TrafficLights()
		{
			// Must come first, because init reads imageList1.Images, which only exists after
			// InitializeComponent.
			InitializeComponent();
			init();
		}

		/// <summary>
		/// Reports the control's full height for its state: 21 while panel1 does not exist yet,
		/// panel2.Height (21) when collapsed, and 21 + 78 = 99 while the popup is visible.
		/// </summary>
		public int preferedHeight
		{
			get
			{
				if (panel1 == null)
					return 21;

				if (panel1.Visible)
					return panel2.Height + panel1.Height;

				return panel2.Height;
			}
		}

		/// <summary>
		/// width of the popup panel
		/// </summary>
		public int preferedWidth
		{
			get
			{
				// The grid width, 78 with the sizes set in init; show() widens the whole control
				// to this value.
				return panel1.Width;
			}
		}

		/// <summary>
		/// public int value of the selected traffic light;
		/// </summary>
		public int selectedLight
		{
			get
			{
				return _selectedLight;
			}
			set
			{
				// The value is not range checked; 9 is stored as 9, while the strip falls back to
				// the small red image.
				_selectedLight = value;
				// Copies the grid button's image into every state of coolButton1, so the strip
				// always mirrors the stored value.
				setImage(coolButton1,getImageForSelectedLight(value));
				this.Invalidate();
			}
		}

		/// <summary>
		/// get the image to represnet a value
		/// </summary>
		/// <param name="light">value of the image</param>
		/// <returns>image</returns>
		public Image getImageForSelectedLight(int light)
		{
			// Returns the ImageUp of the matching grid button rather than reading imageList1
			// again, so strip and grid show the same Image object.
			switch(light)
			{
				case SMALL_RED:
					return smallRedButton.ImageUp;
				case MEDIUM_RED:
					return mediumRedButton.ImageUp;
				case LARGE_RED:
					return largeRedButton.ImageUp;
				case SMALL_AMBER:
					return smallAmberButton.ImageUp;
				case MEDIUM_AMBER:
					return mediumAmberButton.ImageUp;
				case LARGE_AMBER:
					return largeAmberButton.ImageUp;
				case SMALL_GREEN:
					return smallGreenButton.ImageUp;
				case MEDIUM_GREEN:
					return mediumGreenButton.ImageUp;
				case LARGE_GREEN:
					return largeGreenButton.ImageUp;
			}
			// Any value outside 0 to 8, such as -1 or 9, falls through to the small red image.
			return smallRedButton.ImageUp;
		}
		#endregion

		#region events
		/// <summary>
		/// Hides and shows the panel
		/// </summary>
		/// <param name="sender">button</param>
		/// <param name="e">click</param>
		private void button1_Click(object sender, System.EventArgs e)
		{
			// The flag rather than panel1.Visible decides the toggle, so the two must stay in step
			// through show and hide.
			if (panelDispalyed)
			{
				hide();
				return;
			}
			show();
		}

		/// <summary>
		/// Hides the panel
		/// </summary>
		private void hide()
		{
			// Reverses show(): width returns to panel2.Width (40) and the height drops by
			// panel1.Height, so it assumes a matching earlier show; each grid click handler only
			// runs while the popup is open.
			panel1.Hide();
			panelDispalyed = false;
			this.Width = panel2.Width;
			this.Height -= panel1.Height;
		} 

		/// <summary>
		/// Shows the panel
		/// </summary>
		private void show()
		{
			// Grows the control by the popup's height and width so a host sizing it by
			// preferedHeight and preferedWidth makes room for the grid.
			this.Height += panel1.Height;
			this.Width = panel1.Width;
			panelDispalyed = true;
			this.Invalidate();
			// Takes the bottom-left corner of panel2, (0, 21) in client terms, and converts it to
			// screen coordinates, because the panel is about to be placed under the desktop.
			panel1.Location = this.PointToScreen(new Point(panel2.Left, panel2.Top + panel2.Height));
            // With a zero parent handle the panel becomes a top-level window and is no longer
            // clipped to this control or its form; reading Handle creates the panel's window if it
            // does not exist yet.
            SetParent(panel1.Handle, IntPtr.Zero);
			panel1.Show();
		}

		/// <summary>
		/// Set the image for the buttons
		/// </summary>
		private void setImage(CoolButton dest,Image src)
		{
			// Every state gets the same image, so the strip button looks the same whether it is
			// up, pressed, hot or disabled.
			dest.ImageUp = src;
			dest.ImageDown = src;
			dest.ImageActive = src;
			dest.ImageDisabled = src;
			dest.Image = src;
			this.Invalidate();
		}

		/// <summary>
		/// small red click
		/// </summary>
		private void smallRedButton_Click(object sender, EventArgs e)
		{
			// Each handler sets the value first, then hides the popup, then notifies, so listeners
			// see both the new value and the collapsed size.
			selectedLight = SMALL_RED;
			hide();
			// The null check skips notification when no handler is attached.
			if (ValueChanged != null)
				ValueChanged(this,new EventArgs());
		}

		/// <summary>
		/// medium red click
		/// </summary>
		private void mediumRedButton_Click(object sender, EventArgs e)
		{
			// Same order as smallRedButton_Click: set, hide, then notify.
			selectedLight = MEDIUM_RED;
			hide();
			if (ValueChanged != null)
				ValueChanged(this,new EventArgs());
		}

		/// <summary>
		/// large red click
		/// </summary>
		private void largeRedButton_Click(object sender, EventArgs e)
		{
			// Same set, hide, notify order, storing LARGE_RED.
			selectedLight = LARGE_RED;
			hide();
			if (ValueChanged != null)
				ValueChanged(this,new EventArgs());
		}

		/// <summary>
		/// small amber click
		/// </summary>
		private void smallAmberButton_Click(object sender, EventArgs e)
		{
			// Same set, hide, notify order, storing SMALL_AMBER.
			selectedLight = SMALL_AMBER;
			hide();
			if (ValueChanged != null)
				ValueChanged(this,new EventArgs());
		}

		/// <summary>
		/// medium amber click
		/// </summary>
		private void mediumAmberButton_Click(object sender, EventArgs e)
		{
			// Same set, hide, notify order, storing MEDIUM_AMBER.
			selectedLight = MEDIUM_AMBER;
			hide();
			if (ValueChanged != null)
				ValueChanged(this,new EventArgs());
		}

		/// <summary>
		/// large amber click
		/// </summary>
		private void largeAmberButton_Click(object sender, EventArgs e)
		{
			// Same set, hide, notify order, storing LARGE_AMBER.
			selectedLight = LARGE_AMBER;
			hide();
			if (ValueChanged != null)
				ValueChanged(this,new EventArgs());
		}

		/// <summary>
		/// small green click
		/// </summary>
		private void smallGreenButton_Click(object sender, EventArgs e)
		{
			// Same set, hide, notify order, storing SMALL_GREEN.
			selectedLight = SMALL_GREEN;
			hide();
			if (ValueChanged != null)
				ValueChanged(this,new EventArgs());
		}

		/// <summary>
		/// medium green click
		/// </summary>
		private void mediumGreenButton_Click(object sender, EventArgs e)
		{
			// Same set, hide, notify order, storing MEDIUM_GREEN.
			selectedLight = MEDIUM_GREEN;
			hide();
			if (ValueChanged != null)
				ValueChanged(this,new EventArgs());
		}

		/// <summary>
		/// large green click
		/// </summary>
		private void largeGreenButton_Click(object sender, EventArgs e)
		{
			// Same set, hide, notify order, storing LARGE_GREEN.
			selectedLight = LARGE_GREEN;
			hide();
			if (ValueChanged != null)
				ValueChanged(this,new EventArgs());
		}
		#endregion

		#region Generated Code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the managed path disposes components, which holds imageList1 because it was
			// created with that container; child controls in Controls are left to base.Dispose.
			if( disposing )
			{
				if(components != null)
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
			this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TrafficLights));
            this.coolButton1 = new CoolButton();
			this.button1 = new System.Windows.Forms.Button();
			this.panel2 = new System.Windows.Forms.Panel();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// coolButton1
			// 
			this.coolButton1.Dock = System.Windows.Forms.DockStyle.Left;
			this.coolButton1.Image = null;
			this.coolButton1.ImageActive = null;
			this.coolButton1.ImageDisabled = null;
			this.coolButton1.ImageDown = null;
            this.coolButton1.ImageUp  = ((Image)(resources.GetObject("coolButton1.ImageUp"))); 
			this.coolButton1.Location = new System.Drawing.Point(0, 0);
			this.coolButton1.Name = "coolButton1";
			this.coolButton1.Size = new System.Drawing.Size(24, 17);
			this.coolButton1.TabIndex = 0;
			this.coolButton1.TransparentPixel = new System.Drawing.Point(0, 0);
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.SystemColors.Control;
			this.button1.Dock = System.Windows.Forms.DockStyle.Right;
            this.button1.Image = ((Image)(resources.GetObject("button1.Image")));
			this.button1.Location = new System.Drawing.Point(21, 0);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(15, 17);
			this.button1.TabIndex = 1;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.Window;
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.button1);
			this.panel2.Controls.Add(this.coolButton1);
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(40, 21);
			this.panel2.TabIndex = 3;
			// 
			// imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = Color.Transparent;
			// 
			// TrafficLights
			// 
			this.Controls.Add(this.panel2);
			this.Name = "TrafficLights2";
			this.Size = new System.Drawing.Size(40, 21);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		/// <summary>
		/// initalize the buttons
		/// </summary>
		private void init()
		{
			// The grid controls are created here rather than in InitializeComponent, and each
			// takes its image from imageList1 by the index equal to its constant.
			this.smallRedButton = new CoolButton();
			this.mediumRedButton = new CoolButton();
			this.largeRedButton = new CoolButton();
			this.smallAmberButton = new CoolButton();
			this.mediumAmberButton = new CoolButton();
			this.largeAmberButton = new CoolButton();
			this.smallGreenButton = new CoolButton();
			this.mediumGreenButton = new CoolButton();
			this.largeGreenButton = new CoolButton();
			this.panel1 = new System.Windows.Forms.Panel();
			// 
			// smallRedButton
			// 
			this.smallRedButton.Image = null;
			// Index 0 equals SMALL_RED, so getImageForSelectedLight(SMALL_RED) returns this image.
			this.smallRedButton.ImageUp = this.imageList1.Images[0];
			this.smallRedButton.Location = new System.Drawing.Point(0, 0);
			this.smallRedButton.Name = "smallRedButton";
			this.smallRedButton.Size = new System.Drawing.Size(24, 24);
			this.smallRedButton.TabIndex = 0;
			this.smallRedButton.TransparentPixel = new System.Drawing.Point(0, 0);
			this.smallRedButton.Click += new System.EventHandler(this.smallRedButton_Click);
			// 
			// mediumRedButton
			// 
			this.mediumRedButton.Image = null;
			this.mediumRedButton.ImageActive = null;
			this.mediumRedButton.ImageDisabled = null;
			this.mediumRedButton.ImageDown = null;
			this.mediumRedButton.ImageUp = this.imageList1.Images[1];
			// Columns step by button width plus a 2 pixel gap: x is 0, 26 and 52 for 24 pixel
			// buttons.
			this.mediumRedButton.Location = new System.Drawing.Point(this.smallRedButton.Width + 2, 0);
			this.mediumRedButton.Name = "mediumRedButton";
			this.mediumRedButton.Size = new System.Drawing.Size(24, 24);
			this.mediumRedButton.TabIndex = 1;
			this.mediumRedButton.TransparentPixel = new System.Drawing.Point(0, 0);
			this.mediumRedButton.Click += new System.EventHandler(this.mediumRedButton_Click);
			// 
			// largeRedButton
			// 
			this.largeRedButton.Image = null;
			this.largeRedButton.ImageActive = null;
			this.largeRedButton.ImageDisabled = null;
			this.largeRedButton.ImageDown = null;
			this.largeRedButton.ImageUp = this.imageList1.Images[2];
			// Built from the previous button's X and width, so it lands at 26 + 24 + 2 = 52.
			this.largeRedButton.Location = new System.Drawing.Point(this.mediumRedButton.Location.X + this.mediumRedButton.Width + 2, 0);
			this.largeRedButton.Name = "largeRedButton";
			this.largeRedButton.Size = new System.Drawing.Size(24, 24);
			this.largeRedButton.TabIndex = 2;
			this.largeRedButton.TransparentPixel = new System.Drawing.Point(0, 0);
			this.largeRedButton.Click += new System.EventHandler(this.largeRedButton_Click);
			// 
			// smallAmberButton
			// 
			this.smallAmberButton.Image = null;
			this.smallAmberButton.ImageActive = null;
			this.smallAmberButton.ImageDisabled = null;
			this.smallAmberButton.ImageDown = null;
			this.smallAmberButton.ImageUp = this.imageList1.Images[3];
			// Rows use the same 2 pixel gap vertically: the amber row starts at y = 24 + 2 = 26.
			this.smallAmberButton.Location = new System.Drawing.Point(0, this.smallRedButton.Height + 2);
			this.smallAmberButton.Name = "smallAmberButton";
			this.smallAmberButton.Size = new System.Drawing.Size(24, 24);
			this.smallAmberButton.TabIndex = 3;
			this.smallAmberButton.TransparentPixel = new System.Drawing.Point(0, 0);
			this.smallAmberButton.Click += new System.EventHandler(this.smallAmberButton_Click);
			// 
			// mediumAmberButton
			// 
			this.mediumAmberButton.Image = null;
			this.mediumAmberButton.ImageActive = null;
			this.mediumAmberButton.ImageDisabled = null;
			this.mediumAmberButton.ImageDown = null;
			this.mediumAmberButton.ImageUp = this.imageList1.Images[4];
			this.mediumAmberButton.Location = new System.Drawing.Point(this.smallAmberButton.Width + 2, this.smallRedButton.Height + 2);
			this.mediumAmberButton.Name = "mediumAmberButton";
			this.mediumAmberButton.Size = new System.Drawing.Size(24, 24);
			this.mediumAmberButton.TabIndex = 4;
			this.mediumAmberButton.TransparentPixel = new System.Drawing.Point(0, 0);
			this.mediumAmberButton.Click += new System.EventHandler(this.mediumAmberButton_Click);
			// 
			// largeAmberButton
			// 
			this.largeAmberButton.Image = null;
			this.largeAmberButton.ImageActive = null;
			this.largeAmberButton.ImageDisabled = null;
			this.largeAmberButton.ImageDown = null;
			this.largeAmberButton.ImageUp = this.imageList1.Images[5];
			// Placed at x 52 in the amber row, mirroring largeRedButton.
			this.largeAmberButton.Location = new System.Drawing.Point(this.mediumAmberButton.Location.X + this.mediumAmberButton.Width + 2, this.smallRedButton.Height + 2);
			this.largeAmberButton.Name = "largeAmberButton";
			this.largeAmberButton.Size = new System.Drawing.Size(24, 24);
			this.largeAmberButton.TabIndex = 5;
			this.largeAmberButton.TransparentPixel = new System.Drawing.Point(0, 0);
			this.largeAmberButton.Click += new System.EventHandler(this.largeAmberButton_Click);
			// 
			// smallGreenButton
			// 
			this.smallGreenButton.Image = null;
			this.smallGreenButton.ImageActive = null;
			this.smallGreenButton.ImageDisabled = null;
			this.smallGreenButton.ImageDown = null;
			this.smallGreenButton.ImageUp = this.imageList1.Images[6];
			// The green row starts below the amber row: 26 + 24 + 2 = 52.
			this.smallGreenButton.Location = new System.Drawing.Point(0, this.smallAmberButton.Location.Y + this.smallAmberButton.Height + 2);
			this.smallGreenButton.Name = "smallGreenButton";
			this.smallGreenButton.Size = new System.Drawing.Size(24, 24);
			this.smallGreenButton.TabIndex = 6;
			this.smallGreenButton.TransparentPixel = new System.Drawing.Point(0, 0);
			this.smallGreenButton.Click += new System.EventHandler(this.smallGreenButton_Click);
			// 
			// mediumGreenButton
			// 
			this.mediumGreenButton.Image = null;
			this.mediumGreenButton.ImageActive = null;
			this.mediumGreenButton.ImageDisabled = null;
			this.mediumGreenButton.ImageDown = null;
			this.mediumGreenButton.ImageUp = this.imageList1.Images[7];
            // Second column of the green row, at (26, 52).
            this.mediumGreenButton.Location = new System.Drawing.Point(this.smallGreenButton.Width + 2, this.smallAmberButton.Location.Y + this.smallAmberButton.Height + 2);
			this.mediumGreenButton.Name = "mediumGreenButton";
			this.mediumGreenButton.Size = new System.Drawing.Size(24, 24);
			this.mediumGreenButton.TabIndex = 7;
			this.mediumGreenButton.TransparentPixel = new System.Drawing.Point(0, 0);
			this.mediumGreenButton.Click += new System.EventHandler(this.mediumGreenButton_Click);
			// 
			// largeGreenButton
			// 
			this.largeGreenButton.Image = null;
			this.largeGreenButton.ImageActive = null;
			this.largeGreenButton.ImageDisabled = null;
			this.largeGreenButton.ImageDown = null;
			this.largeGreenButton.ImageUp = this.imageList1.Images[8];
            // Last cell at (52, 52); its far edge at 76 sets the needed panel size.
            this.largeGreenButton.Location = new System.Drawing.Point(this.mediumGreenButton.Location.X + this.mediumGreenButton.Width + 2, this.smallAmberButton.Location.Y + this.smallAmberButton.Height + 2);
			this.largeGreenButton.Name = "largeGreenButton";
			this.largeGreenButton.Size = new System.Drawing.Size(24, 24);
			this.largeGreenButton.TabIndex = 8;
			this.largeGreenButton.TransparentPixel = new System.Drawing.Point(0, 0);
			this.largeGreenButton.Click += new System.EventHandler(this.largeGreenButton_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.smallAmberButton);
			this.panel1.Controls.Add(this.mediumAmberButton);
			this.panel1.Controls.Add(this.largeAmberButton);
			this.panel1.Controls.Add(this.smallGreenButton);
			this.panel1.Controls.Add(this.mediumGreenButton);
			this.panel1.Controls.Add(this.largeGreenButton);
			this.panel1.Controls.Add(this.smallRedButton);
			this.panel1.Controls.Add(this.mediumRedButton);
			this.panel1.Controls.Add(this.largeRedButton);
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			// Sits just under the 21 pixel strip while still a child; show() later replaces this
			// with a screen position.
			this.panel1.Location = new System.Drawing.Point(0, 21);
			this.panel1.Name = "panel1";
			// Sums the three widths and heights plus 6: 24 × 3 + 6 = 78 each way, which holds the
			// last button's edge at 76 inside the single-pixel border.
			this.panel1.Size = new System.Drawing.Size(this.smallRedButton.Width + this.mediumRedButton.Width + this.largeRedButton.Width + 6, this.smallRedButton.Height + this.mediumRedButton.Height + this.largeRedButton.Height + 6);
			this.panel1.TabIndex = 9;
			this.panel1.BackColor = System.Drawing.SystemColors.Window;
			// 
			// init()
			// 
			this.Controls.Add(this.panel1);
			// The popup starts hidden so the control first appears as the collapsed 40 × 21 strip,
			// consistent with panelDispalyed being false.
			this.panel1.Hide();
		}

	}

}
