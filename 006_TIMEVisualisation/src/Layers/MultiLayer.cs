/*
 * Combines several data items into one layer by building a child layer for each through
 * Canvas.LayerFor and forwarding painting, view events and legend requests to those children in
 * list order. The combined layer has no single data item; its data sets and extent are gathered
 * from all children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TIME.Core;
using TIME.Visualisation.Decorators;

namespace TIME.Visualisation.Layers
{
    /// <summary>
    /// One layer standing for several data items: each item gets the layer Canvas.LayerFor picks,
    /// and this layer paints them in turn and spans their joint extent.
    /// </summary>
    public class MultiLayer : Layer
    {
        private List<Layer> _layers = new List<Layer>();

        public MultiLayer(string name, Data[] data)
        {
            Name = name;
            foreach (Data d in data)
                _layers.Add(Canvas.LayerFor(d));
            // The combined layer is constrained if any child is.
            foreach (Layer l in _layers)
                if (l.constrained) _constrained = true;
        }

        public Layer[] Layers
        {
            get { return _layers.ToArray(); }
        }

        public override Data data
        {
            // There is no single data item; dataSets gathers every child's instead.
            get { return null; }
        }

        public override Data[] dataSets
        {
            get
            {
                List<Data> result = new List<Data>();
                foreach (Layer l in _layers) result.AddRange(l.dataSets);
                return result.ToArray();
            }
        }

        public override double East
        {
            // Each bound is the widest over the children, e.g. East values 10 and 20 give 20; with
            // no children East and North stay at negative infinity and West and South at positive
            // infinity.
            get { double v = double.NegativeInfinity; foreach (Layer l in _layers) v = Math.Max(v, l.East); return v; }
        }

        public override double West
        {
            get { double v = double.PositiveInfinity; foreach (Layer l in _layers) v = Math.Min(v, l.West); return v; }
        }

        public override double North
        {
            get { double v = double.NegativeInfinity; foreach (Layer l in _layers) v = Math.Max(v, l.North); return v; }
        }

        public override double South
        {
            get { double v = double.PositiveInfinity; foreach (Layer l in _layers) v = Math.Min(v, l.South); return v; }
        }

        public override LegendItemGroup LegendItemGroup
        {
            get
            {
                List<LegendItem> items = new List<LegendItem>();
                // Children without a legend group or items add nothing.
                foreach (Layer l in _layers)
                    if (l.LegendItemGroup != null && l.LegendItemGroup.items != null)
                        items.AddRange(l.LegendItemGroup.items);
                LegendItemGroup g = new LegendItemGroup(items.ToArray());
                g.label = ToString();
                return g;
            }
        }

        public override void addedToView(Canvas c)
        {
            foreach (Layer l in _layers) l.addedToView(c);
        }

        public override void removedFromView(Canvas c)
        {
            foreach (Layer l in _layers) l.removedFromView(c);
        }

        /// <summary>
        /// Children paint in list order, so later ones draw over earlier ones; invisible children
        /// are skipped.
        /// </summary>
        public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
        {
            foreach (Layer l in _layers)
                if (l.visible) l.Paint(g, atX, atY);
        }
    }
}
