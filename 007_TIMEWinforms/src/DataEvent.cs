using TIME.Core;

namespace TIME.Winforms
{
    /// <summary>
    /// Supplies the data a drag tool should drag.
    /// </summary>
    public delegate Data DataEvent();
}
