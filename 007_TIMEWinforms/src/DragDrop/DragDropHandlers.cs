/*
 * Declares four drag-and-drop callback signatures that each take the sender: one returns a bool
 * for a drop from DragEventArgs, one returns an object for a mouse event, one passes dragged-off
 * data, and one returns a bool for moved data.
 */
using System.Windows.Forms;

////////////////////////////////////////////////////////////////////
////
////  This namespace contains a number of drag and drop handlers
////
////////////////////////////////////////////////////////////////////
namespace TIME.Winforms.DragDrop
{
    public delegate bool DropEventHandler(object sender, DragEventArgs e);

    public delegate object RequestObjectDataHandler(object sender, MouseEventArgs args);

    public delegate void DataDraggedOffHandler(object sender, object dataOff);

    public delegate bool RequestMoveHandler(object sender, object dataMoved);

}
