using System;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Raised when an optimisation advances
    /// </summary>
    public delegate void AdvancedEventHandler(object sender, EventArgs e);
}
