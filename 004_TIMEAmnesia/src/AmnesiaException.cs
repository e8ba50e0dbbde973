/*
 * Exception the library throws for invalid arguments and failed internal checks.
 */
using System;

namespace TIME.Amnesia
{
    internal sealed class AmnesiaException : Exception
    {
        internal AmnesiaException(string message)
            : base(message) { }
    }
}
