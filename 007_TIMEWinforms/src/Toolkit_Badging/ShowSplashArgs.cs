using System;

namespace TIME.Winforms.Toolkit_Badging
{
    /// <summary>
    /// Arguments of the CanShowSplash event; the event carries no data of its own
    /// </summary>
    public class ShowSplashArgs : EventArgs
    {
    }
}
