/*
 * A WinForms user control that hosts a ViewControl and wraps its view in a chain of decorators: an
 * axis, x and y axis labels, a legend and a title. InitializeComponent builds the ViewControl
 * around a canvas and attaches zoom, pan, drag and drop tools. initViewControl then stacks the
 * decorators on top of that canvas, and the constructor finishes by overriding some of their
 * settings. Designer-visible properties forward to the decorators or to the ViewControl, and two
 * virtual hooks, onGraphColorChanged and onSuccessfulDrop, let subclasses react to a new graph
 * colour or a data drop.
 */
using System.Windows.Forms;

using TIME.Visualisation;

using System.Drawing;
using System.ComponentModel;

using TIME.Visualisation.Decorators;
using TIME.Visualisation.Decorators.AxisTickers;
using TIME.Visualisation.Decorators.AxisTransforms;

namespace TIME.Winforms
{
    //#####################################################################
    //#####################################################################
    /// <summary>
    /// This class enables a practitioner to functionality to the viewControl component
    /// such as creating a Axis and Label component.In here ViewControl component is created.
    /// </summary>
    public class AbstractViewerCtrl : UserControl
    {
        //========================================================
        // Data Members
        //========================================================

        protected TIME.Visualisation.Decorators.Axis _axis;
        protected TIME.Visualisation.Decorators.AxisLabel _axisLabelx;
        protected TIME.Visualisation.Decorators.AxisLabel _axisLabely;
        /// <summary>
        /// Starts as Black in the constructor; it is only read back by DefaultGraphColor and passed
        /// to onGraphColorChanged.
        /// </summary>
        protected Color _defaultGraphColor;
        protected TIME.Visualisation.Decorators.Legend _legend;
        protected TIME.Visualisation.Decorators.ViewTitle _title;

        private System.ComponentModel.IContainer components;

        //---------------------------------------------------------
        // Sub-controls
        //---------------------------------------------------------
        protected ViewControl _vc;
        /// <summary>
        /// All four tools are bound to _vc in InitializeComponent; zoom and drop start enabled, pan
        /// and drag start disabled.
        /// </summary>
        protected ViewControlZoomTool viewControlZoomTool1;
        protected ViewControlPanTool viewControlPanTool1;
        protected ViewControlDragTool viewControlDragTool1;
        protected ViewControlDropTool viewControlDropTool1;
        //========================================================
        // Constructor(s)
        //========================================================

        /// <summary>
        /// Constructor has no parameter. It initialise ViewContriol, _axis,_labelx,_labely,
        /// _legend,_title and _defaultGraphColor. When constructor is initialised it continues
        /// another method called "initViewControl()".
        /// </summary>
        public AbstractViewerCtrl()
        {
            // Must run before initViewControl, because initViewControl reads _vc.View and _vc only
            // exists once InitializeComponent has created it.
            InitializeComponent();

            initViewControl();

            // Assigned to the field rather than through DefaultGraphColor, so onGraphColorChanged
            // is not called while construction is still running.
            this._defaultGraphColor = Color.Black;

            // These run after initViewControl, so they override its LightGreen to WhiteSmoke
            // gradient and its Fill = false, giving a filled backwall with both ends white; a
            // subclass override of initViewControl must still create _axis or these lines fail.
            Axis.Backwall.BeginColor = Color.White;
            Axis.Backwall.EndColor = Color.White;
            Axis.Backwall.Fill = true;

            // Applied only once the axis decorator exists, to its X and Y axis styles in turn.
            AxisStyle.DecimalTicks.ApplyTo(Axis.XAxisStyle);

            AxisStyle.DecimalTicks.ApplyTo(Axis.YAxisStyle);
        }

        //========================================================
        // Properties
        //========================================================

        //--------------------------------------------------------
        // Decorator Controls
        //--------------------------------------------------------
        /// <summary>
        /// Gets the axis object
        /// </summary>
        [Browsable(false)]
        public TIME.Visualisation.Decorators.Axis Axis
        {
            get
            {
                return this._axis;
            }
        }

