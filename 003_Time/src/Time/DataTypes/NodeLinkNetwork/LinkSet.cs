/*
 * Holds the links of one node-link network in the inherited keys list and answers topology and
 * geometry questions about them. Upstream and downstream queries match links through their shared
 * node objects. The recursive allUpstreamLinks gathers every link that feeds a given link or node
 * and then drops repeated entries. The extent properties recompute a bounding box over all
 * distinct nodes on every read, closestLink picks the nearest link by plan-view distance, and
 * blankData creates LinkData for the set.
 */
using System;
using System.Collections.Generic;
using TIME.Core;
using System.Collections;
using TIME.Core.Metadata;

namespace TIME.DataTypes.NodeLinkNetwork {
    /// <summary>
    /// A collection of links, that make up the plan of a
    /// single link-node network.
    /// </summary>
    [Serializable]
    [WorksWith(typeof(Link))]
    public class LinkSet : BasicGeometry {
        public LinkSet() 
        {
            init(null);
        }

        public LinkSet(Network owner) 
        {
            init(owner);
        }

        /// <summary>
        /// Bounding-box fields, overwritten by calculateExtents on every extent read.
        /// </summary>
        protected double _east;

        protected double _north;

        protected double _south;

        protected double _west;

        /// <summary>
        /// Both constructors route here; the parameterless one leaves network null.
        /// </summary>
        protected void init(Network owner) 
        {
            network = owner;
        }

        public virtual int id { get; set; }

        public virtual Network network { get; set; }

        /// <summary>
        /// Typed view over the inherited keys list; all link storage goes through it.
        /// </summary>
        private IList Links
        {
            get { return keys; }
            set { keys = value; }
        }

        public virtual Link this[int i] {
            get { return link(i); }
        }

        public virtual double West
        {
            // Each extent read rescans every link, so reading all four sides costs four full
            // passes.
            get
            {
                calculateExtents();
                return _west;
            }
        }

        public virtual double East
        {
            get
            {
                calculateExtents();
                return _east;
            }
        }

        public virtual double South
        {
            get
            {
                calculateExtents();
                return _south;
            }
        }

        public virtual double North
        {
            get
            {
                calculateExtents();
                return _north;
            }
        }

        public virtual void Clear()
        {
            Links.Clear();
        }

        public override Data blankData() {
            return new LinkData(this);
        }

