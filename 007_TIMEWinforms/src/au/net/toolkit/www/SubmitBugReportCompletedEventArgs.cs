using System;

namespace TIME.Winforms.au.net.toolkit.www
{
    /// <summary>
    /// Arguments of SubmitBugReportCompletedEventHandler. No proxy class raises the event: this
    /// declaration only lets the delegate compile, and nothing calls a server.
    /// </summary>
    public class SubmitBugReportCompletedEventArgs : EventArgs
    {
    }
}
