using System;
using System.Collections.Generic;
using System.Reflection;

using TIME;
using TIME.Core;



namespace TIME.Core.Metadata
{
  /// <summary>
  /// Utility methods to inspect metadata annotations on Types.
  /// </summary>
  public static class MetadataInspection
  {
    /// <summary>
    /// Inspect input Type for members decorated with an attributeType annotation.
    /// </summary>
    /// <param name="modelType">Type to inspect</param>
    /// <param name="attributeType">Attribute to search for</param>
    /// <returns>array of results</returns>
    /// <example>
    ///  MemberInfo[] targetableProperties = MetadataInspection.MemberInfosOf(
    ///     this.GetType(), typeof(TargetableAttribute)
    /// );
    /// </example>
    public static MemberInfo[] MemberInfosOf(Type modelType, Type attributeType)
    {
      MemberInfo[] all = modelType.GetMembers(BindingFlags.Public | BindingFlags.Instance);

      List<MemberInfo> list = new List<MemberInfo>();

      for (int i = 0; i < all.Length; i++ )
        {
            if (all[i].IsDefined(attributeType, true))
            {
                list.Add(all[i]);
                
            }
        }
      return list.ToArray();
    }

    /// <summary>
    /// Decompose a MemberInfo to determine if it is a FieldInfo, or PropertyInfo.
    /// Returns false for a property and true otherwise. Useful
    /// for discovering setter and getter methods.
    /// </summary>
    /// <param name="mi"></param>
    /// <param name="fi"></param>
    /// <param name="pi"></param>
    /// <returns></returns>
    public static bool FieldOrProperty(MemberInfo mi, out FieldInfo fi, out PropertyInfo pi)
    {
      fi = null;
      pi = null;
      bool result = true;
     
      if (mi is FieldInfo)
      {
        fi = (FieldInfo)mi;
      }
      else if (mi is PropertyInfo)
      {
        pi = (PropertyInfo)mi;
        result = false;
      }

      return result;
    }
  }
}
