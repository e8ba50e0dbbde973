using System;
using System.Xml.Serialization;

namespace TIME.Tools.Optimisation
{
	/// <summary>
	/// Class to transcript human readable comment into an optimisation
	/// This is used to store in readable format any comment server during the optimisation process
	/// WARNING: Optimisation comment do not have any influence on the whole calibration process
	/// </summary>
	[Serializable()]
	[XmlRoot("OptimisationComment")]
	public class OptimisationComment
	{
		protected string _comment = string.Empty;
		/// <summary>
		/// Constructors
		/// </summary>
		public OptimisationComment() {}
		public OptimisationComment(string comment) {_comment=comment;}
		public string Comment
		{
			get {return _comment;}
			set {_comment = value;}
		}
		
		///<summary>
		///  Overridden: return a string representation of the object
		///</summary>
		public override string ToString() 
		{
			string returned = System.Environment.NewLine;
			returned+=this._comment;
			returned = returned + System.Environment.NewLine + System.Environment.NewLine; //add two lines before returning
			return returned;
		}
	}
}
