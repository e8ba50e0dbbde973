using System;
using System.Reflection;

namespace TIME.Tools.Reflection
{
    /// <summary>
    /// An object whose members are read or written at a time shifted from the current simulation time
    /// </summary>
    public interface ITemporalOffset
    {
        TimeSpan GetTemporalOffset(MemberInfo member);
    }
}
