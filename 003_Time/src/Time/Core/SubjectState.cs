using System;

namespace TIME.Core
{
    /// <summary>
    /// Flags of a Subject: Silent suppresses notification, Notifying is set while observers are updated.
    /// </summary>
    [Flags]
    public enum SubjectState
    {
        None = 0,
        Normal = None,
        Silent = 1,
        Notifying = 2
    }
}
