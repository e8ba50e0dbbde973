using System;
using System.Reflection;

namespace TIME.Core.Metadata
{
	/// <summary>
	/// Specifies a display path for a member (type list or member list).
	/// If you use a path of "Nested\In\Menu\Properties" in a managed model, the property or method path will be displayed in a nested group in a browser
	/// with nodes of property, method, model. The Model node being nested inside "Nested" -> "In" -> "Menu" -> "Properties".
	/// </summary>
	[AttributeUsage( AttributeTargets.All)]
		public class DisplayPathAttribute : Attribute
	{
		public const string UNKNOWN = "Unknown";
		public const string DATA = "Data";
		public const string MODEL = "Models";
		public const string LAYER = "Layers";
		public const char Separator = '\\';
		private string[] _pathSegments;
		public DisplayPathAttribute (string p)
		{
			string trimmedPath = p.Trim('\\');
			this.PathSegments = trimmedPath.Split('\\');
			
		}
		public DisplayPathAttribute(params string[] list) {
			PathSegments = list;
		}

		public string[] PathSegments 
		{ 
			get { return _pathSegments; }
			set { _pathSegments = value; }
		}
		
		/// <summary>
		/// Reassembles the list into a usable path, for viewing string representation
		/// </summary>
		/// <returns></returns>
		protected string UsablePath() {
			string strPath = "";
			foreach (string s in PathSegments) {
				strPath += s + '\\';
			}
			return strPath.Trim( '\\');
		}

		public int Levels()
		{
			return PathSegments.Length;
		}

		public string TextForLevel(int i)
		{
			return PathSegments[i];
		}

		public static DisplayPathAttribute GetDisplayPath(MemberInfo mi) {
			if (mi.IsDefined(typeof(DisplayPathAttribute), false)) {
				return (DisplayPathAttribute)mi.GetCustomAttributes(typeof(DisplayPathAttribute), false)[0];
			} else {
				return null;
			}
		}
		
		public override string ToString ()
		{
			return base.ToString () + "(path: " + UsablePath() + ")";
		}
	}
}
