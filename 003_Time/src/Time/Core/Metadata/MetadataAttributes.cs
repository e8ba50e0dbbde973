using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace TIME.Core.Metadata {

    /// <summary>
    /// Defines the status of a module (class)
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class StatusAttribute : Attribute {
        private readonly StatusEnum _status;
        private readonly string _description = "";

        public StatusAttribute(StatusEnum s) { _status = s; }
        public StatusAttribute(StatusEnum s, string moreInfo) {
            _status = s;
            _description = moreInfo;
        }
        
        /// <summary>
        /// The module's status
        /// </summary>
        public StatusEnum Status { get { return _status; } }
        public string Description { get { return _description; } }

        public override string ToString() {
            string detailsStr = (Description == "") ? "(status: " + Status + ")" : "(status: " + Status + ", description: " + Description + ")";
            return base.ToString () + detailsStr;
        }
        
    }

    /// <summary>
    /// Specify a short informal description
    /// </summary>
    [Serializable, AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class SummaryAttribute : Attribute {
        private readonly string summary;

        public SummaryAttribute(string s) { summary = s; }

        public string Summary { get { return summary; } }

        public static string GetSummary(ICustomAttributeProvider provider) {
            if (provider == null) return "";
            object[] atts = provider.GetCustomAttributes(typeof(SummaryAttribute), true);
            if (atts.Length == 0) return "";
            SummaryAttribute attr = (SummaryAttribute)atts[0];
            return attr.summary;
        }
        
        public static string GetDescription( MemberInfo mi ) {
            if (mi == null) return "";
            object[] atts = mi.GetCustomAttributes( typeof(DescriptionAttribute), true );
            if (atts.Length == 0) return "";
            DescriptionAttribute attr = (DescriptionAttribute)atts[0];
            return attr.Description;
        }

        public override string ToString() {
            return base.ToString () + "(Summary: " + summary + ")";
        }
    }

    /// <summary>
    /// Defines the set of model types for which a test or utility class can be used
    /// </summary>
    public abstract class TypeContainingAttribute : Attribute {
        protected Type _type;
        protected TypeContainingAttribute( Type t) {
            _type = t;
        }
        protected TypeContainingAttribute( CoreType ct) {
            switch (ct) {
                case CoreType.Data: _type = typeof (Data); break;
                case CoreType.Geometry: _type = typeof (IGeometry); break;
                case CoreType.Model: _type = typeof (Model); break;
            }
        }
       public Type Type { get { return _type; } }

        /// <summary>
        /// Returns a static CoreType of the attribute applied to an instance
        /// </summary>
        /// <param name="provider">Instance on which to search for the attribute</param>
        /// <param name="attributeType">Type of attribute to search for</param>
        protected static Type[] TypesAttributed(ICustomAttributeProvider provider, Type attributeType) {
            if (provider == null) return Type.EmptyTypes;
            object[] atts = provider.GetCustomAttributes(attributeType, true);
            List<Type> result = new List<Type>();
            foreach (TypeContainingAttribute tca in atts) {
                if (!result.Contains(tca.Type)) result.Add(tca.Type);
            }
            return result.ToArray();
        }
 
    }

    /// <summary>
    /// Represents the shorthand or common descriptive name of a module
    /// </summary>
    [Serializable, AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Field, AllowMultiple=false) ]
    public sealed class UnitNameAttribute : Attribute {
        private readonly string longName;
        private readonly string shortName;
        public UnitNameAttribute(string shortName, string longName) {
            this.shortName = shortName;
            this.longName = longName;
        }
        public string ShortName {
            get { return shortName; }
        }
        public string LongName {
            get { return longName; }
        }
        public override string ToString() {
            return longName + " (" + shortName + ")";
        }
    }

    /// <summary>
    /// Provides a web link to a resource
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class UrlAttribute : Attribute {
        private readonly string url;
        public UrlAttribute(string dest) { url = dest; }

        /// <summary>
        /// The link to the destination resource
        /// </summary>
        public string Url { get { return url; } }

        public override string ToString() {
            return base.ToString () + "(target: " + url + ")";
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class UserOptionAttribute : Attribute {
        public const string APP_NAME = "APP_NAME";
        readonly UserOptionLevel _level;
        public UserOptionAttribute() {
            _level = UserOptionLevel.All;
        }
        public UserOptionAttribute(UserOptionLevel level) {
            _level = level;
        }

        /// <summary>
        /// The level at which this option should actually be viewable by a user
        /// </summary>
        public UserOptionLevel Level { get { return _level; } }

        public override string ToString() {
            return base.ToString () + "(level: " + Level + ")";
        }

    }

    /// <summary>
    /// Defines the set of model types for which a test or utility class can be used
    /// </summary>
    [Summary("Specify that this module works with a particular Type")]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class WorksWithAttribute : TypeContainingAttribute {
        public WorksWithAttribute(Type t) : base(t) { }
        public WorksWithAttribute(CoreType ct) : base(ct) { }

        /// <summary>
        /// Returns a static CoreType of the attribute applied to an instance
        /// </summary>
        /// <param name="provider">Instance on which to search for the attribute</param>
        public static Type[] TypesWorkingWith(ICustomAttributeProvider provider) { return TypesAttributed(provider, typeof(WorksWithAttribute)); }

        public override string ToString() {
            return base.ToString () + "(type: " + _type + ")";
        }
        
    }
}
