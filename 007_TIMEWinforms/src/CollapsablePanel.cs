/*
 * A grouped panel that collapses to HIDEN_HEIGHT and expands back to a remembered height when its
 * picture box is clicked. Collapsing is immediate. Expanding either jumps straight to the height
 * or, when Slide is set, grows over 50 ms timer ticks by 1, 3, 5, … pixels. SetBoundsCore holds
 * the collapsed height against outside resizing. Dragging within the bottom 3 pixels resizes the
 * expanded panel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TIME.Winforms
{
	/// <summary>
	/// Summary description for CollapsablePanel.
	/// </summary>
	public class CollapsablePanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.Panel picPanel;
		private System.Windows.Forms.PictureBox pictureBox;
		
		private System.Windows.Forms.Timer timer;
		private System.ComponentModel.IContainer components;
		protected const int HIDEN_HEIGHT = 22;
		protected const int SLIDE_HEIGHT_PER_STEP = 1;
        protected const int SLIDE_TIME = 1000;
		protected bool _hiden = false;
		protected bool _slide = true;
		protected int _visibleHeight;
		protected bool heightSetFlag = false;
		protected int newHeight = 0;
		protected int slidePerStep;
		private System.Windows.Forms.ImageList imageList;
		bool resizing = false;

		public CollapsablePanel()
		{
			InitializeComponent();
		}

		public GroupBox GroupBox
		{
			get
			{
				return groupBox;
			}
		}
		/// <summary>
		/// Setting the height while collapsed only stores it, and it is used on the next expand.
		/// </summary>
		public int VisibleHeight
		{
			get
			{
				return _visibleHeight;
			}
			set
			{
				_visibleHeight = value;
				if (!this.Hiden)
					this.Height = _visibleHeight;
			}
		}
		public int XMargin
		{
			get
			{
				return groupBox.Location.X;
			}
			set
			{
				// Moves the group box's left edge and shrinks its width by twice the change so the
				// margins stay equal; from Left 0 and Width 150, a value of 5 gives Left 5 and
				// Width 140. Negative values are ignored.
				if (value >= 0)
				{
					groupBox.Width -= (value - groupBox.Left) * 2;
					groupBox.Left = value;
				}
			}
		}
		public bool Slide
		{
			get
			{
				return _slide;
			}
			set
			{
				_slide = value;
			}
		}
		/// <summary>
		/// Routes Text to the group box caption and shows it in the property grid.
		/// </summary>
		[Browsable(true)]
		public override string Text
		{
			get
			{
				return groupBox.Text;
			}
			set
			{
				groupBox.Text = value;
			}
		}
		public bool Hiden
		{
			get
			{
				return _hiden;
			}
			set
			{
				if (value != _hiden)
				{
					_hiden = value;
					if (DesignMode)
						return;
					if (_hiden)
					{
                        // During a running slide the current height is only partial, so the height
                        // recorded earlier is kept as the one to restore.
                        if (!timer.Enabled)
						    this._visibleHeight = this.Height;
						SetHeight(HIDEN_HEIGHT);
						return;
					}
					SetHeight(_visibleHeight);
				}
			}
		}
		
		
		/// <summary>
		/// While collapsed at HIDEN_HEIGHT, any requested height is replaced by the current one, so
		/// only position and width can change.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			//if Hiden, dont resize panel, as resizing in these circumastances is part of BC. 
			if (_hiden && this.Height == HIDEN_HEIGHT)
				base.SetBoundsCore(x, y, width, this.Height, specified);
			else
				base.SetBoundsCore(x, y, width, height, specified);
		}

		private void pictureBox_Click(object sender, System.EventArgs e)
		{
			Hiden = !Hiden;
		}

		protected void SetHeight(int h)
		{
			newHeight = h;
			// Only expanding slides; collapsing, or expanding with Slide off, sets the height at
			// once and swaps the icon.
			if (Slide && !Hiden)
			{
				slidePerStep = SLIDE_HEIGHT_PER_STEP;
				timer.Enabled = true;
			}
			else
			{
				this.Height = newHeight;
				if (Hiden)
					pictureBox.Image = imageList.Images[1];
				else
					pictureBox.Image = imageList.Images[0];
			}
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			// Steps of 1, 3, 5, … add up to n² after n ticks. Going from 22 to 208 (186 pixels)
			// finishes on tick 14, about 700 ms, where the overshoot is clamped to the target and
			// the timer stops.
			int cHeight = this.Height + slidePerStep;
            slidePerStep += 2;
			if ((Hiden && cHeight < newHeight) || (!Hiden && cHeight > newHeight))
			{
				cHeight = newHeight;
				timer.Enabled = false;
				pictureBox.Image = imageList.Images[0];
			}
			this.Height = cHeight;
		}

		private void CollapsablePanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// While resizing, the mouse Y becomes the height. Otherwise the split cursor appears
			// within the bottom 3 pixels of an expanded panel.
			if (resizing)
				this.Height = e.Y;
			else
				if (e.Y > this.Height - 3 && !Hiden)
				{
					if (this.Cursor != Cursors.HSplit)
						this.Cursor = Cursors.HSplit;
				}
				else
				{
					if (this.Cursor == Cursors.HSplit)
						this.Cursor = Cursors.Default;
				}
		}

		private void CollapsablePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A press in the same 3-pixel band of an expanded panel starts a resize that lasts
			// until MouseUp.
			if (e.Y > this.Height - 3 && !Hiden)
			{
				this.Cursor = Cursors.HSplit;
				resizing = true;
			}
		}

		private void CollapsablePanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			resizing = false;
			this.Cursor = Cursors.Default;
		}

		private void splitter1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) != 0)
			{
				this.Height = e.Y;
			}
		}

		private void CollapsablePanel_Load(object sender, System.EventArgs e)
		{
		
		}

		protected bool designerContains(Component c)
		{
			// Compares by reference against every component in the site's container.
			foreach (Component com in this.Site.Container.Components)
				if (c == com)
					return true;
			return false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The timer and imageList were created with components, so disposing the container
				// disposes them too.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CollapsablePanel));
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.picPanel = new System.Windows.Forms.Panel();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.groupBox.SuspendLayout();
			this.picPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox.Controls.Add(this.picPanel);
			this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox.Location = new System.Drawing.Point(0, 0);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(150, 205);
			this.groupBox.TabIndex = 2;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Collapsable Control";
			// 
			// picPanel
			// 
			this.picPanel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.picPanel.BackColor = System.Drawing.SystemColors.Control;
			this.picPanel.Controls.Add(this.pictureBox);
			this.picPanel.Location = new System.Drawing.Point(124, 0);
			this.picPanel.Name = "picPanel";
			this.picPanel.Size = new System.Drawing.Size(16, 16);
			this.picPanel.TabIndex = 2;
			// 
			// pictureBox
			// 
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(16, 16);
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			this.pictureBox.Click += new System.EventHandler(this.pictureBox_Click);
			// 
			// timer
			// 
			this.timer.Interval = 50;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// CollapsablePanel
			// 
			this.Controls.Add(this.groupBox);
			this.Name = "CollapsablePanel";
			this.Size = new System.Drawing.Size(150, 208);
			this.Load += new System.EventHandler(this.CollapsablePanel_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CollapsablePanel_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CollapsablePanel_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CollapsablePanel_MouseDown);
			this.groupBox.ResumeLayout(false);
			this.picPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
