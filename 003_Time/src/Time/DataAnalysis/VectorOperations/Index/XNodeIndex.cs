/*
 * Keeps RGraphNode objects in one ArrayList, sorted with XNodeComparer, and answers nearest-node
 * and rectangle queries by binary searching that list and scanning outward. Add and Remove keep
 * the order by inserting at, or searching from, the BinarySearch position. FindClosestNodeEast and
 * GetOverlapping both assume that list order rises with NodePoint.X. Their scans stop early on
 * that basis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TIME.DataAnalysis.VectorOperations.RGraph;
using TIME.DataTypes;
using System.Drawing;

namespace TIME.DataAnalysis.VectorOperations.Index
{
    public class XNodeIndex : SpatialIndex
    {
        /// <summary>
        /// Kept sorted by comparer at all times, because every BinarySearch on it depends on that
        /// order.
        /// </summary>
        ArrayList sobjects;
        /// <summary>
        /// Next id to hand out; it starts at 0 and rises by one on each Add.
        /// </summary>
        int id;


        XNodeComparer comparer = new XNodeComparer();
        XNodeIDComparer idcomparer = new XNodeIDComparer();

        public XNodeIndex()
        {
            sobjects = new ArrayList();
        }

        /// <summary>
        /// Returns null when no node lies strictly east of n. It stops scanning once the X gap
        /// alone exceeds the best distance so far. For n at (0,0) and nodes (1,5), (2,0), (6,0), it
        /// visits all three and returns (2,0), since the X gap of 6 exceeds the shortest distance
        /// of 2.
        /// </summary>
        public RGraphNode FindClosestNodeEast(RGraphNode n)
        {
            float shortest = float.MaxValue;
            float travelx = 0;

            int start = sobjects.BinarySearch(n, comparer);
            if (start < 0)
                start = ~start;

            // Skips nodes at or west of n, including n itself.
            while (start < sobjects.Count &&
                ((RGraphNode)sobjects[start]).NodePoint.X <= n.NodePoint.X)
                start++;

            if (start == sobjects.Count)
                return null;

            RGraphNode current = (RGraphNode)sobjects[start];
            RGraphNode shorttemp = null;
            while (travelx <= shortest)
            {
                float dist = VectorTools.DistanceBetweenPoints(n.NodePoint, current.NodePoint);
                if (dist < shortest)
                {
                    shortest = dist;
                    shorttemp = current;
                }

                travelx = current.NodePoint.X - n.NodePoint.X;
                
                start++;
                if (start == sobjects.Count)
                    break;
                current = (RGraphNode)sobjects[start];
            }

            return shorttemp;
        }
        
        public override void Add(DataTypes.SpatialObject so)
        {
            if (!(so is RGraphNode))
                throw new Exception("XNodeIndex.Add - Only works with RGraphNodes");

            RGraphNode rn = (RGraphNode)so;
            // Ids are assigned in insertion order, so GetOverlapping can sort results by them.
            rn.id = id++;

            int pos = sobjects.BinarySearch(rn, comparer);

            // A negative result is the complement of the insertion point, so the list stays
            // sorted.
            if (pos < 0)
                pos = ~pos;

            sobjects.Insert(pos, rn);
        }


        public override void Remove(DataTypes.SpatialObject so)
        {
            if (!(so is RGraphNode))
                throw new Exception("XNodeIndex.Remove - Only works with RGraphNodes");

            RGraphNode rnd = (RGraphNode)so;

            int pos = sobjects.BinarySearch(rnd, comparer);

            int idx = -1;

            // BinarySearch may land on any node that compares equal, so the run of equal nodes is
            // searched forward and then backward for this exact reference.
            if (sobjects[pos] == rnd)
                idx = pos;
            else
            {
                for (int i = pos; i < sobjects.Count && comparer.Compare(sobjects[i], rnd) == 0; i++)
                {
                    if (sobjects[i] == rnd)
                    {
                        idx = i;
                        break;
                    }
                }

                if (idx == -1)
                {
                    for (int i = pos; i >= 0 && comparer.Compare(sobjects[i], rnd) == 0; i--)
                    {
                        if (sobjects[i] == rnd)
                        {
                            idx = i;
                            break;
                        }
                    }
                }
            }

            sobjects.RemoveAt(idx);
        }

        public override System.Collections.ICollection GetAll()
        {
            // Returns the internal list itself, not a copy.
            return sobjects;
        }

        public override ICollection GetOverlapping(double n, double e, double s, double w)
        {
            // A probe node at the west edge finds where the forward and backward scans begin.
            RGraphNode rgs = new RGraphNode(new PointF((float)w, (float)n));
            int pos = sobjects.BinarySearch(rgs, comparer);
            if (pos < 0)
            {
                pos = ~pos;
            }


            ArrayList objects = new ArrayList();

            int count = sobjects.Count;
            if (count == 0)
                return objects;

            if (pos < count)
            {
                for (int i = pos; i < count && ((RGraphNode)sobjects[i]).NodePoint.X <= (float)e; i++)
                {
                    RGraphNode r = (RGraphNode)sobjects[i];
                    if (SpatialIndex.overlap(n, e, s, w, r.north, r.east, r.south, r.west))
                        objects.Add(r);
                }
            }

            if (pos > 0)
            {
                for (int i = pos - 1; i >= 0 && ((RGraphNode)sobjects[i]).NodePoint.X >= (float)w; i--)
                {
                    RGraphNode r = (RGraphNode)sobjects[i];
                    if (SpatialIndex.overlap(n, e, s, w, r.north, r.east, r.south, r.west))
                        objects.Add(r);
                }
            }

            // Results are sorted with idcomparer, not left in the order the scans found them.
            objects.Sort(idcomparer);

            return objects;
        }
    }
}
