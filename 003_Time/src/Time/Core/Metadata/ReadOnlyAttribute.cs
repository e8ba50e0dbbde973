using System;
namespace TIME.Core.Metadata
{
  /// <summary>
  /// Marks a parameter or state to be read-only during evaluation/optimisation or other User Interface fields.. ie. do not set this property via our tools... set your property manually in code.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false), Summary("Signifies that the property should be treated as read-only")]
  public class ReadOnlyAttribute : Attribute
  {
    public ReadOnlyAttribute()
    {
    }
  }
}
