/*
 * Shows a row of pictures by drawing them all once into a cached strip bitmap and painting that
 * strip shifted so the selected picture's centre sits at the middle of the panel, with gradient
 * masks fading both edges. The left and right buttons first play a blocking animation that slides
 * the strip toward the neighbouring picture, then change SelectedIndex, which updates the caption
 * and tooltip and raises IndexChanged. The strip is rebuilt when spacing or panel size changes, or
 * when a paint finds a different item count from the last one it saw. The nested types let the
 * designer edit items in a collection editor and save each item as a constructor call taking its
 * label and picture.
 */
namespace TIME.Winforms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;

    public class CoolList : UserControl
    {
        protected int _animationSteps;
        /// <summary>
        /// Vertical offset in pixels at which each picture is drawn inside the strip.
        /// </summary>
        protected int _imageYOffset;
        protected CoolListItemCollection _items;
        protected int _selectedIndex;
        protected Color _shadeColor;
        /// <summary>
        /// Gap in pixels between neighbouring pictures; CreateImageStrip and MiddleOfImage both add
        /// it, so the two layouts stay in step.
        /// </summary>
        protected int _spacing;
        /// <summary>
        /// Cached strip of all pictures; null means it is not built yet, and the buttons do nothing
        /// until a paint builds it.
        /// </summary>
        protected Bitmap _strip;
        /// <summary>
        /// Total slide time in milliseconds, split into 60 ms frames, so 1000 gives 16 frames.
        /// </summary>
        protected int _timeForAnimation;
        /// <summary>
        /// Item count when paint last built the strip, so items added straight through Items still
        /// trigger a rebuild.
        /// </summary>
        private int oldPicCount;
        private EventHandler indexChanged;
        private IContainer components;
        private CoolButton leftBtn;
        private Panel panel;
        private CoolButton rightBtn;
        private ToolTip toolTip1;
        private Label label;

        /// <summary>
        /// The accessors swap the delegate with a compare-exchange loop and retry if another thread
        /// changed it between the read and the swap, so no handler is lost.
        /// </summary>
        public event EventHandler IndexChanged
        {
            add
            {
                EventHandler expected;
                EventHandler current = this.indexChanged;
                do
                {
                    expected = current;
                    EventHandler updated = (EventHandler)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.indexChanged, updated, expected);
                }
                while (current != expected);
            }
            remove
            {
                EventHandler expected;
                EventHandler current = this.indexChanged;
                do
                {
                    expected = current;
                    EventHandler updated = (EventHandler)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.indexChanged, updated, expected);
                }
                while (current != expected);
            }
        }

        /// <summary>
        /// Starts with nothing selected; the strip is not built here but on the first paint.
        /// </summary>
        public CoolList()
        {
            this.InitializeComponent();
            this._selectedIndex = -1;
            this._spacing = 10;
            this._imageYOffset = 2;
            this._animationSteps = 10;
            this._timeForAnimation = 1000;
            this._shadeColor = Color.White;
            this._items = new CoolListItemCollection();
        }

        /// <summary>
        /// Content serialization makes the designer emit code that adds each item to this read-only
        /// collection instead of assigning a new one.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CoolListItemCollection Items
        {
            get
            {
                if (this._items == null)
                {
                    this._items = new CoolListItemCollection();
                }
                return this._items;
            }
        }

        public Color ShadeColor
        {
            get
            {
                return this._shadeColor;
            }
            set
            {
                this._shadeColor = value;
                this.panel.Invalidate();
            }
        }

        public int Spacing
        {
            get
            {
                return this._spacing;
            }
            // When no strip exists yet, the next paint builds it with the new spacing.
            set
            {
                this._spacing = value;
                if (this._strip != null)
                {
                    this.CreateImageStrip();
                    this.panel.Invalidate();
                }
            }
        }

        public int SelectedIndex
        {
            get
            {
                return this._selectedIndex;
            }
            // Any out-of-range value, including every value when the list is empty, becomes -1;
            // IndexChanged is raised on every set, even when the index is unchanged.
            set
            {
                this._selectedIndex = value;
                if ((this._selectedIndex < 0) || (this._selectedIndex >= this._items.Count))
                {
                    this._selectedIndex = -1;
                }
                this.SetItem(this._selectedIndex);
                this.panel.Invalidate();
                this.OnIndexChanged();
            }
        }

        public string SelectedLabel
        {
            get
            {
                if (this._selectedIndex != -1)
                {
                    return this._items[this._selectedIndex].label;
                }
                return "";
            }
        }

        public Image SelectedPic
        {
            get
            {
                if (this._selectedIndex != -1)
                {
                    return this._items[this._selectedIndex].pic;
                }
                return null;
            }
        }

        /// <summary>
        /// Rebuilds the strip at once so the new picture can be scrolled to straight away.
        /// </summary>
        public void Add(string itemLabel, Image img)
        {
            this._items.Add(new CoolListItem(itemLabel, img));
            this.CreateImageStrip();
        }

        /// <summary>
        /// Computes the strip offsets that centre the from and to pictures and moves between them
        /// in equal frames. Example: client width 100, pictures 40 wide, spacing 10: start offset
        /// is 50-70=-20, end offset is 50-120=-70, and 16 frames step by -3.125 until the last one
        /// lands on -70. Each frame is drawn off screen and then copied to the panel, and
        /// Thread.Sleep holds the UI thread for the whole slide. A time under 60 ms gives zero
        /// frames and no motion.
        /// </summary>
        protected void AnimateMove(int from, int to)
        {
            Graphics graphics = this.panel.CreateGraphics();
            int x = (this.panel.ClientRectangle.Width / 2) - this.MiddleOfImage(from);
            int endX = (this.panel.ClientRectangle.Width / 2) - this.MiddleOfImage(to);
            int frameDelay = 60;
            int frameCount = this._timeForAnimation / frameDelay;
            float step = ((float) (endX - x)) / ((float) frameCount);
            Bitmap image = new Bitmap(this.panel.ClientRectangle.Width, this.panel.ClientRectangle.Height);
            Graphics graphics2 = Graphics.FromImage(image);
            for (int i = 1; i < (frameCount + 1); i++)
            {
                graphics2.DrawImage(this._strip, x + ((int) (i * step)), 0);
                this.DrawMask(graphics2);
                graphics.DrawImage(image, 0, 0);
                Thread.Sleep(frameDelay);
            }
            graphics2.Dispose();
            image.Dispose();
            graphics.Dispose();
        }

        /// <summary>
        /// Dropping the strip makes the buttons inert until the next paint rebuilds it; setting
        /// SelectedIndex raises IndexChanged.
        /// </summary>
        public void Clear()
        {
            this._items.Clear();
            this._strip = null;
            this.SelectedIndex = -1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Angle 0 gives horizontal gradients: the left 29% of the width fades from ShadeColor to
        /// transparent and the right 31% from transparent to ShadeColor. With a width of 100 that
        /// covers 0 to 29 and 69 to 100.
        /// </summary>
        protected void DrawMask(Graphics g)
        {
            RectangleF rect = new RectangleF(0f, 0f, ((float) this.panel.ClientRectangle.Width) * 0.29f, (float) this.panel.Height);
            LinearGradientBrush brush = new LinearGradientBrush(rect, this.ShadeColor, Color.Transparent, (float) 0);
            g.FillRectangle(brush, rect);
            brush.Dispose();
            rect = new RectangleF(((float) this.panel.ClientRectangle.Width) - (((float) this.panel.ClientRectangle.Width) * 0.31f), 0f, ((float) this.panel.ClientRectangle.Width) * 0.31f, (float) this.panel.Height);
            brush = new LinearGradientBrush(rect, Color.Transparent, this.ShadeColor, (float) 0);
            g.FillRectangle(brush, rect);
            brush.Dispose();
        }

        /// <summary>
        /// Lays out the panel across the top, anchored on all sides, with the two buttons at the
        /// bottom corners and the caption between them. The button images are loaded by name from
        /// this control's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ResourceManager manager = new ResourceManager(typeof(CoolList));
            this.leftBtn = new CoolButton();
            this.rightBtn = new CoolButton();
            this.panel = new Panel();
            this.label = new Label();
            this.toolTip1 = new ToolTip(this.components);
            base.SuspendLayout();
            this.leftBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.leftBtn.BackColor = Color.Red;
            this.leftBtn.ImageActive = (Bitmap)manager.GetObject("leftBtn.ImageActive");
            this.leftBtn.ImageDisabled = null;
            this.leftBtn.ImageDown = (Bitmap)manager.GetObject("leftBtn.ImageDown");
            this.leftBtn.ImageUp = (Bitmap)manager.GetObject("leftBtn.ImageUp");
            this.leftBtn.Location = new Point(4, 0x22);
            this.leftBtn.Name = "leftBtn";
            this.leftBtn.Size = new Size(30, 0x10);
            this.leftBtn.TabIndex = 0;
            this.leftBtn.TransparentPixel = new Point(0, 0);
            this.leftBtn.Click += new EventHandler(this.leftBtn_Click);
            this.rightBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.rightBtn.BackColor = Color.Red;
            this.rightBtn.ImageActive = (Bitmap)manager.GetObject("rightBtn.ImageActive");
            this.rightBtn.ImageDisabled = null;
            this.rightBtn.ImageDown = (Bitmap)manager.GetObject("rightBtn.ImageDown");
            this.rightBtn.ImageUp = (Bitmap)manager.GetObject("rightBtn.ImageUp");
            this.rightBtn.Location = new Point(0x67, 0x22);
            this.rightBtn.Name = "rightBtn";
            this.rightBtn.Size = new Size(30, 0x10);
            this.rightBtn.TabIndex = 1;
            this.rightBtn.TransparentPixel = new Point(0x1c, 0);
            this.rightBtn.Click += new EventHandler(this.rightBtn_Click);
            this.panel.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.panel.BackColor = Color.White;
            this.panel.BorderStyle = BorderStyle.Fixed3D;
            this.panel.Name = "panel";
            this.panel.Size = new Size(0x88, 0x20);
            this.panel.TabIndex = 2;
            this.panel.Resize += new EventHandler(this.panel_Resize);
            this.panel.Paint += new PaintEventHandler(this.panel_Paint);
            this.label.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right;
            this.label.BackColor = SystemColors.Control;
            this.label.Location = new Point(0x26, 0x20);
            this.label.Name = "label";
            this.label.Size = new Size(0x3e, 0x14);
            this.label.TabIndex = 3;
            this.label.Text = "Text";
            this.label.TextAlign = ContentAlignment.MiddleCenter;
            base.Controls.AddRange(new Control[] { this.panel, this.rightBtn, this.leftBtn, this.label });
            base.Name = "CoolList";
            base.Size = new Size(0x88, 0x34);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The slide runs before the index changes because AnimateMove needs both indices; the
        /// index &gt; 0 test makes both the first item and -1 do nothing.
        /// </summary>
        private void leftBtn_Click(object sender, EventArgs e)
        {
            if ((this.SelectedIndex > 0) && (this._strip != null))
            {
                this.AnimateMove(this.SelectedIndex, this.SelectedIndex - 1);
                this.SelectedIndex--;
            }
        }

        /// <summary>
        /// Returns the x of a picture's centre inside the strip, starting after the same half-width
        /// padding that CreateImageStrip uses. Example: client width 100, pictures 40 and 30 wide,
        /// spacing 10: index 1 gives 50+40+10+15=115. An index not in the list, such as -1, returns
        /// 0.
        /// </summary>
        protected int MiddleOfImage(int index)
        {
            int left = this.panel.ClientRectangle.Width / 2;
            int i = 0;
            foreach (CoolListItem item in this._items)
            {
                Image pic = item.pic;
                if (i == index)
                {
                    return (left + (pic.Width / 2));
                }
                left += pic.Width + this._spacing;
                i++;
            }
            return 0;
        }

        /// <summary>
        /// Builds the strip lazily here, because the panel's client size is only reliable once the
        /// control is shown.
        /// </summary>
        private void panel_Paint(object sender, PaintEventArgs e)
        {
            if ((this._strip == null) || (this.oldPicCount != this._items.Count))
            {
                this.oldPicCount = this._items.Count;
                this.CreateImageStrip();
            }
            // With nothing selected no pictures are drawn, but the edge masks are still painted.
            if ((this._selectedIndex != -1) && (this._strip != null))
            {
                int x = (this.panel.ClientRectangle.Width / 2) - this.MiddleOfImage(this._selectedIndex);
                e.Graphics.DrawImage(this._strip, x, 0);
            }
            this.DrawMask(e.Graphics);
        }

        /// <summary>
        /// Width is the client width plus each picture and gap, minus the last gap, leaving half a
        /// client width of padding at each end so the first and last pictures can be centred.
        /// Example: client width 100, pictures 40 and 30, spacing 10 gives 100+50+40-10=180. Every
        /// item needs a non-null picture, since its Width is read.
        /// </summary>
        protected void CreateImageStrip()
        {
            int width = this.panel.ClientRectangle.Width;
            foreach (CoolListItem item in this._items)
            {
                Image pic = item.pic;
                width += pic.Width + this._spacing;
            }
            width -= this._spacing;
            if (this._strip != null)
            {
                this._strip.Dispose();
            }
            this._strip = new Bitmap(width, base.Height);
            Graphics graphics = Graphics.FromImage(this._strip);
            graphics.Clear(this.panel.BackColor);
            int x = this.panel.ClientRectangle.Width / 2;
            foreach (CoolListItem item2 in this._items)
            {
                Image image = item2.pic;
                graphics.DrawImage(image, x, this._imageYOffset);
                x += image.Width + this._spacing;
            }
            graphics.Dispose();
        }

        /// <summary>
        /// The end padding depends on the client width, so the strip must be rebuilt when the panel
        /// size changes.
        /// </summary>
        private void panel_Resize(object sender, EventArgs e)
        {
            if (this._strip != null)
            {
                this.CreateImageStrip();
                this.panel.Invalidate();
            }
        }

        /// <summary>
        /// Raises IndexChanged with this control as the sender.
        /// </summary>
        protected void OnIndexChanged()
        {
            if (this.indexChanged != null)
            {
                this.indexChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the item's label as the caption and its tooltip; -1 leaves both as they are.
        /// </summary>
        protected void SetItem(int index)
        {
            if (index != -1)
            {
                this.label.Text = this._items[index].label;
                this.toolTip1.SetToolTip(this.label, this._items[index].label);
            }
        }

        /// <summary>
        /// With nothing selected and items present, -1 passes the test and MiddleOfImage(-1)
        /// returns 0, so the slide starts half a client width in and ends with the first item
        /// selected.
        /// </summary>
        private void rightBtn_Click(object sender, EventArgs e)
        {
            if ((this.SelectedIndex < (this._items.Count - 1)) && (this._strip != null))
            {
                this.AnimateMove(this.SelectedIndex, this.SelectedIndex + 1);
                this.SelectedIndex++;
            }
        }

        /// <summary>
        /// The converter lets the designer write each item as a constructor call; the parameterless
        /// constructor is used when the collection editor creates new items.
        /// </summary>
        [TypeConverter(typeof(CoolListItemConverter))]
        public class CoolListItem
        {
            protected string _label;
            protected Image _pic;

            public CoolListItem()
            {
            }

            public CoolListItem(string l, Image img)
            {
                this._label = l;
                this._pic = img;
            }

            /// <summary>
            /// Hidden from property serialization because the converter's constructor call already
            /// carries the label.
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public string label
            {
                get
                {
                    return this._label;
                }
                set
                {
                    this._label = value;
                }
            }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public Image pic
            {
                get
                {
                    return this._pic;
                }
                set
                {
                    this._pic = value;
                }
            }
        }

        /// <summary>
        /// Typed list over CollectionBase; the Editor attribute opens CoolListItemCollectionEditor
        /// in the property grid.
        /// </summary>
        [Editor(typeof(CoolListItemCollectionEditor), typeof(UITypeEditor))]
        public class CoolListItemCollection : CollectionBase
        {
            public virtual CoolListItem this[int index]
            {
                get
                {
                    return (CoolListItem) this.List[index];
                }
                set
                {
                    this.List[index] = value;
                }
            }

            public void Add(CoolListItem item)
            {
                this.List.Add(item);
            }
        }

        internal class CoolListItemCollectionEditor : UITypeEditor
        {
            private CollectionEditor reusableEditor;

            /// <summary>
            /// Builds a new CollectionEditor for each edit, then calls OnComponentChanged so the
            /// designer marks the form as changed and saves the edited items.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                UITypeEditor instance = new CollectionEditor(typeof(CoolListItemCollection));
                object editedValue = instance.EditValue(context, provider, value);
                context.OnComponentChanged();
                return editedValue;
            }

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return this.Instance.GetEditStyle(context);
            }

            public override bool GetPaintValueSupported(ITypeDescriptorContext context)
            {
                return this.Instance.GetPaintValueSupported(context);
            }

            public override void PaintValue(PaintValueEventArgs e)
            {
                this.Instance.PaintValue(e);
            }

            /// <summary>
            /// Cached editor used only for edit style and painting, so those frequent calls do not
            /// create a new one each time.
            /// </summary>
            private CollectionEditor Instance
            {
                get
                {
                    if (this.reusableEditor == null)
                    {
                        this.reusableEditor = new CollectionEditor(typeof(CoolListItemCollection));
                    }
                    return this.reusableEditor;
                }
            }
        }

        public class CoolListItemConverter : TypeConverter
        {
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
            {
                if (destType == typeof(InstanceDescriptor))
                {
                    return true;
                }
                return base.CanConvertTo(context, destType);
            }

            /// <summary>
            /// Describes an item as a call to the (string, Image) constructor with its current
            /// label and picture; if that constructor were missing it falls back to the
            /// parameterless one, losing both values.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
            {
                if (destType == typeof(InstanceDescriptor))
                {
                    ConstructorInfo constructor = typeof(CoolListItem).GetConstructor(new Type[] { typeof(string), typeof(Image) });
                    if (constructor != null)
                    {
                        CoolListItem item = (CoolListItem) value;
                        return new InstanceDescriptor(constructor, new object[] { item.label, item.pic });
                    }
                    constructor = typeof(CoolListItem).GetConstructor(null);
                    return new InstanceDescriptor(constructor, new object[0]);
                }
                return base.ConvertTo(context, culture, value, destType);
            }
        }
    }
}
