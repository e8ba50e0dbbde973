using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using TIME;
using TIME.DataTypes;
using TIME.Core;


using Visualisation = TIME.Visualisation;
using Decorators = TIME.Visualisation.Decorators;
using WinUtils = TIME.Winforms.Utils;
using ViewEditing = TIME.Winforms.ViewEditing;

namespace TIME.Winforms
{
	[System.Drawing.ToolboxBitmap(typeof(ViewControl), "Resources.ViewControl.bmp")]
	[ToolboxItem(true)]
	public class ViewControl : Control, TIME.Core.Observer, TIME.DataTypes.IDataProvider
	{

		protected MenuItem _propertiesMenuItem;
		protected MenuItem _newPropertiesMenuItem;		
		protected MenuItem _copyGraphMenuItem;
		protected MenuItem _saveMenuItem;		
		protected MenuItem _exclusiveToolsBreak;
		protected MenuItem _toolsBreakMenuItem;
		protected MenuItem _fullScreenMenuItem;
		
		/// <summary>
		/// Whether the background is being redrawn.
		/// </summary>
		private bool _backdraw;
		
		/// <summary>
		/// The ViewContainer object that performs the actual drawing.
		/// </summary>
    protected Visualisation.ViewContainer _viewContainer;

    /// <summary>
    /// The border style of the ViewControl.
    /// </summary>
    protected BorderStyle _borderStyle;
		
		/// <summary>
		/// Whether we are acting as a data source or not
		/// </summary>
		protected bool _dragSource;

		/// <summary>
		/// Whether we are allowed to show the fullscreen context menu item or not
		/// </summary>
		protected bool _enableFullScreenOption;

		/// <summary>
		/// Whether we have drawn a pan of the image or not.
		/// </summary>
		protected bool _panHasDrawn;

		/// <summary>
		/// Ignore any redraws when PanImageLocked == true
		/// </summary>
		protected bool _panImageLocked;

		/// <summary>
		/// Whether the control needs to redraw itself.
		/// </summary>
		protected bool _needsRedrawing;

		/// <summary>
		/// Whether to show the Save menu option.
		/// </summary>
		protected bool _showSave;

		/// <summary>
		/// The pixel offset of the current drawing fence.
		/// </summary>
		protected Point _panOffset;

		/// <summary>
		/// The old pixel offsets the drawing fence has been in.
		/// </summary>
		protected Point _panOldOffset;

		/// <summary>
		/// The collection of tools active on this view control.
		/// </summary>
		protected List<ViewControlTool> _tools;
		
		/// <summary>
		/// The pixelwise double buffer.
		/// </summary>
		protected Bitmap _backgroundBuffer;

		/// <summary>
		/// The temporary graphics storage used in the drawing process.
		/// </summary>
		protected Bitmap _offscreenBuffer;
		
		private Color _backcolor = System.Drawing.Color.Transparent;

		private bool _sharesView;
		
		#region Delegates/Events
		public event System.EventHandler viewChanged;
		
		public delegate void WorldClickHandler(object sender, TIME.Visualisation.WorldClickEventArgs e);
		public event ExtentChangedEventHandler extentChanged;
		public event ToolEventHandler ViewControlToolAdded;
		
		public event ToolEventHandler ViewControlToolRemoved;
		
		public event WorldClickHandler WorldClick;
		
		public event System.EventHandler PropertiesMenuClick;
		#endregion
		
		#region Contructors
		public ViewControl() : base()
		{
			this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
			
			this.ViewContainer = new TIME.Visualisation.ViewContainer();
			_needsRedrawing = true;
			this.DragSource = false;
			
			TIME.Visualisation.Canvas cvs = new TIME.Visualisation.Canvas();
			View = new TIME.Visualisation.Decorators.Axis(cvs);
			((TIME.Visualisation.Decorators.Axis)View).ShowXTicks = false;
			((TIME.Visualisation.Decorators.Axis)View).ShowYTicks = false;
			_enableFullScreenOption = false;
			_tools = new List<ViewControlTool>();
			
			this.ConfigureContextMenu();
		}
		