        /// <summary>
        /// Gets the axislabelx object
        /// </summary>
        [Browsable(false)]
        public TIME.Visualisation.Decorators.AxisLabel AxisLabelX
        {
            get
            {
                return this._axisLabelx;
            }
        }
        /// <summary>
        /// Gets the axislabely object
        /// </summary>
        [Browsable(false)]
        public TIME.Visualisation.Decorators.AxisLabel AxisLabelY
        {
            get
            {
                return this._axisLabely;
            }
        }
        /// <summary>
        /// Gets the legend object
        /// </summary>
        [Browsable(false)]
        public TIME.Visualisation.Decorators.Legend legend
        {
            get
            {
                return this._legend;
            }
        }
        /// <summary>
        /// Gets the title object
        /// </summary>
        [Browsable(false)]
        public TIME.Visualisation.Decorators.ViewTitle title
        {
            get
            {
                return this._title;
            }
        }

        [Description("Gets/Sets whether the legend decorator should be visible"),
        DefaultValue(true),
        Browsable(true)]
        /// <summary>
        /// Gets/Sets whether the legend decorator should be visible
        /// </summary>
        public bool ShowLegends
        {
            // Forwards to the legend decorator, which is null until initViewControl has run.
            get { return this.legend.Visible; }
            set { this.legend.Visible = value; }
        }

        /// <summary>
        /// The DefaultValue attributes in this group are designer metadata only; the actual
        /// starting values come from initViewControl, which sets the title and both label texts to
        /// empty strings.
        /// </summary>
        [Description("Gets/Sets the default title"),
        Browsable(true),
        DefaultValue("")]
        /// <summary>
        /// Gets/Sets the default title
        /// </summary>
        public string DefaultTitle
        {
            get { return title.Text; }
            set { title.Text = value; }
        }

        [DefaultValue(""),
        Description("Gets/Sets the default xaxis title"),
        Browsable(true)]
        /// <summary>
        /// Gets/Sets the default xaxis title
        /// </summary>
        public string DefaultXAxisText
        {
            get { return AxisLabelX.Text; }
            set { AxisLabelX.Text = value; }
        }

        [DefaultValue(""),
        Browsable(true),
        Description("Gets/Sets the default Y axis title")]
        /// <summary>
        /// Gets/Sets the default Y axis title
        /// </summary>
        public string DefaultYAxisText
        {
            get { return AxisLabelY.Text; }
            set { AxisLabelY.Text = value; }
        }

        [Description("Gets/Sets the default graph color"),
        Browsable(true)]
        /// <summary>
        /// Gets/Sets the default graph color
        /// </summary>
        public virtual Color DefaultGraphColor
        {
            get { return _defaultGraphColor; }
            set
            {
                _defaultGraphColor = value;
                // The field is updated first, so an override of onGraphColorChanged that reads
                // DefaultGraphColor sees the new colour; the base hook does nothing.
                onGraphColorChanged(this._defaultGraphColor);
            }
        }

        [Browsable(true),
        Description("Gets/Sets the default background color")]
        /// <summary>
        /// Gets/Sets the default background color
        /// </summary>
        public Color DefaultViewControlBackColor
        {
            // Reads and writes the ViewControl's own BackColor, not the axis backwall colours.
            get { return _vc.BackColor; }
            set { _vc.BackColor = value; }
        }

        [Browsable(true),
        Description("Gets/Sets the default borders, ticks, label color")]
        /// <summary>
        /// Gets/Sets the default borders, ticks, label color
        /// </summary>
        public Color BorderColors
        {
            // The getter returns only the border colour, while the setter pushes one colour to
            // five places; if tick or label colours are later changed on their own, the getter no
            // longer reflects them.
            get { return this.Axis.BorderColor; }
            set
            {
                Axis.BorderColor = value;
                Axis.TickColor = value;
                Axis.TickTextColor = value;
                this.AxisLabelX.TextColor = value;
                this.AxisLabelY.TextColor = value;
            }
        }

