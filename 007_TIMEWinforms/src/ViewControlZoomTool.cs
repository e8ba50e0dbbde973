/*
 * Adds zooming to a view control on top of the pan tool's mouse handling. Dragging draws a
 * rubber-band box. On release the view either zooms into the box or zooms out so the current view
 * shrinks into it, and Ctrl or the ZoomBehaviour setting chooses the direction. A plain click in
 * ZoomIn or ZoomOut mode zooms around the point by ZoomFactor, and the wheel zooms around an
 * anchor point when AllowZoomScroll is on. Every zoom goes through NewZoom, which first pushes the
 * current extent onto a bounded undo list and clears the redo list, while Undo and Redo swap
 * extents between the two lists.
 */
namespace TIME.Winforms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using TIME.DataTypes;
    using TIME.Visualisation;
    using TIME.Winforms.ViewControlTools;

    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(ViewControlZoomTool), "Resources.ViewControlZoominTool.bmp")]
    public class ViewControlZoomTool : ViewControlPanTool
    {
        #region constants

        /// <summary>
        /// The mouse must move more than this many pixels on both axes before a wheel zoom-in picks
        /// a new anchor point.
        /// </summary>
        private const int mouseNudgeThreshold = 10;
        /// <summary>
        /// The undo and redo lists each hold at most this many extents, and the oldest is dropped
        /// when a list is full.
        /// </summary>
        public const int UNDO_REDO_CAPACITY = 15;

        #endregion

        #region fields

        private bool _allowZoomScroll;
        private bool _dontzoom;
        /// <summary>
        /// Extents are stored as West, North, East, South, the order in which ZoomToFit is called
        /// with them.
        /// </summary>
        protected List<double[]> _redos;
        protected List<double[]> _undos;
        private double _zoomfactor;
        /// <summary>
        /// Tracks the Ctrl key between KeyDown and KeyUp. While it is held, a drag in ZoomInAndOut
        /// mode zooms out.
        /// </summary>
        protected bool ControlDown;
        /// <summary>
        /// Anchor for wheel zooming. Once set, it is kept until a zoom-in wheel event arrives more
        /// than the threshold away on both axes.
        /// </summary>
        private Coordinate mouseWheelZoomCoordinate;
        private Point previousMousePosition;
        protected Cursor ZoomInCursor;
        /// <summary>
        /// Set during a drag to mark it as a box zoom, and cleared again in mouseUp.
        /// </summary>
        protected bool ZoomingIn;
        protected bool ZoomingOut;
        protected Cursor ZoomOutCursor;

        #endregion

        public ViewControlZoomTool()
        {
            menuName = "Zoom";

            Assembly assembly = Assembly.GetAssembly(typeof(ViewControlZoomTool));
            Stream str = assembly.GetManifestResourceStream("TIME.Winforms.Resources.MagnifyIn.CUR");
            // If a cursor resource is missing, the matching cursor field stays null.
            if (str != null)
            {
                ZoomInCursor = new Cursor(str);
            }

            str = assembly.GetManifestResourceStream("TIME.Winforms.Resources.MagnifyOut.CUR");
            if (str != null)
            {
                ZoomOutCursor = new Cursor(str);
            }

            _cursor = Cursors.Cross;

            ZoomBehaviour = ZoomType.ZoomInAndOut;
            ZoomFactor = 1.25;

            _undos = new List<double[]>(UNDO_REDO_CAPACITY);
            _redos = new List<double[]>(UNDO_REDO_CAPACITY);
        }

        [DefaultValue(ZoomType.ZoomInAndOut)]
        public ZoomType ZoomBehaviour { get; set; }

        [DefaultValue(false)]
        public bool AllowZoomScroll
        {
            get
            {
                return _allowZoomScroll;
            }

            set
            {
                _allowZoomScroll = value;
                // When the tool is not attached yet, hookup subscribes later. The handler is
                // removed first so that setting true twice does not subscribe it twice.
                if (control != null)
                {
                    control.MouseWheel -= OnMouseWheel;
                    if (AllowZoomScroll)
                    {
                        control.MouseWheel += OnMouseWheel;
                    }
                }
            }
        }

        [Description("The zoom factor to use for 1 click zooming")]
        [DefaultValue(1.25)]
        public double ZoomFactor
        {
            get
            {
                return _zoomfactor;
            }

            set
            {
                _zoomfactor = value;
            }
        }

        public bool CanUndo
        {
            get
            {
                return _undos.Count > 0;
            }
        }

        public bool CanRedo
        {
            get
            {
                return _redos.Count > 0;
            }
        }

        protected override void hookup()
        {
            base.hookup();
            control.KeyUp += control_KeyUp;
            if (AllowZoomScroll)
            {
                control.MouseWheel += OnMouseWheel;
            }
        }

        public override void detach()
        {
            base.detach();
            control.KeyUp -= control_KeyUp;
            // Removed unconditionally, since removing a handler that was never added has no
            // effect.
            control.MouseWheel -= OnMouseWheel;
        }

        /// <summary>
        /// Handles the MouseWheel event of the control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        private void OnMouseWheel(object sender, MouseEventArgs e)
        {
            ZoomType sign = e.Delta > 0 ? ZoomType.ZoomIn : ZoomType.ZoomOut;
            // The first wheel event fixes the anchor at the pointer.
            if (mouseWheelZoomCoordinate == null)
            {
                previousMousePosition = new Point(e.X, e.Y);
                mouseWheelZoomCoordinate = control.worldCoordinate(e.X, e.Y);
            }
            else if ((sign == ZoomType.ZoomIn) && (Math.Abs(previousMousePosition.X - e.X) > mouseNudgeThreshold)
                     && (Math.Abs(previousMousePosition.Y - e.Y) > mouseNudgeThreshold))
            {
                previousMousePosition = new Point(e.X, e.Y);
                mouseWheelZoomCoordinate = control.worldCoordinate(e.X, e.Y);
            }

            // A notch of 120 gives 1.2. Zooming out widens the view by 1.2, and zooming in uses
            // 1/1.2, about 0.83, so the view shrinks.
            double zoomAmount = Math.Abs(e.Delta * 0.01);
            if (sign == ZoomType.ZoomIn)
            {
                zoomAmount = 1 / zoomAmount;
            }

                // with ZoomIn being mouse wheel away from you, must invert zoomAmount
            ZoomPoint(mouseWheelZoomCoordinate, zoomAmount);
        }

        protected override Image DefaultImage()
        {
            return Properties.Resources.zoom_in;
        }

        /// <summary>
        /// Handles the MouseMove event of the control control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        protected override void mouseMove(object sender, MouseEventArgs e)
        {
            Point beginPoint = start;
            ZoomType prevBehaviour = ZoomBehaviour;
            if (active && ((Control.MouseButtons & activeButton) != 0))
            {
                // x and y give the top-left corner of the box and width and height its size,
                // whichever way the drag goes.
                int y = e.Y < beginPoint.Y ? e.Y : beginPoint.Y;
                int height = Math.Abs(e.Y - beginPoint.Y);
            
                int x = e.X < beginPoint.X ? e.X : beginPoint.X;
                int width = Math.Abs(e.X - beginPoint.X);

                // In gesture mode, dragging upward zooms out and dragging downward zooms in. The
                // override lasts only for this event and is restored below.
                if (ZoomBehaviour == ZoomType.GestureZoom)
                {
                    if (e.Y < beginPoint.Y)
                    {
                        ZoomBehaviour = ZoomType.ZoomOut;
                    }
                    else
                    {
                        ZoomBehaviour = ZoomType.ZoomIn;
                    }
                }

                // The drag zooms in unless Ctrl is held or the mode is ZoomOut. An explicit ZoomIn
                // mode wins over Ctrl, and every other case zooms out.
                if ((!ControlDown && (ZoomBehaviour != ZoomType.ZoomOut)) || (ZoomBehaviour == ZoomType.ZoomIn))
                {
                    ZoomingIn = true;
                    control.Cursor = ZoomInCursor;
                }
                else if ((ControlDown && (ZoomBehaviour != ZoomType.ZoomIn)) || (ZoomBehaviour == ZoomType.ZoomOut))
                {
                    ZoomingOut = true;
                    control.Cursor = ZoomOutCursor;
                }

                drawReversibleRectangle(x, y, width, height);
                ZoomBehaviour = prevBehaviour;
            }
        }

        protected override void mouseUp(object sender, MouseEventArgs e)
        {
            // When _dontzoom is set, one mouse-up is swallowed and the flag is cleared.
            if (_dontzoom)
            {
                _dontzoom = false;
                return;
            }

            Point beginPoint = start;
            Coordinate newPoint = control.worldCoordinate(e.X, e.Y);
            Coordinate beginPointCoord = control.worldCoordinate(beginPoint.X, beginPoint.Y);

            // for zooming, doesn't matter which mousebutton, but want the one they started with to end
            if (activeButton == e.Button)
            {
                // With no drag, ZoomingIn and ZoomingOut are still false, so a click zooms around
                // the release point. ZoomInAndOut mode does nothing on a plain click.
                if (!ZoomingIn && (ZoomBehaviour == ZoomType.ZoomIn))
                {
                    ZoomPoint(newPoint);
                }
                else if (!ZoomingOut && (ZoomBehaviour == ZoomType.ZoomOut))
                {
                    ZoomPoint(newPoint);
                }
            }

            if (activeButton == e.Button && ZoomingIn)
            {
                ZoomingIn = false;
                // Clearing active ends the drag, so later mouse moves stop drawing the box.
                active = false;
                eraseOldRectangle();
                // Swaps the coordinates so that begin is the north-west corner and end the
                // south-east, whichever way the box was drawn.
                rectangleDirectionCorrection(beginPointCoord, newPoint);
                double dy = beginPointCoord.N - newPoint.N;
                double dx = newPoint.E - beginPointCoord.E;
                // A box with zero width or height, such as a click without dragging, does not
                // zoom.
                if (dx > 0 && dy != 0)
                {
                    NewZoom(beginPointCoord.E, beginPointCoord.N, newPoint.E, newPoint.N);
                }
            }
            else if (activeButton == e.Button && ZoomingOut)
            {
                ZoomingOut = false;
                Canvas canvas = control.Canvas;
                active = false;
                eraseOldRectangle();
                rectangleDirectionCorrection(beginPointCoord, newPoint);
                double dy = beginPointCoord.N - newPoint.N;
                double dx = newPoint.E - beginPointCoord.E;
                // The current view shrinks into the box. With view West 0, East 100 and a box from
                // 25 to 50, ratioX is 4, west becomes 0 - 25 * 4 = -100 and east becomes 100 + 50
                // * 4 = 300, so the view widens fourfold. ratioY scales the vertical edges.
                double ratioX = (canvas.ViewEast - canvas.ViewWest) / dx;
                double ratioY = (canvas.ViewNorth - canvas.ViewSouth) / dy;
                double west = canvas.ViewWest - ((beginPointCoord.E - canvas.ViewWest) * ratioX);
                double east = canvas.ViewEast + ((canvas.ViewEast - newPoint.E) * ratioX);
                double south = canvas.ViewSouth - ((newPoint.N - canvas.ViewSouth) * ratioY);
                double north = canvas.ViewNorth + ((canvas.ViewNorth - beginPointCoord.N) * ratioY);

                if (dx > 0 && dy != 0)
                {
                    NewZoom(west, north, east, south);
                }
            }

            // Restores the tool's cross cursor after any zoom cursor set during the drag.
            control.Cursor = _cursor;
        }

        /// <summary>
        /// Sets the custom menu items.
        /// </summary>
        public override void setCustomMenuItems()
        {
            if (ZoomBehaviour == ZoomType.ZoomInAndOut)
            {
                // The item runs doubleClick, so it pushes the current extent and then resets to
                // the full extent.
                control.ContextMenu.MenuItems.Add("Undo Zoom", doubleClick);
            }
        }

        /// <summary>
        /// Resets the zoom to full extent.
        /// </summary>
        protected override void doubleClick(object sender, EventArgs e)
        {
            // Pushed first so that Undo can return to the extent shown before the reset. This also
            // clears the redo list.
            AddCoordinatesToStack();
            control.ResetExtent();
        }

        private void AddCoordinatesToStack()
        {
            var currentArray = new[]
                                   {
                                       control.Canvas.West, control.Canvas.North, control.Canvas.East,
                                       control.Canvas.South
                                   };
            if (_undos.Count >= UNDO_REDO_CAPACITY)
            {
                _undos.RemoveAt(0);
            }

            _undos.Add(currentArray);
            // A new zoom starts a new line of history, so the older redos no longer apply.
            _redos.Clear();
        }

        /// <summary>
        /// Rectangles the direction correction.
        /// </summary>
        /// <param name="begin">The begin.</param>
        /// <param name="end">The end.</param>
        public void rectangleDirectionCorrection(Coordinate begin, Coordinate end)
        {
            // begin and end are changed in place, so the caller's coordinates come back corrected.
            // North is the view's north: where the view's north value is below its south (a depth
            // axis growing downward), begin takes the smaller value, so a zoom keeps the orientation.
            var hold = new Coordinate();
            bool northUp = control == null || control.Canvas.ViewNorth >= control.Canvas.ViewSouth;
            if ((end.N > begin.N) == northUp)
            {
                hold.N = end.N;
                end.N = begin.N;
                begin.N = hold.N;
            }

            if (end.E < begin.E)
            {
                hold.E = end.E;
                end.E = begin.E;
                begin.E = hold.E;
            }
        }

        protected override void Control_KeyDown(object sender, KeyEventArgs e)
        {
            // Base handling runs first. Ctrl is only tracked here, and it is cleared in
            // control_KeyUp, which hookup attaches.
            base.Control_KeyDown(sender, e);
            if (e.KeyCode == Keys.ControlKey)
            {
                ControlDown = true;
            }
        }

        private void control_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                ControlDown = false;
            }
        }

        /// <summary>
        /// Zooms using the control.ZoomFactor
        /// </summary>
        /// <param name="c">The coordinate of the view to zoom in on</param>
        public void ZoomPoint(Coordinate c)
        {
            double factor = _zoomfactor;
            // With the default 1.25, ZoomOut and ZoomInAndOut widen the view by 1.25, and ZoomIn
            // uses 0.8.
            if (ZoomBehaviour == ZoomType.ZoomIn)
            {
                factor = 1 / factor;
            }

            ZoomPoint(c, factor);
        }

        /// <summary>
        /// Zoom to the point zooming by the zoomFactor
        /// </summary>
        /// <param name="c">The coordinate of the view to zoom in on</param>
        /// <param name="zoomFactor">The zoom factor</param>
        public void ZoomPoint(Coordinate c, double zoomFactor)
        {
            double n = control.Canvas.North;
            double e = control.Canvas.East;
            double s = control.Canvas.South;
            double w = control.Canvas.West;

            // these are correct, assuming 1.25, the desired effect.
            // to zoom in by 100%, zoomFactor is 1/2
            // zoom out by 100%, zoomFactor is 2/1, pan to c first, then zoom
            // verified that ZoomIn zoomFactor is 1/zoomFactor
            double width = (e - w) * zoomFactor;
            double height = (s - n) * zoomFactor;
            e = c.E + (width / 2);
            w = c.E - (width / 2);
            n = c.N - (height / 2);
            s = c.N + (height / 2);
            NewZoom(w, n, e, s);
        }

        /// <summary>
        /// Zoom to the previous zoom rectangle, if CanUndo is true
        /// </summary>
        public void Undo()
        {
            // Does nothing when the undo list is empty. Undo and Redo call ZoomToFit directly
            // rather than NewZoom, so neither clears the other list.
            if (CanUndo)
            {
                var currentArray = new[]
                                       {
                                           control.Canvas.West, control.Canvas.North, control.Canvas.East,
                                           control.Canvas.South
                                       };
                // The current extent goes onto the redo list, capped like the undo list, before
                // the newest undo extent is popped and applied.
                if (_redos.Count >= UNDO_REDO_CAPACITY)
                {
                    _redos.RemoveAt(0);
                }

                _redos.Add(currentArray);

                double[] bounds = _undos[_undos.Count - 1];
                _undos.RemoveAt(_undos.Count - 1);
                control.ZoomToFit(bounds[0], bounds[1], bounds[2], bounds[3]);
            }
        }

        /// <summary>
        /// Moves to the zoom rectangle from undoing, if CanRedo is true
        /// </summary>
        public void Redo()
        {
            if (CanRedo)
            {
                var currentArray = new[]
                                       {
                                           control.Canvas.West, control.Canvas.North, control.Canvas.East,
                                           control.Canvas.South
                                       };
                // Mirrors Undo: the current extent goes onto the undo list, and the newest redo
                // extent is applied.
                if (_undos.Count >= UNDO_REDO_CAPACITY)
                {
                    _undos.RemoveAt(0);
                }

                _undos.Add(currentArray);

                double[] bounds = _redos[_redos.Count - 1];
                _redos.RemoveAt(_redos.Count - 1);
                control.ZoomToFit(bounds[0], bounds[1], bounds[2], bounds[3]);
            }
        }

        /// <summary>
        /// News the zoom.
        /// </summary>
        /// <param name="w">The west.</param>
        /// <param name="n">The north.</param>
        /// <param name="e">The east.</param>
        /// <param name="s">The south.</param>
        private void NewZoom(double w, double n, double e, double s)
        {
            // Recording before zooming lets Undo return to the extent shown before this zoom.
            AddCoordinatesToStack();
            control.ZoomToFit(w, n, e, s);
        }
    }
}
