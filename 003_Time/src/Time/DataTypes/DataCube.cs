using System;
using TIME.Core;

namespace TIME.DataTypes
{
    /// <summary>
    /// A cube of values: one raster layer per time step from start to end. The layers are held
    /// in memory; item i is cell (i mod cells) of layer (i div cells).
    /// </summary>
    [Serializable]
    public class DataCube : Data
    {
        private Raster[] layers;
        private DateTime _start;
        private DateTime _end;
        private TimeStep _timeStep;

        /// <summary>
        /// A cube whose layers, one per step from start to end, are copies of the basis raster.
        /// </summary>
        public DataCube(Raster basis, DateTime start, DateTime end, TimeStep timeStep)
        {
            _start = start;
            _end = end;
            _timeStep = timeStep;
            layers = new Raster[timeStep.numSteps(start, end)];
            for (int i = 0; i < layers.Length; i++)
            {
                layers[i] = new Raster(basis);
            }
        }

        public DateTime start
        {
            get { return _start; }
        }

        public DateTime end
        {
            get { return _end; }
        }

        public TimeStep timeStep
        {
            get { return _timeStep; }
        }

        public int length
        {
            get { return layers.Length; }
        }

        public int layerForTime(DateTime dt)
        {
            return _timeStep.numSteps(_start, dt) - 1;
        }

        public DateTime timeForLayer(int layer)
        {
            return _timeStep.add(_start, layer);
        }

        public Raster getRaster(int layer)
        {
            return layers[layer];
        }

        public Raster getRaster(DateTime dt)
        {
            return layers[layerForTime(dt)];
        }

        /// <summary>
        /// A new cube holding copies of the layers from newStart to newEnd.
        /// </summary>
        public DataCube extract(DateTime newStart, DateTime newEnd)
        {
            DataCube result = new DataCube(layers[0], newStart, newEnd, _timeStep);
            copyMetadata(result);
            for (int i = 0; i < result.layers.Length; i++)
            {
                result.layers[i].copyFrom(getRaster(result.timeForLayer(i)));
            }
            return result;
        }

        public override Data copy()
        {
            return extract(_start, _end);
        }

        public override double this[int i]
        {
            get { return layers[i / cellsPerLayer][i % cellsPerLayer]; }
            set { layers[i / cellsPerLayer][i % cellsPerLayer] = value; }
        }

        public override int itemCount()
        {
            return layers.Length * cellsPerLayer;
        }

        /// <summary>
        /// The spatial geometry shared by the layers
        /// </summary>
        public override IGeometry geometry
        {
            get { return layers[0].geometry; }
        }

        private int cellsPerLayer
        {
            get { return layers[0].itemCount(); }
        }
    }
}
