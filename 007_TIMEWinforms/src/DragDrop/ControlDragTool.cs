using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TIME.Winforms.DragDrop
{
    /// <summary>
    /// Starts a drag from its drag source control: the object under the mouse comes from
    /// RequestObjectData once the mouse has moved past the drag size with the left button down;
    /// when the drop ends as a move, RequestMove is asked to take the object out of the source.
    /// </summary>
    public class ControlDragTool : Component
    {
        private Control _dragSource;
        private bool _pressed;
        private Point _start;
        private MouseEventArgs _downArgs;

        public event RequestObjectDataHandler RequestObjectData;
        public event RequestMoveHandler RequestMove;

        public ControlDragTool(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        public Control dragSource
        {
            get { return _dragSource; }
            set
            {
                if (_dragSource != null)
                {
                    _dragSource.MouseDown -= mouseDown;
                    _dragSource.MouseMove -= mouseMove;
                    _dragSource.MouseUp -= mouseUp;
                }
                _dragSource = value;
                if (_dragSource != null)
                {
                    _dragSource.MouseDown += mouseDown;
                    _dragSource.MouseMove += mouseMove;
                    _dragSource.MouseUp += mouseUp;
                }
            }
        }

        /// <summary>
        /// The item of the list box at the mouse position, or null where there is none
        /// </summary>
        public object objectInListBox(ListBox list, MouseEventArgs args)
        {
            int index = list.IndexFromPoint(args.X, args.Y);
            return index == ListBox.NoMatches ? null : list.Items[index];
        }

        private void mouseDown(object sender, MouseEventArgs e)
        {
            _pressed = e.Button == MouseButtons.Left;
            _start = new Point(e.X, e.Y);
            _downArgs = e;
        }

        private void mouseUp(object sender, MouseEventArgs e)
        {
            _pressed = false;
        }

        private void mouseMove(object sender, MouseEventArgs e)
        {
            if (!_pressed || (e.Button & MouseButtons.Left) == MouseButtons.None) return;
            Size drag = SystemInformation.DragSize;
            if (Math.Abs(e.X - _start.X) <= drag.Width / 2 && Math.Abs(e.Y - _start.Y) <= drag.Height / 2) return;
            _pressed = false;
            object data = RequestObjectData != null ? RequestObjectData(this, _downArgs) : null;
            if (data == null) return;
            DragDropEffects effect = _dragSource.DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
            if (effect == DragDropEffects.Move && RequestMove != null)
                RequestMove(this, data);
        }
    }
}