        /// <summary>
        /// Sends color changed event for overriden method in below
        /// </summary>
        /// <param name="newGraphColor"></param>
        protected virtual void onGraphColorChanged(Color newGraphColor)
        {}

        /// <summary>
        /// Toggles the subject event property
        /// </summary>
        /// <param name="b"></param>
        protected void silence(bool b)
        {
            // The same flag goes to all five decorators so they switch together; the canvas and
            // axis styles built in InitializeComponent are not included.
            this.Axis.silence = b;
            this.AxisLabelX.silence = b;
            this.AxisLabelY.silence = b;
            this.legend.silence = b;
            this.title.silence = b;
        }

        //========================================================
        // Initialisation Method(s)
        //========================================================

        /// <summary>
        /// Initialises the initial property object structure,such as creating a new Axis,label,
        /// legend,title decorator object and initialises updated object.it also manages the object
        /// property values.
        /// </summary>
        protected virtual void initViewControl()
        {
            //Creating and Initializing the Axis decorator
            //-----------------------------------------------------
            this._axis = new Axis(_vc.View);
            // Each decorator is built around the current _vc.View and then replaces it, so the
            // final chain is title, legend, y label, x label, axis, canvas from outermost to
            // innermost; swapping any of these create-and-assign pairs changes the nesting.
            _vc.View = Axis;

            //Creating and Initializing the AxisLabel decorator
            //-----------------------------------------------------
            this._axisLabelx = new AxisLabel(_vc.View);
            _vc.View = AxisLabelX;

            this._axisLabely = new AxisLabel(_vc.View);
            _vc.View = AxisLabelY;

            //Creating and Initializing the Legend decorator
            //-----------------------------------------------------
            this._legend = new Legend(_vc.View);
            _vc.View = legend;


            //Creating and Initializing the ViewTitle decorator
            //-----------------------------------------------------
            this._title = new ViewTitle(_vc.View);
            _vc.View = title;
            title.Text = "";

            //Setting Properties
            //-----------------------------------------------------
            Axis.Backwall.BeginColor = Color.LightGreen;
            Axis.Backwall.EndColor = Color.WhiteSmoke;
            // Fill and the gradient set here are later replaced by the constructor's white, filled
            // backwall.
            Axis.Backwall.Fill = false;
            Axis.Backwall.GradientAngle = (float)270;
            Axis.BorderColor = Color.Black;
            Axis.Constrained = true;
            Axis.DrawBorder = true;
            Axis.DrawGraticuleX = false;
            Axis.DrawGraticuleY = false;
            Axis.Font = new Font("Times New Roman", 7.0F);
            Axis.GraticuleColor = Color.Black;
            Axis.GraticuleDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            Axis.Precision = null;
            // Ticks start hidden here and are switched on again at the end of this method.
            Axis.ShowXTicks = false;
            Axis.ShowYTicks = false;
            Axis.silence = false;
            Axis.TickColor = Color.Black;
            Axis.TickTextColor = Color.Black;

            //Setting XAxisLabel properties
            //-----------------------------------------------------
            AxisLabelX.Constrained = true;
            AxisLabelX.Font = new Font("Times New Roman", 10F);
            AxisLabelX.Position = TIME.Visualisation.Decorators.Position.Bottom;
            AxisLabelX.silence = false;
            AxisLabelX.Text = "";
            AxisLabelX.TextColor = Color.Black;
            AxisLabelX.XMargin = 0F;
            AxisLabelX.YMargin = 0F;

            //Setting YAxisLabel properties
            //-----------------------------------------------------
            AxisLabelY.Constrained = true;
            AxisLabelY.Font = new Font("Times New Roman", 10F);
            AxisLabelY.Position = TIME.Visualisation.Decorators.Position.Left;
            AxisLabelY.silence = false;
            AxisLabelY.Text = "";
            AxisLabelY.TextColor = Color.Black;
            AxisLabelY.XMargin = 0F;
            AxisLabelY.YMargin = 0F;

            //Setting Legend properties
            //-----------------------------------------------------
            legend.AutoFit = false;
            legend.Constrained = true;
            legend.Font = new Font("Times New Roman", 9F);
            legend.GroupBackColor = Color.BlanchedAlmond;
            legend.MaxScreenSpace = 0.5;
            legend.Position = TIME.Visualisation.Decorators.Position.Right;
            legend.ShowShadow = false;
            legend.silence = false;
            legend.TextColor = Color.Black;

            //Showing axis ticks
            //-----------------------------------------------------
            this.Axis.ShowXTicks = true;
            // These last assignments override the false values set above, so both axes end up
            // showing ticks.
            this.Axis.ShowYTicks = true;
        }

