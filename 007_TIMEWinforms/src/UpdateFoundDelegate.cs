/*
 * Declares a handler signature that receives the sender and UpdateFoundArgs.
 */
namespace TIME.Winforms
{
    public delegate void UpdateFoundDelegate(object sender, UpdateFoundArgs args);
}
