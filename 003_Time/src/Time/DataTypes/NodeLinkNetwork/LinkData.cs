using System;

using TIME.Core;

namespace TIME.DataTypes.NodeLinkNetwork {
    ///<summary>
    /// A data class for storing derived values
    /// for each link, such as travel time.
    ///</summary>
    [Serializable]
    public class LinkData : BasicData {
        
        public LinkData(LinkSet l)
            : base(l) {
        }

        public double itemForLink(Link l) {
            return (itemForKey(l));
        }

        public void setItemForLink(Link l, double val) {
            setItemForKey(l, val);
        }
    }

}
