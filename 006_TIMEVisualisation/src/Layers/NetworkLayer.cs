/*
 * Draws a node-link network by first painting its links through a LinkLayer built from the
 * network's link set, then drawing each node as a black dot of fixed screen size. It observes both
 * the link layer and the network data and passes their changes to its own observers. Extent comes
 * from the network itself.
 */
using System.Drawing;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes.NodeLinkNetwork;
using TIME.Visualisation.LegendItems;

namespace TIME.Visualisation.Layers
{
    /// <summary>
    /// Draws a node-link network: its links through linkLayer, then each node as a small dot.
    /// </summary>
    [Summary("Visualisations of node-link networks")]
    [WorksWith(typeof(NetworkData))]
    public class NetworkLayer : SpatialLayer, Observer
    {
        /// <summary>
        /// Node dot diameter on screen, in pixels.
        /// </summary>
        private const float NODE_PIXELS = 5F;

        private NetworkData _networkData;
        private Network _network;
        private LinkLayer _linkLayer;

        public NetworkLayer(NetworkData nd)
        {
            _networkData = nd;
            // The data's geometry must be a Network, or the cast throws.
            _network = (Network)nd.geometry;
            _linkLayer = new LinkLayer(_network.linkSet);
            // Subscribing to the link layer makes changes to its settings repaint this layer too.
            _linkLayer.subscribe(this);
            nd.subscribe(this);
        }

        /// <summary>
        /// The layer that draws the links; its settings (lineStyle, colours) change this layer's links
        /// </summary>
        public LinkLayer linkLayer
        {
            get { return _linkLayer; }
        }

        public override Data data
        {
            get { return _networkData; }
        }

        public override double East
        {
            get { return _network.East; }
        }

        public override double West
        {
            get { return _network.West; }
        }

        public override double North
        {
            get { return _network.North; }
        }

        public override double South
        {
            get { return _network.South; }
        }

        public override LegendItemGroup LegendItemGroup
        {
            // No legend is offered for networks.
            get { return null; }
        }

        public void update(Subject s)
        {
            notify();
        }

        public override void Paint(Graphics g)
        {
            // Links go first so nodes are drawn on top of them.
            _linkLayer.Paint(g);

            // world units per pixel, so the dots keep their size on screen
            PointF[] t = { new PointF(0, 0), new PointF(1, 0) };
            using (System.Drawing.Drawing2D.Matrix transform = g.Transform)
                transform.TransformVectors(t);
            // The transformed unit x vector gives pixels per world unit; e.g. 20 pixels per unit
            // makes the dot 0.25 units across, 5 pixels on screen. A zero scale falls back to 5
            // units.
            float size = t[1].X != 0 ? NODE_PIXELS / System.Math.Abs(t[1].X) : NODE_PIXELS;
            for (int i = 0; i < _network.countNodes(); i++)
            {
                Node n = _network.node(i);
                // The dot is centred on the node's location.
                g.FillEllipse(Brushes.Black, (float)n.location.E - size / 2, (float)n.location.N - size / 2, size, size);
            }
        }
    }
}