		protected ViewControl(ViewControl vc): base()
		{
			this.ViewContainer = new TIME.Visualisation.ViewContainer();
			_needsRedrawing = true;
			this.DragSource = false;
			
			View = vc.View;
			_sharesView = true;
			
			_enableFullScreenOption = false;
			_tools = new List<ViewControlTool>();
			
			this.ConfigureContextMenu();
		}
		#endregion
		
		#region Overriden Properties/Methods
		/// <summary>
		/// This method gets called when an instance of this type is initialized.
		/// When the BorderStyle property changes, we want to recreate and show the form (required for changing
		/// the border style). Definitely overkill, but it's the easiest way, we get to resue the drawing
		/// code this way.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams c = base.CreateParams;

				if (_borderStyle == BorderStyle.Fixed3D)
				{
					c.ExStyle |= 0x00000200; //WS_EX_CLIENTEDGE
				}
				else if (_borderStyle == BorderStyle.FixedSingle)
				{
					c.Style |= 0x00800000; //WS_BORDER
				}
				
				return c;
			}
		}

    /// <summary>
    /// Controls the border style of the view control.
    /// If viewControl.BorderStyle == BorderStyle.Fixed3D then instances of the ViewControl will have a sunken border.<br />
    /// If viewControl.BorderStyle == BorderStyle.FixedSingle then instances of the ViewControl will have a single line black border.<br />
    /// If viewControl.BorderStyle == (default) BorderStyle.None (this is the default) then instances of the ViewControl will show no border.
    /// You will generally want to keep this value at BorderStyle.None(default) or just not use it except in very specific circumstances.<br />
    /// Setting this property value in any of the above ways will change the way the view control is drawn/shown on any Form that
    /// contains the instance of the VieControl however.
    /// </summary>
    [DefaultValue(BorderStyle.None)]
    [Description("Controls what type of border is drawn around the ViewControl")]
    [Browsable(true)]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				_borderStyle = value;
				// will recreate the handle for the control reflecting the border now required
				RecreateHandle();
				// redraw control
				Invalidate();
			}
		}
																				
		/// <summary>
		/// Whether to use a custom paint routine or allow the underlying Windows framework to draw the background.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pe)
		{
			if(_backdraw) base.OnPaintBackground(pe);
		}
		
		protected override void OnMouseDown(MouseEventArgs mea)
		{
			if (this.Focused == false)
				this.Focus();
				
			if(!this.Focused)
				return;
			
			if (DragSource == true && mea.Button == MouseButtons.Left)
			{
				DoDragDrop(Data,(DragDropEffects.Copy|DragDropEffects.Link));
			}
			else if(WorldClick != null)
			{
				TIME.DataTypes.Coordinate c = worldCoordinate(mea.X, mea.Y);
				
				WorldClick(this, new TIME.Visualisation.WorldClickEventArgs(c.E, c.N));
			}
			base.OnMouseDown(mea);
		}
		
		public TIME.DataTypes.Coordinate worldCoordinate(int x, int y)
		{
			if (this._offscreenBuffer == null)
			{
				return null;
			}
			
			using (Graphics g = Graphics.FromImage(this._offscreenBuffer))
			{
				Visualisation.View v = View;
				v.ConfigureUnitSquare(g, this.Width, this.Height);
				return v.CoordinateOf(g, x, y);
			}
		}
		
		public TIME.DataTypes.Coordinate worldCoordinate(Point pt)
		{
			return worldCoordinate(pt.X, pt.Y);
		}
		
		public Point screenPixel(TIME.DataTypes.Coordinate c)
		{
			if (this._offscreenBuffer == null)
			{
				return new Point(-1, -1);
			}
			
			using (Graphics g = Graphics.FromImage(this._offscreenBuffer))
			{
				Visualisation.View v = View;
				v.ConfigureUnitSquare(g, this.Width, this.Height);
				return v.PixelFor(g, c.E, c.N);
			}
		}
		
		#endregion
		
		#region Overriden/Inherited Methods/Properties
		public void update(Subject s)
		{
			if (InvokeRequired)
			{
				Invoke( new TIME.Core.UpdateDelegate(update), new Object[] { s });
				return;
			}
			
			if (s == ViewContainer)
			{
				TabStop = !TabStop;
				TabStop = !TabStop;
			}
			if (viewChanged != null)
			{
				viewChanged(this, new System.EventArgs());
			}
			Redraw();
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A copy made with ViewControl(vc) shares the other control's View, which stays filled.
				if (!_sharesView) View.Clear();
				foreach (Object o in _tools)
				{
					System.IDisposable d = o as System.IDisposable;
					if (d != null) d.Dispose();
				}
				if (this._offscreenBuffer != null) this._offscreenBuffer.Dispose();
				if (this._backgroundBuffer != null) this._backgroundBuffer.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		
		#region Inherited Properties
		/// <summary>
		/// Whether to show the Save menu option.
		/// </summary>
		[Description("Show Save option in context menu")]
		[Browsable(true)]
		public bool ShowSave
		{
			get
			{
				return _showSave;
			}
			set
			{
				_showSave = value;
				AddRemoveSave(ShowSave);
			}
		}
		
		protected void AddRemoveSave(bool add)
		{
			if(add)
			{
				// An item left in a menu that ConfigureContextMenu has since replaced is not this menu's.
				if (this._saveMenuItem != null && this._saveMenuItem.Parent == this.ContextMenu) AddRemoveSave(false);
				this._saveMenuItem = new MenuItem("Save");
				this._saveMenuItem.Click += new System.EventHandler(this.saveMenuItem_OnClick);
				
				this.ContextMenu.MenuItems.Add(this._saveMenuItem);

				this.ContextMenu.Popup += new System.EventHandler(this.ContextMenu_Popup);
				
			}
			else
			{
				if(_saveMenuItem != null)
				{
					this.ContextMenu.Popup -= new System.EventHandler(this.ContextMenu_Popup);
					this.ContextMenu.MenuItems.Remove(this._saveMenuItem);
					this._saveMenuItem.Dispose();
					this._saveMenuItem = null;
				}
			}
		}

		public bool EnableFullScreenOption
		{
			get
			{
				return _enableFullScreenOption;
			}
			set
			{
				_enableFullScreenOption = value;
				AddRemoveFullScreen(_enableFullScreenOption);
			}
		}

		protected void AddRemoveFullScreen(bool add)
		{
			if(add)
			{
				this._fullScreenMenuItem = new MenuItem("Full Screen");
				this._fullScreenMenuItem.Click += new System.EventHandler(this.fullScreenMenuItem_OnClick);
				
				this.ContextMenu.MenuItems.Add(this._fullScreenMenuItem);
			}
			else
			{
				if(_fullScreenMenuItem != null)
				{
					_fullScreenMenuItem.Checked = false;
					_fullScreenMenuItem.Dispose();
					ContextMenu.MenuItems.Remove(this._fullScreenMenuItem);
					this._fullScreenMenuItem = null;
				}
			}
		}

		public MenuItem PropertiesMenuItem
		{
			get
			{
				return this._propertiesMenuItem;
			}
		}
		
		public MenuItem CopyGraphMenuItem
		{
			get
			{
				return this._copyGraphMenuItem;
			}
		}

		/// <summary>
		/// Whether the Properties item in the context menu is enabled.
		/// </summary>
		[Browsable(true)]
		[Description("Enable the propeties menu item in the context menu")]
		public bool AllowEditing
		{
			get
			{
				return this._propertiesMenuItem.Enabled;
			}
			set
			{
				this._propertiesMenuItem.Enabled = value;
			}
		}
		
		/// <summary>
		/// The Canvas object within the ViewContainer, used to set various properties of the
		/// View control.
		/// </summary>
    [Browsable(false)]
    public Visualisation.Canvas Canvas
		{
			get
			{
				return ViewContainer.Canvas;
			}
		}
		
		/// <summary>
		/// The collection of tools added to the View Control.
		/// </summary>
		public ViewControlTool[] tools
		{
			get
			{
				return this._tools.ToArray();
			}
		}
		
		/// <summary>
		/// The ViewConainer object used to draw the view control.
		/// </summary>
		public Visualisation.ViewContainer ViewContainer
		{
			get
			{
				return _viewContainer;
			}
			set
			{
				if (_viewContainer != null)
				{
					_viewContainer.unsubscribe(this);
				}
				_viewContainer = value;
				_viewContainer.subscribe(this);
				
				Redraw();
			}
		}
		
		/// <summary>
		/// The Decorators that are wrapped around the Canvas.
		/// </summary>
    [Browsable(false)]
    public Visualisation.View View
    {
			get
			{
				return _viewContainer.View;
			}
			set
			{
				_viewContainer.View = value;
			}
		}
		
		/// <summary>
		/// Retrieves all TIME Data objects contained within this ViewControl
		/// </summary>
		public Data[] Data
		{
			get
			{
				return View.Data;
			}
		}
		
		/// <summary>
		/// Retrieves all TIME Data objects contained within this ViewControl.
		/// This method is identical to using the Data property. It is for
		/// maintaining backwards compatibility.
		/// </summary>
		public Data[] dataSets
		{
			get
			{
				return Data;
			}
		}

		/// <summary>
		/// Whether the ViewControl should act as a data source for the drag and drop operations
		/// or not.
		/// </summary>
		public bool DragSource
		{
			get
			{
				return this._dragSource;
			}
			set
			{
				this._dragSource = value;
			}
		}


		/// <summary>
		/// If true, any redraws are ignored and the current image remains in place.
		/// </summary>
		public bool PanImageLocked
		{
			get
			{
				return this._panImageLocked;
			}			
			set
			{
				if (value != this._panImageLocked)
				{
					this._panImageLocked = value;
					this._panOffset = new Point(0,0);
					this._panOldOffset = new Point(0,0);
				}
			}
		}

		/// <summary>
		/// Gets or sets the pan offset position for the ViewControl.
		/// </summary>
		public System.Drawing.Point PanOffset
		{
			get
			{
				return this._panOffset;
			}
			set
			{
				if (this._panHasDrawn)
				{
					this._panOldOffset = this._panOffset;
					this._panHasDrawn = false;
				}
				this._panOffset = value;
			}
		}
		
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
		public override Color BackColor
		{
			get
			{
				return this._backcolor;
			}
			set
			{
				this._backcolor = value;
				this.Redraw();
			}
		}
		#endregion
		
		#region Forwarded Members
		public TIME.DataTypes.Coordinate SouthWest
		{
			get
			{
				return View.SouthWest;
			}
		}
		
		public TIME.DataTypes.Coordinate NorthEast
		{
			get
			{
				return View.NorthEast;
			}
		}
		#endregion
		
		#region Methods
		
		public void ConfigureContextMenu()
		{
			ContextMenu = new ContextMenu();
			
			this._exclusiveToolsBreak = new MenuItem();
			this._exclusiveToolsBreak.Text = "-";
			
			this._toolsBreakMenuItem = new MenuItem();
			this._toolsBreakMenuItem.Text = "-";
			
			this._copyGraphMenuItem = new MenuItem("Copy Graph");
			this._copyGraphMenuItem.Click += new System.EventHandler(this.copyGraphMenuItem_OnClick);
			this.ContextMenu.MenuItems.Add(this._copyGraphMenuItem);
			
			this._propertiesMenuItem = new MenuItem("Properties");
			this._propertiesMenuItem.Click += new System.EventHandler(this.properties_OnClick);
			this.ContextMenu.MenuItems.Add(this._propertiesMenuItem);

			if(canShowNewPropMenu())
			{
				this._newPropertiesMenuItem = new MenuItem("New Properties");
				this._newPropertiesMenuItem.Click += new System.EventHandler(this.newPropertiesMenuItem_Click);
				this.ContextMenu.MenuItems.Add(this._newPropertiesMenuItem);
			}

			AddRemoveSave(ShowSave);
			AddRemoveFullScreen(_enableFullScreenOption);

			MenuItem m;
			foreach(ViewControlTool tool in this.tools)
			{
				if(tool.showInMenu)
				{
					m = tool.menu;
					
					tool.setCustomMenuItems();
					if(tool.activeButton == MouseButtons.None)
					{
						//standard left clickType
						if(this._toolsBreakMenuItem.Parent == null)
						{
							if(this._exclusiveToolsBreak.Parent == null)
							{
								this.ContextMenu.MenuItems.Add(0, this._toolsBreakMenuItem);
							}
							else
							{
								this.ContextMenu.MenuItems.Add(this._exclusiveToolsBreak.Index+1, this._toolsBreakMenuItem);
							}
						}
						this.ContextMenu.MenuItems.Add(this._toolsBreakMenuItem.Index, m);
					}
					else // exclusive active button
					{
						if(this._exclusiveToolsBreak.Parent == null)
						{
							this.ContextMenu.MenuItems.Add(0, this._exclusiveToolsBreak);
						}
						this.ContextMenu.MenuItems.Add(this._exclusiveToolsBreak.Index, m);
						
						if(tool.enabled)
						{
							m.PerformClick();
						}
					}
				}
			}
		}

		private void ContextMenu_Popup(object sender, System.EventArgs e)
		{
			if (this.ShowSave)
			{
				_saveMenuItem.Enabled = (this.Canvas.Layers.Count > 0);
			}
		}
		
		private void saveMenuItem_OnClick(object sender, System.EventArgs e)
		{
			this.SaveContent();
		}
		
		private void properties_OnClick(object sender, System.EventArgs ea)
		{
			if(this.PropertiesMenuClick != null)
			{
				this.OnPropertiesMenuclick();
			}
			else
			{
				this.ShowPropertyEditorDialog();
			}
		}
		
		private void OnPropertiesMenuclick()
		{
			if(this.PropertiesMenuClick != null)
			{
				this.PropertiesMenuClick(this, System.EventArgs.Empty);
			}
		}
		
		private void newPropertiesMenuItem_Click(object sender, System.EventArgs e)
		{
			using (ViewControlEditor editor = new ViewControlEditor(this))
			{
				editor.ShowInTaskbar = false;
				editor.ShowDialog();
			}
		}
		
		private void fullScreenMenuItem_OnClick(object sender, System.EventArgs ea)
		{
			ViewControl vc = new ViewControl(this);
			
			FullScreenViewControl fsvc = new FullScreenViewControl(vc);
			fsvc.Show();
		}
		
		private void copyGraphMenuItem_OnClick(object sender, System.EventArgs ea)
		{
			this.CopyToClipboard();
		}
	
		public Form MdiParent()
		{
			for (Control p = this.Parent; p != null; p = p.Parent)
			{
				if (p is Form)
				{
					Form form = (Form)p;
					return form.MdiParent;
				}
			}
			return null;
		}
		
		private bool canShowNewPropMenu()
		{

			List<string> permittedMachines = new List<string>();
			permittedMachines.Add("workstation-1.example");
			permittedMachines.Add("workstation-2.example");
			permittedMachines.Add("workstation-3.example");
			permittedMachines.Add("workstation-4.example");
			permittedMachines.Add("workstation-5.example");
			permittedMachines.Add("workstation-6.example");

			bool machineIsOK = false;
			foreach(string name in permittedMachines)
			{
				if(Environment.MachineName.ToLower().Contains(name))
				{
					machineIsOK = true;
					break;
				}
			}

			bool envVarExists = File.Exists(Application.StartupPath + @"\TestVCEditor.txt");
			if(machineIsOK || envVarExists)
				return true;
			
			return false;
			
		}
		
		public void AddLayer(TIME.Visualisation.Layer l)
		{
			View.AddLayer(l);
		}
		
		public void RemoveLayer(Visualisation.Layer l)
		{
			View.RemoveLayer(l);
		}
		
		public void CalculateExtent()
		{
			View.CalculateExtent();
		}
		
		
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			Redraw();
		}
		
		/// <summary>
		/// Flags the ViewControl for redrawing.
		/// </summary>
		public void Redraw()
		{
			_needsRedrawing = true;
			this.Invalidate();
		}
		
		protected override void OnPaint(PaintEventArgs pe)
		{
			if(this.Width <= 0 ||this.Height <= 0) return;
			
			if(pe.ClipRectangle.Height == 0 || pe.ClipRectangle.Width == 0)
			{
				return;
			}

			if (this._backdraw == true) return;

			if (this._panImageLocked && this._offscreenBuffer != null)
			{
			
				//If the pan direction or offset is different then carry on otherwise don't do anything
				if (this._panOffset != this._panOldOffset)
				{

					using (Graphics gr = this.CreateGraphics())
					{

					Point oldLocation = this._panOldOffset;
					this._panHasDrawn = true;
					Rectangle oldRectangle = new Rectangle(oldLocation, this._offscreenBuffer.Size);
					Rectangle newRectangle = new Rectangle(this._panOffset, this._offscreenBuffer.Size);

					using (GraphicsPath gp = new GraphicsPath())
					{

					gp.AddRectangle(oldRectangle);
					gp.AddRectangle(newRectangle);

					using (SolidBrush sb = new SolidBrush(this.BackColor))
					{
						gr.FillPath(sb, gp);
					}

					gr.DrawImageUnscaled(this._offscreenBuffer, this._panOffset);
					}
					}
				}
				
				return;
			}

			if(this._offscreenBuffer == null || _needsRedrawing)
			{
				if (this._offscreenBuffer == null ||
				    this._offscreenBuffer.Width != this.Width ||
				    this._offscreenBuffer.Height != this.Height ||
				    this._offscreenBuffer.PixelFormat != PixelFormat.Format32bppArgb)
				{
					if (this._offscreenBuffer != null) this._offscreenBuffer.Dispose();
					this._offscreenBuffer = new Bitmap(this.Width, this.Height, PixelFormat.Format32bppArgb);
					
				} 
				
				if(this._backgroundBuffer == null ||
				   this._backgroundBuffer.Width != this.Width ||
				   this._backgroundBuffer.Height != this.Height)
				{
					this._backdraw = true;
					if (this._backgroundBuffer != null) this._backgroundBuffer.Dispose();
					this._backgroundBuffer = new Bitmap(this.Bounds.Width, this.Bounds.Height, pe.Graphics);
					this.DrawToBitmap(this._backgroundBuffer, new Rectangle(0, 0, this.Width, this.Height));
					this._backdraw = false;
				}
				
				this.drawBuffer();

				if(this.Canvas.NeedRedraw) 
				{
					this.Canvas.NeedRedraw = false;
					this.drawBuffer();
				}
				this._needsRedrawing = false;
			}
			
			Graphics g = pe.Graphics;
			g.DrawImageUnscaled(this._offscreenBuffer, 0, 0);

			if (!this.Enabled)
			{
				RectangleF r = g.ClipBounds;
				g.FillRectangle(new SolidBrush(Color.FromArgb(200, this.Parent.BackColor)), r);
			}

			if (this.DesignMode && this._tools.Count > 0)
			{
				float hgt = this.Font.GetHeight(g);
				Graphics vg = Graphics.FromImage(this._offscreenBuffer);
				this.ConfigureUnitSquare(vg);
				Point pt = View.PixelFor(vg, Canvas.West, Canvas.South);
				float dx = pt.X + hgt;
				float dy = pt.Y + hgt;

				Brush b = Brushes.SaddleBrown;
				g.DrawString("Associated Tools:", this.Font, Brushes.Black, dx, dy);
				foreach (ViewControlTool tool in this._tools)
				{
					dy = dy + hgt;
					g.DrawString(tool.menuName, this.Font, b, dx, dy);
				}

				//xAxisStyle
				dy = dy+hgt;
				g.DrawString("xAxisStyle: "+
				              			Canvas.XAxisStyle.Transform.GetType().Name+", "+
				              			Canvas.XAxisStyle.Ticker.GetType().Name,
				              		 this.Font, b, dx, dy);
				
				//yAxisStyle
				dy = dy+hgt;
				g.DrawString("yAxisStyle: "+
				              			Canvas.YAxisStyle.Transform.GetType().Name+", "+
				              			Canvas.YAxisStyle.Ticker.GetType().Name,
				              		 this.Font, b, dx, dy);
				
			}
		}
		
		/// <summary>
		/// Prepares the temporary offscreen buffer that will be displayed.
		/// </summary>
		public void drawBuffer()
		{
			using (Graphics offscreen = Graphics.FromImage(this._offscreenBuffer))
			{
			
			if(this.BackColor != Color.Transparent)
			{
				offscreen.Clear(this.BackColor);
			}
			else
			{
				offscreen.DrawImage(this._backgroundBuffer, 
				                    new Rectangle(0, 0, this.Width, this.Height),
				                    new Rectangle(new Point(0, 0), this.Size),
				                    GraphicsUnit.Pixel);
			}
			
			this.CalculateExtent();
			ConfigureUnitSquare(offscreen);
			draw(offscreen);
			}
		}
		
		public void drawPrint(Graphics g, int width, int height)
		{
			g.Clear(this.BackColor);
			this.CalculateExtent();
			this.View.ConfigureUnitSquare(g, width, height);
			Canvas.OverrideAspectRatio(width, height);
			this.draw(g);
		}
		
		public void drawToImage(Image img, Color imgBackColor)
		{
			using (Graphics offscreen = Graphics.FromImage(img))
			{
				offscreen.Clear(imgBackColor);
				this.CalculateExtent();
				ConfigureUnitSquare(offscreen);
				draw(offscreen);
			}
		}
		
		public void drawToImage(Image img)
		{
			drawToImage(img, this.BackColor);
		}

		public void ConfigureUnitSquare(Graphics g)
		{
			this.View.ConfigureUnitSquare(g, Width, Height);
		}
		
		public virtual void draw(Graphics g)
		{
			this.View.Draw(g);
		}
		
		
		public void Clear()
		{
			this.View.Clear();
		}

		public void removeDecorators()
		{
			Visualisation.ViewDecorator vd = null;
			while (View is Visualisation.ViewDecorator)
			{
				vd = (Visualisation.ViewDecorator)View;
				View = vd.View;
			}
			if (View is Visualisation.Canvas)
			{
				View.unsubscribe(vd);
			}
		}
		
		public void ResetExtent()
		{
			Canvas.ResetExtent();
			Redraw();
			if (extentChanged != null)
			{
				extentChanged(this, new ExtentChangedEventArgs());
			}
		}
		
		public void ZoomToFit(double w, double n, double e, double s)
		{
			Canvas.ZoomToFit(w,n,e,s);
			if (extentChanged != null)
			{
				extentChanged(this, new ExtentChangedEventArgs());
			}
		}
		
		public void UpdateAxisLabel(string label, Decorators.Position axisPosition)
		{
			try
			{
				Visualisation.ViewDecorator vd =
					(Visualisation.ViewDecorator) this.ViewContainer.View;
				while (vd != null)
				{
					if (vd.GetType() == typeof(Decorators.AxisLabel))
					{
						Decorators.AxisLabel al = (Decorators.AxisLabel)vd;
						if(al.Position == axisPosition)
						{
							al.Text = label;
							break;
						}
					}
					vd = (Visualisation.ViewDecorator)vd.View;
				}
			}
			catch (Exception)
			{
				// ignore exception...
			}
		}
		
		/// <summary>
		/// Allows the editing of the ViewControl's properties via the PropertyEditor.
		/// </summary>
		public void ShowPropertyEditorDialog()
		{
			Form editorForm = GetPropertyEditorDialog();
			editorForm.Visible = true;
		}
		
		public Form GetPropertyEditorDialog()
		{
			Form editorForm = new Form();
			editorForm.Text = "Property Editor";
			ViewEditing.VCProperties editor = new ViewEditing.VCProperties();
			editorForm.Size = editor.Size;
			editorForm.Controls.Add(editor);
			editor.Dock = DockStyle.Fill;
			editor.ViewControl = this;
			editorForm.MdiParent = this.MdiParent();
			editorForm.ShowInTaskbar = false;
			editorForm.Icon = Properties.Resources.AppIcon;
			return editorForm;
		}

		public Form GetPropertiesDialog()
		{
			if(canShowNewPropMenu())
			{
				ViewControlEditor vce = new ViewControlEditor(this);
				vce.ShowInTaskbar = false;
				return vce;
			}
			else
			{
				return GetPropertyEditorDialog();
			}

		}

		public void SaveContent()
		{
			WinUtils.InteractiveIO.Save(this.Data);
		}

		/// <summary>
		/// Puts the current offscreen buffer into the clipboard
		/// </summary>
		public void CopyToClipboard()
		{
			if(this._offscreenBuffer != null)
			{
				Clipboard.SetDataObject(this._offscreenBuffer, true);
			}
		}
		
		/// <summary>
		/// Adds a tool to the list of helpers allocated to the view
		/// control instance.
		/// </summary>
		public void addTool(ViewControlTool tool)
		{
			this._tools.Add(tool);
			tool.connect(this);
			this.ConfigureContextMenu();
			
			if(this.ViewControlToolAdded != null)
			{
				this.ViewControlToolAdded(this, new ToolEventArgs(tool));
			}
		}
		
		public void removeTool(ViewControlTool tool)
		{
			if(this._tools.Contains(tool))
			{
				this._tools.Remove(tool);
				tool.disconnect();
				MenuItem m = tool.menu;
				
				if(this.ContextMenu.MenuItems.Contains(m))
				{
					this.ContextMenu.MenuItems.Remove(m);
				}
				
				int toolCount = 0;
				foreach(ViewControlTool vt in this._tools)
				{
					if(vt.activeButton != MouseButtons.None)
					{
						toolCount++;
					}
				}
				
				if(toolCount == 0 && this.ContextMenu.MenuItems.Contains(this._exclusiveToolsBreak))
				{
					this.ContextMenu.MenuItems.Remove(this._exclusiveToolsBreak);
				}
				
				if((_tools.Count - toolCount) == 0 && this.ContextMenu.MenuItems.Contains(this._toolsBreakMenuItem))
				{
					this.ContextMenu.MenuItems.Remove(this._toolsBreakMenuItem);
				}
				
				if(this.ViewControlToolRemoved != null)
				{
					this.ViewControlToolRemoved(this, new ToolEventArgs(tool));
				}
			}
		}
		
		public bool Contains(ViewControlTool tool)
		{
			return this._tools.Contains(tool);
		}
		#endregion
	}
}
