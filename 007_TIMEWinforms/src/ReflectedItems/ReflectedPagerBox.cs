/*
 * Declares a handler signature that receives the sender and ReflectedItemEventArgs.
 */
using System.Windows.Forms;

namespace TIME.Winforms.ReflectedItems
{
    public delegate void SelectedItemChangedHandler(object sender,ReflectedItemEventArgs args);
}
