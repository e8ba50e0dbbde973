/*
 * Records the former names of a class, property or field so that an old name can be matched to its
 * current type. WasNamed compares trimmed names against the stored list. FindType scans either a
 * given type array or every exported type of each non-dynamic loaded assembly, and returns the
 * first match or null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
namespace TIME.Core.Metadata
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public class PreviousNamesAttribute:Attribute
	{
		List<string> _previousNames;
		/// <summary>
		/// True once names are supplied. The parameterless constructor clears it, so
		/// SetPreviousNames may run exactly once after that constructor.
		/// </summary>
		bool previousNamesSet = true;

		public PreviousNamesAttribute(params string[] previousNames) 
		{
			_previousNames = new List<string>();
			_previousNames.AddRange(previousNames); 
		}
		
		/// <summary>
		/// Obsolete: Specify names using SetPreviousNames instead directly after construction!
		/// </summary>
		public PreviousNamesAttribute() 
		{
			previousNamesSet = false;
		}
		/// <summary>
		/// Required only if you use the default constructor - for CLS compliance
		/// </summary>
		public void SetPreviousNames(params string[] previousNames) 
		{
			// A second call, or any call after the params constructor, throws.
			if (previousNamesSet)
				throw new Exception("Do not call this unless you are using the alternative CLS-Compliant constructor 'PreviousNames()', and even then, call it only once!");
			
			_previousNames = new List<string>(previousNames); 
			previousNamesSet = true;
		}

    	public static bool WasNamed (ICustomAttributeProvider provider, string previousName)
    	{
    		if (provider == null) {
    			return false;
    		}
    		object[] attrs;
    		try{
    			// Any exception while reading the attributes is treated as no match.
    			attrs = provider.GetCustomAttributes (typeof (PreviousNamesAttribute), false);
    		} catch {
    			return false;
    		}
    		if (attrs.Length == 0) {
    			return false;
    		}
    		PreviousNamesAttribute attr = (PreviousNamesAttribute)attrs[0];
    		for (int i = 0; i < attr._previousNames.Count; i++) {
    			// Both sides are trimmed and compared ordinally and case-sensitively, so " Foo "
    			// matches "Foo" but "foo" does not.
    			if (attr._previousNames [i].Trim ().Equals (previousName.Trim ())) {
    				return true;
    			}
    		}
    		return false;
    	}
    	
    	public static Type FindType (string previousName, Type[] types)
    	{
    		foreach (Type t in types) {
    			if (WasNamed (t, previousName)) {
    				return t;
    			}
    		}
    		return null;
    	}
    	
    	public static Type FindType  (string previousName)
    	{
    		foreach (Assembly a in AppDomain .CurrentDomain.GetAssemblies ()){
				// Dynamic assemblies are skipped because GetExportedTypes is not supported on
				// them.
				if (a.IsDynamic)
					continue;
				Type t = FindType (previousName, a.GetExportedTypes ());
				if (t != null) {
					return t;
				}
    		}
    		return null;
    	}
	public override string ToString ()
	{
		string s = "";
		bool first = true;
		foreach (string name in _previousNames) {
			if (first) {
				first = false;
			} else {
				s += ", ";
			}
			s += name;
		}
		return base.ToString () + "(previous names: " + s + ")";
	}
  }
}
