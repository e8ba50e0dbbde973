/*
 * Turns a WinForms Button into an image-shaped button: each paint renders the current state image
 * into a control-sized bitmap, samples a background colour at TransparentPixel, and clips the
 * window Region to the pixels that differ from it. Mouse handlers swap the Image property between
 * the up, down and mouse-over images, and the Enabled setter swaps in the disabled image. OnPaint
 * then draws the image, or a placeholder or fill, and the text. CoolToggleButton layers a checked
 * state on top by forcing its checked image in just before the base paint runs.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace TIME.Winforms
{
    #region Cool Button
    /// <summary>
    /// Cool Button is a button control that does not have a boxy shape to it.  
    /// The button's edges are be defined by the colors in the given images.  
    /// CoolButton supports AutoSize, Text Alignment, Adjustable padding, ImageSizeMode.
    /// Normal, Stretch, AutoSize, CenterImage and Zoom the image are all supported.
    /// </summary>
    [ToolboxBitmap(typeof(CoolButton), "Resources.CoolButton.bmp")]
    public class CoolButton : Button
    {
        #region Constructors

        /// <summary>
        /// Starts with no caption and no image, so OnPaint shows the "No Image" placeholder until
        /// an image is set; the background sample point defaults to the top-left pixel.
        /// </summary>
        public CoolButton()
        {
            this.Text = string.Empty;
            this.Image = null;
            _transparentPoint = new Point(0, 0);
        }

        #endregion

        #region Public Properties
        [
        DefaultValue(PictureBoxSizeMode.StretchImage),
        Description("The ImageLayout used by the CoolButton"),
        Browsable(true)
        ]
        public PictureBoxSizeMode ImageSizeMode
        {
            get { return (_imageSizeMode); }
            // Invalidating is enough to reshape the button, because OnPaint rebuilds the region
            // from the image as drawn in the current size mode.
            set { _imageSizeMode = value; this.Invalidate(); }
        }


        [
        DefaultValue(false),
        Browsable(true),
        Description("Does the shape of the button change for each different image.")
        ]
        public bool ChangingShape
        {
            // When true, every assignment through the Image property marks the region for
            // rebuilding, not only a new ImageUp.
            get { return (_changingShape); }
            set { _changingShape = value; }
        }


        [
        Description("The Image to use when the button is up."),
        Browsable(true)
        ]
        public Image ImageUp
        {
            get { return ( _upImage ); }
            set
            {
                // The up image defines the resting shape, so the region is marked for rebuilding.
                _upImage = value;
                _needToSetRegion = true;
                this.Invalidate();
            }
        }


        [
        Browsable(true),
        Description("The Image to use when the button is being pressed.")
        ]
        public Image ImageDown
        {
            get { return ( _downImage ); }
                set { _downImage = value; this.Invalidate(); }
        }


        [
        Description("The Image to use when the mouse is over the button."),
        Browsable(true)
        ]
        public Image ImageActive
        {
            get { return ( _mouseOverImage ); }
            set { _mouseOverImage = value; this.Invalidate(); }
        }


        [
        Description("The Image to use when the control is disabled."),
        Browsable(true)
        ]
        public Image ImageDisabled
        {
            get { return ( _disabledImage ); }
            set { _disabledImage = value; this.Invalidate(); }
        }


        [
        Description("The pixel to use as a Transparent Color."),
        Browsable(true)
        ]
        public Point TransparentPixel
        {
            get { return ( _transparentPoint ); }
            set
            {
                // The point is stored as given; SetRegion clamps the stored field to the control
                // bounds, so a later read can return a corrected value.
                _transparentPoint = value;

                // With no up image there is no shape to rebuild.
                if (_upImage != null)
                        _needToSetRegion = true;

                this.Invalidate();
            }
        }

        /// <summary>Gets or sets a value indicating whether the control can respond to user interaction.</summary>
        /// <returns>true if the control can respond to user interaction; otherwise, false. The default is true.</returns>
        [Browsable(true)]
        public new bool Enabled
        {
            get { return ( base.Enabled ); }
            set
            {
                // Because this hides rather than overrides Button.Enabled, code that sets Enabled
                // through a Button or Control reference bypasses this image swap.
                if (Enabled != value)
                {
                    base.Enabled = value;
                    
                    // The swap goes through the Image property, so it also marks the region when
                    // ChangingShape is set.
                    if ( Enabled )
                        Image = _upImage;
                    else
                        Image = _disabledImage;

                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// OnPaint here draws its own content, so image-list, background, flat-style and
        /// image-alignment settings are hidden from the designer.
        /// </summary>
        [Browsable(false)]
        public new int ImageIndex
        {
            get { return ( base.ImageIndex ); }
            set { base.ImageIndex = value; }
        }

        [Browsable(false)]
        public new Image Image
        {
            get { return ( base.Image ); }
            set
            {
                // Only the dirty flag changes here; the region itself is recomputed during
                // OnPaint.
                if (ChangingShape == true)
                    _needToSetRegion = true;

                base.Image = value;
            }
        }

        [Browsable(false)]
        public new ImageList ImageList
        {
            get { return ( base.ImageList ); }
            set { base.ImageList = value; }
        }

        [Browsable(false)]
        public override Image BackgroundImage
        {
            get { return ( base.BackgroundImage ); }
            set { base.BackgroundImage = value; }
        }

        [Browsable(false)]
        public new FlatStyle FlatStyle
        {
            get { return ( base.FlatStyle ); }
            set { base.FlatStyle = value; }
        }

        [Browsable(false)]
        public new ContentAlignment ImageAlign
        {
            get { return ( base.ImageAlign ); }
            set { base.ImageAlign = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>Restricts the window region to non-transparent areas of the image.</summary>
        /// <param name="image">The Image that defines the shape of the button.</param>
        protected void SetRegion( Image image )
        {
            // Only Bitmap images can be scanned pixel by pixel; any other Image leaves the current
            // Region and flags untouched.
            if (image is Bitmap)
            {
                GraphicsPath path = new GraphicsPath();
                Bitmap bmp = (Bitmap)image;

                // Clamping uses the control's size, which matches the bitmap when called from
                // GetImageRegion, since that bitmap is created at Width by Height.
                if (_transparentPoint.X > this.Width - 1)
                    _transparentPoint.X = this.Width - 1;
                if (_transparentPoint.X < 0)
                    _transparentPoint.X = 0;

                if (_transparentPoint.Y > this.Height - 1)
                    _transparentPoint.Y = this.Height - 1;
                if (_transparentPoint.Y < 0)
                    _transparentPoint.Y = 0;

                Color backcolor = bmp.GetPixel( _transparentPoint.X, _transparentPoint.Y );

                // Each row is split into runs of non-background pixels, and each run becomes a
                // one-pixel-tall rectangle. For a row B X X B X, the run at x 1–2 closes at x 3 as
                // a rectangle at 1 with width 2, and the run at x 4 is closed after the loop.
                for (int y = 0; y < bmp.Height; y++)
                {
                    int startX   = 0;
                    int currentX = 0;

                    for (currentX = 0; currentX < bmp.Width; currentX++)
                    {
                        Color curColor = bmp.GetPixel( currentX, y );

                        if (curColor != backcolor )
                            startX++;
                        else if (startX > 0)
                        {
                            // currentX minus the run length gives the run's first pixel, because
                            // currentX is already past the run.
                            path.AddRectangle( new Rectangle( currentX - startX, y, startX, 1 ) );
                            startX = 0;
                        }
                    }

                    // A run that reaches the right edge has no following background pixel to close
                    // it, so it is flushed here using currentX equal to the bitmap width.
                    if (startX > 0)
                    {
                        path.AddRectangle( new Rectangle( currentX - startX, y, startX, 1 ) );
                        startX = 0;
                    }
                }

                // The whole window is replaced by the union of the row rectangles; clicks and
                // painting outside it no longer reach the control.
                this.Region = new Region( path );
                path.Dispose();

                _needToSetRegion = false;
                regionInitialised = true;
            }
        }
        #endregion

        #region Events Called
        protected override void OnMouseEnter(EventArgs e)
        {
            // Without a mouse-over image, the current image stays as it is.
            if (  _mouseOverImage != null )
                this.Image = _mouseOverImage;

            base.OnMouseEnter(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button shows the pressed image, matching the left-button check in
            // OnMouseMove.
            if (e.Button == ( MouseButtons.Left ) && _downImage != null)
                this.Image = _downImage;

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While the left button is held, the pressed image follows the pointer: it shows
            // inside the shaped region and reverts to the up image when dragged outside. With no
            // Region set, the up image is used.
            if (( Control.MouseButtons & MouseButtons.Left ) != 0)
            {
                if (this.Region != null && this.Region.IsVisible( ( float )e.X, ( float )e.Y ) == true)
                {
                    if (Image != _downImage)
                        Image = _downImage;
                }
                else if (Image != _upImage)
                    Image = _upImage;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The pointer is still over the button on release, so the mouse-over image is
            // preferred, with the up image as a fallback.
            if (e.Button == ( MouseButtons.Left ) && _mouseOverImage != null)
                this.Image = _mouseOverImage;
            else if (e.Button == ( MouseButtons.Left ) && _upImage != null)
                this.Image = _upImage;

            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (_upImage != null)
                this.Image = _upImage;

            base.OnMouseLeave(e);
        }

        /// <summary>Override the OnPaint to draw the image.</summary>
        /// <param name="pevent">The PaintEventArgs.</param>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Only the background is painted from the base class; Button's own face and text
            // drawing are replaced below.
            base.OnPaintBackground( pevent );

            // The region is rebuilt on every paint from the image currently shown, or from ImageUp
            // if none, so the shape tracks state and size changes.
            if (this.Image != null)
                GetImageRegion( this.Image );
            else if (ImageUp != null)
                GetImageRegion( ImageUp );

            if (Enabled == true)
            {
                // Filling with BackColor covers the area inside the region before the image is
                // drawn over it.
                SolidBrush solidBrush = new SolidBrush( this.BackColor );

                  pevent.Graphics.FillRectangle( solidBrush, this.ClientRectangle );
                  solidBrush.Dispose();

                  // The placeholder text appears only when there is no image at all and no
                  // caption.
                  if (Image != null)
                    DrawImage( pevent.Graphics, Image, 0, 0, this.Width, this.Height );
                  else if (_upImage != null)
                    DrawImage( pevent.Graphics, _upImage, 0, 0, this.Width, this.Height );
                  else if (this.Text == String.Empty)
                    pevent.Graphics.DrawString( "No Image", this.Font, SystemBrushes.ControlText, 0, 0 );

                if (this.Text != String.Empty)
                    DrawText( pevent.Graphics );
            }
            else
            {
                // When disabled without a disabled image, the whole client area is filled with the
                // dark system colour instead.
                if (_disabledImage != null)
                    DrawImage( pevent.Graphics, _disabledImage, 0, 0, this.Width, this.Height );
                else
                    pevent.Graphics.FillRectangle( SystemBrushes.ControlDark, this.ClientRectangle );

                if (this.Text != String.Empty)
                    DrawText( pevent.Graphics );
            }
        }
        #endregion

        #region Private Functions
        protected void DrawImage( Graphics g, Image image, int x, int y, int width, int height )
        {
            // The work is done on a copy so that MakeTransparent does not alter the caller's
            // image; the copy is disposed at the end.
            Bitmap imageCopy = new Bitmap( image );
            // The sample point is clamped into the copy's bounds, so a TransparentPixel larger
            // than a small image still reads an edge pixel.
            Color backColor = imageCopy.GetPixel( Math.Min( Math.Max( TransparentPixel.X, 0 ), imageCopy.Width - 1 ), Math.Min( Math.Max( TransparentPixel.Y, 0 ), imageCopy.Height - 1 ) );

            imageCopy.MakeTransparent( backColor );

            switch (ImageSizeMode)
            {
                // AutoSize resizes the control to the image, then still draws into the width and
                // height passed in.
                case PictureBoxSizeMode.AutoSize:
                    this.Width = image.Width;
                    this.Height = image.Height;

                    g.DrawImage( imageCopy, x, y, width, height );
                    break;
                case PictureBoxSizeMode.CenterImage:
                    // Centring uses the image's own size; an image larger than the target gets
                    // negative offsets and is cropped on both sides.
                    g.DrawImage( imageCopy, ( width - image.Width ) / 2, ( height - image.Height ) / 2 );
                    break;
                case PictureBoxSizeMode.Normal:
                    g.DrawImageUnscaled( imageCopy, x, y );
                    break;
                case PictureBoxSizeMode.StretchImage:
                    g.DrawImage( imageCopy, x, y, width, height );
                    break;
                case PictureBoxSizeMode.Zoom:
                    // Zoom keeps the aspect ratio. For a 100x50 image in 80x80, imageRatio is 0.5
                    // and targetRatio is 1, so the width-bound branch gives 80x40 at y 20. In
                    // 200x50, targetRatio is 0.25, so the height-bound default gives 100x50 at x
                    // 50.
                    double imageRatio = ( double )image.Height / ( double )image.Width;
                    double targetRatio = ( double )height / ( double )width;

                    int width1 = ( int )( height / imageRatio );
                    int height1 = height;

                    int x1 = x + ( width - width1 ) / 2;
                    int y1 = y;

                    // A taller target than the image means width is the limit, so the image fills
                    // the width and is centred vertically.
                    if (targetRatio > imageRatio)
                    {
                        width1 = width;
                        height1 = ( int )( width * imageRatio );
                        x1 = x;
                        y1 = y + ( height - height1 ) / 2;
                    }

                    g.DrawImage( imageCopy, x1, y1, width1, height1 );

                    break;
                default:
                    g.DrawImage( imageCopy, x, y, width, height );
                    break;
            }

            imageCopy.Dispose();
        }

        protected void DrawText( Graphics g )
        {
            // calculate the position for the text
            float textLocationX = 0;
            float textLocationY = 0;
            // MeasureString sizes the caption with this font, so the alignment cases below can
            // place it. For example, a 40-wide text in a 100-wide button centres at x 30.
            SizeF textSize = g.MeasureString( this.Text, this.Font );
            Brush brush;

            switch (TextAlign)
            {
                // The centred axes ignore Padding; the edge-aligned axes inset by the matching
                // Padding side.
                case ContentAlignment.BottomCenter:
                    textLocationX = ( this.Width - textSize.Width ) / 2;
                    textLocationY = this.Height - textSize.Height - Padding.Bottom;
                    break;
                case ContentAlignment.BottomLeft:
                    textLocationX = Padding.Left;
                    textLocationY = this.Height - textSize.Height - Padding.Bottom;
                    break;
                case ContentAlignment.BottomRight:
                    textLocationX = this.Width - textSize.Width - Padding.Right;
                    textLocationY = this.Height - textSize.Height - Padding.Bottom;
                    break;
                case ContentAlignment.MiddleCenter:
                    textLocationX = ( this.Width - textSize.Width ) / 2;
                    textLocationY = ( this.Height - textSize.Height ) / 2;
                    break;
                case ContentAlignment.MiddleLeft:
                    textLocationX = Padding.Left;
                    textLocationY = ( this.Height - textSize.Height ) / 2;
                    break;
                case ContentAlignment.MiddleRight:
                    textLocationX = this.Width - textSize.Width - Padding.Right;
                    textLocationY = ( this.Height - textSize.Height ) / 2;
                    break;
                case ContentAlignment.TopCenter:
                    textLocationX = ( this.Width - textSize.Width ) / 2;
                    textLocationY = Padding.Top;
                    break;
                case ContentAlignment.TopLeft:
                    textLocationX = Padding.Left;
                    textLocationY = Padding.Top;
                    break;
                case ContentAlignment.TopRight:
                    textLocationX = this.Width - textSize.Width - Padding.Right;
                    textLocationY = Padding.Top;
                    break;
                default:
                    textLocationX = ( this.Width - textSize.Width ) / 2;
                    textLocationY = ( this.Height - textSize.Height ) / 2;
                    break;
            }

            // Only the SolidBrush created here is disposed; SystemBrushes.GrayText is a shared
            // system brush and is left alone.
            if (Enabled==true)
                brush = new SolidBrush( this.ForeColor );
            else
                brush = SystemBrushes.GrayText;

            g.DrawString( this.Text, this.Font, brush, textLocationX, textLocationY );

            if (Enabled==true)
                brush.Dispose();
        }

        /// <summary>Sets the button region from the given image.</summary>
        /// <param name="image">The Image.</param>
        protected void GetImageRegion( Image image )
        {
            // The image is rendered at control size with the same DrawImage path used for
            // painting, so the region matches exactly what appears on screen, including size mode,
            // scaling and the transparent background.
            Bitmap bitmap = new Bitmap( this.Width, this.Height );
            Graphics graph = Graphics.FromImage( bitmap );

            // Clearing to transparent makes uncovered areas (for example, around a centred or
            // zoomed image) read as transparent pixels rather than an undefined colour.
            using (SolidBrush clearBrush = new SolidBrush( Color.Transparent ))
                graph.FillRectangle( clearBrush, new Rectangle( 0, 0, this.Width, this.Height ) );
            DrawImage( graph, image, 0, 0, this.Width, this.Height );

            Color backgroundColor = bitmap.GetPixel( TransparentPixel.X, TransparentPixel.Y );

            SetRegion( bitmap );

            graph.Dispose();
            bitmap.Dispose();
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Set through ChangingShape; when true, any Image change marks the region dirty.
        /// </summary>
        protected bool _changingShape;
        protected Image _disabledImage;
        protected Image _downImage;
        protected PictureBoxSizeMode _imageSizeMode;
        protected Image _mouseOverImage;
        /// <summary>
        /// Set by ImageUp, TransparentPixel (when an up image exists) and Image (when ChangingShape
        /// is on); cleared by SetRegion.
        /// </summary>
        protected Boolean _needToSetRegion;
        protected Point _transparentPoint;
        protected Image _upImage;
        /// <summary>
        /// Set by SetRegion once a region has been built.
        /// </summary>
        protected Boolean regionInitialised;
        #endregion
    }
    #endregion

    #region Cool Toggle Button
    /// <summary>
    /// Cool Toggle Button that derives from the Cool Button which in turn is derived
    /// from normal Buttons in the .NET Forms library.
    /// </summary>
    /// <see cref="CoolButton"/>
    public class CoolToggleButton : CoolButton
    {
        public CoolToggleButton()
        {
        }

        [
        DefaultValue(false),
        Description("Is the button state pushed in or popped out."),
        Browsable(true)
        ]
        public Boolean IsChecked
        {
            // Unchecking restores the up or disabled image immediately. Checking only stores the
            // flag, and the checked image is applied in OnPaint.
            get { return (_isChecked); }
            set
            {
                _isChecked = value;

                if (value == false)
                {
                    if (Enabled == true)
                        Image = _upImage;
                    else
                        Image = _disabledImage;
                }
                    

                this.Invalidate();
            }
        }

        [
        Browsable(true),
        Description("The Image to use when the button is checked.")
        ]
        public Image ImageChecked
        {
            get { return(_checkedImage); }
            set { _checkedImage = value;this.Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Setting Image before the base paint makes both the region and the drawn face use the
            // checked image. If ImageChecked is null, Image becomes null, and the base paint falls
            // back to ImageUp.
            if (IsChecked)
                Image = ImageChecked;
            base.OnPaint(pevent);
        }

        #region Private Fields
        protected Image _checkedImage;
        /// <summary>
        /// The toggle state read by OnPaint. Setting it to false also resets Image to the up or
        /// disabled image.
        /// </summary>
        protected Boolean _isChecked;
        #endregion
    }
    #endregion
}
