/*
 * Declares the handler signature for tool events, which carry a ToolEventArgs.
 */
namespace TIME.Winforms
{
    public delegate void ToolEventHandler(object sender, ToolEventArgs e);
}
