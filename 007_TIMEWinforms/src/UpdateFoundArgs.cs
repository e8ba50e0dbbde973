using System;

namespace TIME.Winforms
{
    /// <summary>
    /// Arguments of UpdateFoundDelegate; the delegate carries no data of its own
    /// </summary>
    public class UpdateFoundArgs : EventArgs
    {
    }
}
