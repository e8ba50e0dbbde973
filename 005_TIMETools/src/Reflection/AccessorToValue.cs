using System.Collections.Generic;

namespace TIME.Tools.Reflection
{
    /// <summary>
    /// The double values of a set of accessors (fields or properties) of an object
    /// </summary>
    public class AccessorToValue : Dictionary<AccessorMemberInfo, double>
    {
        public AccessorToValue clone()
        {
            AccessorToValue result = new AccessorToValue();
            foreach (KeyValuePair<AccessorMemberInfo, double> entry in this)
                result.Add(entry.Key, entry.Value);
            return result;
        }
    }
}
