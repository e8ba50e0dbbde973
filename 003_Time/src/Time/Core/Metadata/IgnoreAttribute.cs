using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TIME.Core.Metadata
{
  /// <summary>
  /// An attribute which identifies a property to be ignored, especially during evaluation or optimisation processes .
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false), Serializable]
  [Summary("A property or component should be ignored by all tools, unless a specified exemption is satisfied")]
  public class IgnoreAttribute : PropertyCategoryAttribute
  {
    public const string ExemptDebuggerAttached = "DebuggerAttached";
    public const string ExemptInDebug = "InDebug";

    private delegate bool ExemptDelegate();

    public bool Exempt { get; set; }

    public IgnoreAttribute()
      : base("Ignore")
    {
    }

    public IgnoreAttribute(params string[] flags)
      : this()
    {
      var exemptions = new Dictionary<string, ExemptDelegate>() { { ExemptDebuggerAttached, delegate { return Debugger.IsAttached; } }, { ExemptInDebug, IsDebugBuild } };
      foreach (var flag in from flag in flags where exemptions.ContainsKey(flag) select flag)
      {
        this.Exempt |= exemptions[flag]();
      }
    }

    private static bool IsDebugBuild()
    {
#if DEBUG
      return true;
#else
      return false;
#endif
    }

    public static bool HasIgnoreAttribute(ICustomAttributeProvider provider)
    {
      if (provider.IsDefined(typeof(IgnoreAttribute),false))
        {
            var attrs = provider.GetCustomAttributes(typeof(IgnoreAttribute), false);
            return !attrs.OfType<IgnoreAttribute>().Any(attrValue => attrValue.Exempt);
        }
      return false;
    }
  }
}