        /// <summary>
        /// Removes any later entry that is the same object as an earlier one, keeping first
        /// occurrences in their order. Equal but distinct objects stay. For example, [A, B, A, C,
        /// B] becomes [A, B, C].
        /// </summary>
        public static void RemoveDuplicates(List<Link> result)
        {
            for (int i = 0; i < result.Count - 1; i++)
            {
                int j = i + 1;
                while (j < result.Count)
                {
                    if( ReferenceEquals(result[i],result[j]))
                    {
                        result.RemoveAt(j);
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Works depth-first: it takes the direct upstream links, then each one's own upstream
        /// closure. No visited set is kept, so the upstream graph must have no cycle or the
        /// recursion never ends. Links shared by joining branches are collected more than once
        /// until RemoveDuplicates runs.
        /// </summary>
        public virtual Link[] allUpstreamLinks(Link link)
        {
            List<Link> collector = new List<Link>();
            Link[] links = upstreamLinks( link );
            collector.AddRange(links);
            foreach (Link l in links)
            {
                collector.AddRange(allUpstreamLinks(l));
            }
            RemoveDuplicates(collector);
            return collector.ToArray();
        }

        /// <summary>
        /// Same closure, but seeded with the links whose to node equals n.
        /// </summary>
        public virtual Link[] allUpstreamLinks(Node n)
        {
            List<Link> collector = new List<Link>();
            Link[] links = upstreamLinksForNode(n);
            collector.AddRange(links);
            foreach (Link l in links)
            {
                collector.AddRange(allUpstreamLinks(l));
            }
            RemoveDuplicates(collector);
            return collector.ToArray();
        }

        public virtual Link[] upstreamLinks(Link downstream)
        {
            List<Link> tempSet = new List<Link>();
            foreach (Link l in Links)
            {
                // Nodes are matched by identity. If downstream has no from node, the null check on
                // l.to means nothing matches.
                if (l.to != null && ReferenceEquals(l.to, downstream.from))
                {
                    tempSet.Add(l);
                }
            }
            return tempSet.ToArray();
        }

        /// <summary>
        /// Returns every link leaving the to node of link, compared by identity; the result can
        /// hold several links or none.
        /// </summary>
        public virtual Link[] downstreamLink(Link link)
        {
            List<Link> tempSet = new List<Link>();
            foreach (Link l in Links)
            {
                if (l.from != null && ReferenceEquals(l.from, link.to))
                {
                    tempSet.Add(l);
                }
            }
            return tempSet.ToArray();
        }

        public virtual void add(Link l) {
            // A link already present according to IList.Contains is ignored. insertAt below does
            // no such check.
            if (!Links.Contains(l)) {
                 Links.Add(l);
             }
        }

        public virtual void insertAt(int i, Link l) {
            Links.Insert(i, l);
        }

        public virtual void delete(Link l) {
            Links.Remove( l);
        }

        public virtual Link link(int i) {
            return ((Link)Links[i]);
        }

        public virtual int indexOf(Link l) {
            return Links.IndexOf(l);
        }

        /// <summary>
        /// Returns a copy, so later changes to the set do not alter the array.
        /// </summary>
        public virtual Link[] getLinks() {
            Link[] tempSet = new Link[Links.Count];
            Links.CopyTo(tempSet, 0);
            return (tempSet);
        }

        public override bool IsCompatibleWith(IGeometry other) {
            if (other is LinkSet) {
                LinkSet o = (LinkSet)other;
                // Two sets are compatible only when their counts match and their links pair up
                // position by position, so the same links in a different order fail.
                if (o.count() == count()) {
                    for (int i = 0; i < count(); i++) {
                        if (!link(i).compatible(o.link(i))) {
                            return false;
                        }
                    }
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Every link counts equally.
        /// </summary>
        public override double weight(int item) {
            return 1;
        }

        public override string description(int i) {
            return "Link " + i;
        }

        public virtual Link[] upstreamLinksForNode(Node n)
        {
            List<Link> temp = new List<Link>();
            foreach( Link l in Links)
            {
                // Uses Node.Equals rather than identity, unlike upstreamLinks. n must not be null.
                if( n.Equals( l.to ) )
                    temp.Add(l);
            }

            return temp.ToArray();
        }

        public virtual Link[] downstreamLinksForNode(Node n)
        {
            List<Link> temp = new List<Link>();
            foreach (Link l in Links)
            {
                if (l.from != null && l.from.Equals(n))
                    temp.Add(l);
            }

            return temp.ToArray();
        }

        /// <summary>
        /// Returns the closest link to a Coordinate based on it's plan-view position
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public virtual Link closestLink(Coordinate c) {
            // Scans every link, using strict less-than so that ties keep the earlier link. Links
            // missing a node report infinite distance and are never chosen, so an empty set, or
            // one with no complete link, returns null.
            double tempDist, finalDist = double.MaxValue;
            int i;
            Link retVal = null;
            for (i = 0; i < Links.Count; i++) {
                Link l = (Link)Links[i];
                tempDist = l.distanceToLink(c);
                if (tempDist < finalDist) {
                    finalDist = tempDist;
                    retVal = l;
                }
            }
            return retVal;
        }

        private static void AddNode(Node node, List<Node> nodes) {
            if (node != null && !nodes.Contains(node)) {
                nodes.Add(node);
            }
        }

        /// <summary>
        /// Collects the distinct non-null nodes, then takes min and max of E as west and east and
        /// of N as south and north. With no nodes the bounds stay inverted: west is double.MaxValue
        /// and east is -double.MaxValue.
        /// </summary>
        public virtual void calculateExtents()
        {
            List<Node> allNodes = new List<Node>();
            foreach (Link l in Links)
            {
                AddNode(l.from, allNodes);
                AddNode(l.to, allNodes);
            }

            _north = -double.MaxValue;
            _south = double.MaxValue;
            _west = double.MaxValue;
            _east = -double.MaxValue;

            foreach (Node n in allNodes)
            {
                double x = n.location.E;
                double y = n.location.N;
                if (x < _west)
                    _west = x;
                if (x > _east)
                    _east = x;
                if (y < _south)
                    _south = y;
                if (y > _north)
                    _north = y;
            }
        }
        
        //ENUMERATOR
        public virtual IEnumerator GetEnumerator() {
            // Enumerates the underlying link list directly rather than a copy.
            return Links.GetEnumerator();
        }

    }
}
