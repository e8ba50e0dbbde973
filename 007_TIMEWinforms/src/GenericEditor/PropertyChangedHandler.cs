/*
 * Declares a handler signature that receives the sender and PropertyChangeArgs.
 */
namespace TIME.Winforms.GenericEditor
{
    public delegate void PropertyChangedHandler(object sender, PropertyChangeArgs args);
}
