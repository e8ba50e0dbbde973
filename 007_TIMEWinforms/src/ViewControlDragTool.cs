using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using static System.Math;
using TIME.Core;

namespace TIME.Winforms
{
    /// <summary>
    ///   Subclasses the ViewControlDragTool class to create your own drag tools 
    ///   for TIME.
    /// </summary>
    /// <remarks>
    ///   Meant to be subclassed to create tools for TIME, examples include the 
    ///   ability to draw quads, arrows etc. on the display. Tools can use the 
    ///   public protected functions of ViewControl.
    /// </remarks>
    /// 
    /// <seealso cref="TIME.Winforms.ViewControl"/>
    [ToolboxBitmap(typeof(ViewControlDragTool), "Resources.ViewControlDragTool.bmp")]
    [ToolboxItem(true)]
    public class ViewControlDragTool : ViewControlTool
    {

        protected Cursor _cursor;
        protected Cursor _oldCursor;

        protected bool dragStepOne = false;
        protected Point dragStepOneStart;


        public ViewControlDragTool()
        {
            this.activeButton = MouseButtons.Left;
            this.menuName = "Draggable";
            _cursor = Cursors.Default;
        }


        protected override void hookup()
        {
            _oldCursor = control.Cursor;
            control.Cursor = _cursor;
            control.MouseMove += new MouseEventHandler(mouseMove);
            control.MouseDown += new MouseEventHandler(mouseDown);
            control.MouseUp += new MouseEventHandler(mouseUp);
        }


        public override void detach()
        {
            if (_oldCursor != null)
                control.Cursor = _oldCursor;

            control.MouseDown -= new MouseEventHandler(mouseDown);
            control.MouseMove -= new MouseEventHandler(mouseMove);
            control.MouseUp -= new MouseEventHandler(mouseUp);
        }

        protected virtual void mouseDown(object sender, MouseEventArgs e)
        {
            dragStepOne = false;
            if (activeButton == e.Button)
            {
                dragStepOne = true;
                dragStepOneStart = new Point(e.X, e.Y);
            }
        }

        protected virtual void mouseMove(object sender, MouseEventArgs e)
        {
            if (dragStepOne && ((e.Button & this.activeButton) != MouseButtons.None))
            {
                float distance = (float)Sqrt(Pow(dragStepOneStart.X - e.X, 2) + Pow(dragStepOneStart.Y - e.Y, 2));
                if (distance > System.Windows.Forms.SystemInformation.DragSize.Width)
                {
                    object data = control.Data;
                    if (OnDragSelectData != null) data = new Data[] { OnDragSelectData() };

                    if (DataToDrag != null)
                    {
                        ViewControlDragArgs vca = new ViewControlDragArgs();
                        DataToDrag(this, vca);
                        data = vca.objectToSend;
                    }

                    if (data != null)
                        control.DoDragDrop(data, DragDropEffects.Link | DragDropEffects.Copy);
                    dragStepOne = false;
                }

            }
        }

        protected virtual void mouseUp(object sender, MouseEventArgs e)
        {
            dragStepOne = false;
        }



        /// <summary>
        ///   Occurrs when a drag event is started, by default the control will return a dragged
        ///   object of Data[] with one element (this selected data point).<br/><br/>
        ///   
        ///   This callback can be used to change to data which gets dragged on the fly.
        /// </summary>
        [Browsable(false)]
        public event DataEvent OnDragSelectData;

        /// <summary>
        ///   Occurrs when a drag event is started, by default the control will return a dragged
        ///   object of Data[] with one element (this selected data point).<br/><br/>
        ///   
        ///   This callback can be used to change to data/obj which gets dragged on the fly.
        /// </summary>
        [Description("Called when a drag event starts to collect the data that should be dragged.")]
        [Browsable(true)]
        public event ViewControlDragHandler DataToDrag;
    }

    /// <summary>
    ///   This class is used to pass the object back and forth between the ViewControlDragTool
    ///   data-preparing event and the workflow component.
    /// </summary>
    public class ViewControlDragArgs : System.EventArgs
    {
        protected object _objectToSend;


        /// <summary>
        ///   The currently passed back drag-ready data. This will not be null when SendTimeData is called, if
        ///   a valid TIME Data object is available.
        /// </summary>
        public object objectToSend
        {
            get { return _objectToSend; }
        }

        /// <summary>
        ///   Allows the user to provide a valid TIME d.Data that should be dragged.
        /// </summary>
        public void SendTimeData(Data d)
        {
            _objectToSend = new Data[] { d };
        }

        /// <summary>
        ///   Allows the user to provide a valid TIME d.Data[] dataset that should be dragged.
        /// </summary>
        public void SendTimeData(Data[] dList)
        {
            _objectToSend = dList;
        }

        /// <summary>
        ///   Allows the user to provide an arbitary object that should be dragged.
        /// </summary>
        public void SendObject(object obj)
        {
            _objectToSend = obj;
        }
    }
}