        /// <summary>
        /// Gets the ViewControl object ,which can not be modified or serialised
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ViewControl ViewControl
        {
            // Hidden from designer serialization, so a form that hosts this control does not write
            // out the inner ViewControl's settings.
            get { return this._vc; }
        }

        /// <summary>
        /// Gets the dropTool object ,which can be modified
        /// </summary>
        public ViewControlDropTool dropTool
        {
            // Returned as is, so callers can change the tool in place, for example its accepted
            // types, which InitializeComponent sets to the single entry "TIME.Core.Data, TIME".
            get { return viewControlDropTool1; }
        }

        /// <summary>
        /// Sends reference of event raised to the overriden method
        /// </summary>
        private void viewControlDropTool1_SuccessfulDrop(object sender, DataDropEventArgs ddea)
        {
            // Subscribed in InitializeComponent; it passes only the event arguments on, so
            // subclasses override onSuccessfulDrop instead of subscribing to the tool themselves.
            onSuccessfulDrop(ddea);
        }

        /// <summary>
        /// Dummy method for overriding
        /// </summary>
        protected virtual void onSuccessfulDrop(DataDropEventArgs ddea)
        {}

        protected override void Dispose(bool disposing)
        {
            // The drop handler is removed only on an explicit dispose; the null check covers a
            // dispose before InitializeComponent has assigned the tool.
            if (disposing)
            {
                // Cleanup: Stop handling drop events.
                if (this.viewControlDropTool1 != null)
                    this.viewControlDropTool1.SuccessfulDrop -=
                        new ViewControlDropTool.DropHandler(this.viewControlDropTool1_SuccessfulDrop);

                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Always runs, whether or not disposing is true, so the base control also releases
            // child controls such as _vc.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the canvas that the decorators later wrap: its X and Y axis styles each use two
        /// decimal places, a fixed ticker with a count of 5 and no transform. A ViewContainer holds
        /// the same canvas, and the tool images load from this control's resources. _vc is docked
        /// to fill, so it follows the control's 576 by 256 starting size. ResumeLayout(false) is
        /// called at the end, so no layout pass is forced here.
        /// </summary>
        private void InitializeComponent()
        {
            Canvas canvas1 = new Canvas();
            AxisStyle axisStyle1 = new AxisStyle();
            FixedTicks fixedTicks1 = new FixedTicks();
            NoTransform noTransform1 = new NoTransform();
            AxisStyle axisStyle2 = new AxisStyle();
            FixedTicks fixedTicks2 = new FixedTicks();
            NoTransform noTransform2 = new NoTransform();
            ViewContainer viewContainer1 = new ViewContainer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AbstractViewerCtrl));
            this._vc = new TIME.Winforms.ViewControl();
            this.viewControlZoomTool1 = new TIME.Winforms.ViewControlZoomTool();
            this.viewControlPanTool1 = new TIME.Winforms.ViewControlPanTool();
            this.viewControlDragTool1 = new TIME.Winforms.ViewControlDragTool();
            this.viewControlDropTool1 = new TIME.Winforms.ViewControlDropTool();
            this.SuspendLayout();
            //
            // _vc
            //
            this._vc.AllowDrop = true;
            this._vc.AllowEditing = true;
            this._vc.Cursor = System.Windows.Forms.Cursors.Cross;
            this._vc.Dock = System.Windows.Forms.DockStyle.Fill;
            this._vc.DragSource = false;
            this._vc.EnableFullScreenOption = false;
            this._vc.Location = new System.Drawing.Point(0, 0);
            this._vc.Name = "_vc";
            this._vc.PanImageLocked = false;
            this._vc.PanOffset = new System.Drawing.Point(0, 0);
            this._vc.ShowSave = false;
            this._vc.Size = new System.Drawing.Size(576, 256);
            this._vc.TabIndex = 0;
            this._vc.Text = "viewControl1";
            //
            // canvas1 
            //
            canvas1.silence = false;
            //
            // axisStyle1
            //
            axisStyle1.DecimalPlaces = 2;
            axisStyle1.silence = false;
            //
            // fixedTicks1
            //
            fixedTicks1.silence = false;
            fixedTicks1.TickCount = 5;
            axisStyle1.Ticker = fixedTicks1;
            //
            // noTransform1
            //
            noTransform1.silence = false;
            axisStyle1.Transform = noTransform1;
            canvas1.XAxisStyle = axisStyle1;
            //
            // axisStyle2
            //
            axisStyle2.DecimalPlaces = 2;
            axisStyle2.silence = false;
            //
            // fixedTicks2
            //
            fixedTicks2.silence = false;
            fixedTicks2.TickCount = 5;
            axisStyle2.Ticker = fixedTicks2;
            //
            // noTransform2
            //
            noTransform2.silence = false;
            axisStyle2.Transform = noTransform2;
            canvas1.YAxisStyle = axisStyle2;
            this._vc.View = canvas1;
            //
            // viewContainer1
            // 
            viewContainer1.silence = false;
            viewContainer1.View = canvas1;
            this._vc.ViewContainer = viewContainer1;
            this.viewControlZoomTool1.activeButton = MouseButtons.Left;
            this.viewControlZoomTool1.control = this._vc;
            this.viewControlZoomTool1.enabled = true;
            this.viewControlZoomTool1.Image = ((System.Drawing.Image)(resources.GetObject("viewControlZoomTool1.Image")));
            this.viewControlZoomTool1.menuName = "Zoom In";
            this.viewControlZoomTool1.showInMenu = true;
            this.viewControlPanTool1.activeButton = MouseButtons.Left;
            this.viewControlPanTool1.control = this._vc;
            this.viewControlPanTool1.enabled = false;
            this.viewControlPanTool1.Image = ((System.Drawing.Image)(resources.GetObject("viewControlPanTool1.Image")));
            this.viewControlPanTool1.menuName = "Pan";
            this.viewControlPanTool1.showInMenu = true;
            this.viewControlDragTool1.activeButton = System.Windows.Forms.MouseButtons.Left;
            this.viewControlDragTool1.control = this._vc;
            this.viewControlDragTool1.enabled = false;
            this.viewControlDragTool1.Image = ((System.Drawing.Image)(resources.GetObject("viewControlDragTool1.Image")));
            this.viewControlDragTool1.menuName = "Draggable";
            this.viewControlDragTool1.showInMenu = true;
            this.viewControlDropTool1.activeButton = MouseButtons.None;
            this.viewControlDropTool1.control = this._vc;
            this.viewControlDropTool1.enabled = true;
            this.viewControlDropTool1.Image = ((System.Drawing.Image)(resources.GetObject("viewControlDropTool1.Image")));
            this.viewControlDropTool1.menuName = "Allow Drop";
            this.viewControlDropTool1.showInMenu = true;
            this.viewControlDropTool1.types = new string[] {
        "TIME.Core.Data, TIME"};
            this.viewControlDropTool1.SuccessfulDrop += new TIME.Winforms.ViewControlDropTool.DropHandler(this.viewControlDropTool1_SuccessfulDrop);
            //
            // AbstractViewerCtrl
            //
            this.Controls.Add(this._vc);
            this.Name = "AbstractViewerCtrl";
            this.Size = new System.Drawing.Size(576, 256);
            this.ResumeLayout(false);

        }
    }
}
