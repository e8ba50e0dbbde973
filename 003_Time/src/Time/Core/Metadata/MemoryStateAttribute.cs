/*
 * Marks a property or field as memory state. It derives from StateAttribute, so
 * StateAttribute.IsState also reports true for it. IsMemoryState uses Attribute.IsDefined, which
 * also checks inherited attributes.
 */
using System;
using System.Reflection;
namespace TIME.Core.Metadata
{
  /// <summary>
  /// 内存状态属性，单个值在一步计算后会影响到下一步的状态
  /// </summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
  [Summary("Attributes for members whose value at one step influences the state of a model or system at the next step")]
  public class MemoryStateAttribute : StateAttribute
  {

    public static bool IsMemoryState(MemberInfo mi)
    {
      return Attribute.IsDefined(mi, typeof(MemoryStateAttribute));
    }
  }
}
