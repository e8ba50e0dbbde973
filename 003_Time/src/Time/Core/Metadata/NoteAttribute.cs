/*
 * Holds a free-text note, and a target may carry several notes. It is marked obsolete as an error,
 * so any use of it fails to compile.
 */
using System;
namespace TIME.Core.Metadata

{
  /// <summary>
  /// 备注，一段用户可见的说明信息
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true), Obsolete("Use System.ComponentModel.DescriptionAttribute or TIME.Core.Metadata.SummaryAttribute.", true)]
  public class NoteAttribute : Attribute
  {
    readonly private string text;

    public NoteAttribute(string n)
    {
      text = n;
    }
    public string Text
    {
      get
      {
        return text;
      }
    }
    public override string ToString()
    {
      return base.ToString() + "(text: " + text + ")";
    }
  }
}
