using System.Drawing;
using TIME.Core;
using TIME.Visualisation.Decorators;

namespace TIME.Visualisation.Tests
{
    /// <summary>
    /// A layer without data whose extent is set directly through its fields, for view tests.
    /// </summary>
    public class DummyLayer : Layer
    {
        public double _east, _west, _south, _north;

        public override Data data { get { return null; } }
        public override double East { get { return _east; } }
        public override double West { get { return _west; } }
        public override double North { get { return _north; } }
        public override double South { get { return _south; } }
        public override LegendItemGroup LegendItemGroup { get { return null; } }
        public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY) { }
    }
}
