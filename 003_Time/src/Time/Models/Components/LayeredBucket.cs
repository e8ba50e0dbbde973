using System;
namespace TIME.Models.Components
{
    /// <summary>
    /// LayeredBucket hold a number of layers with maximum values and keeps track
    /// of the values before overflow.
    /// </summary>
    public class LayeredBucket
    {
        protected double[] _layersLimits; // each element (starting with the first element) is the max depth (as measured from top of the bucket=0) to the bottom of the i'th layer
        protected double[] _contents;
        protected double _totalheight;

        /// <summary>
        /// Calculates numLayers equally spaced layers, numbered 1..n
        /// Contents() for 1..(n-1) = 0
        /// Contents() for n = totalheight
        /// </summary>
        /// <param name="totalheight">Total height of the bucket</param>
        /// <param name="numLayers">Number of equally spaced layers</param>
        public LayeredBucket(double totalheight, int numLayers)
        {
            int numLayers2 = Math.Abs(numLayers);
            double layerdepth = totalheight / numLayers2;
            _layersLimits = new double[numLayers2 + 1];
            _contents = new double[numLayers2];
            for (int i = 0; i < numLayers2; i++)
            {
                _layersLimits[i] = i * layerdepth;
                _contents[i] = 0.0;
            }
            _layersLimits[numLayers2] = totalheight;
            _totalheight = totalheight;
        }

        /// <summary>
        /// As LayeredBucket(double totalheight, int numLayers), however
        /// rather than splitting the bucket into n equal layers, rather
        /// it creates as many layers of the required height as required 
        /// to make a total, with a floating sized final layer. 
        /// For example:
        /// LayeredBucket(2.2,0.8) would have layers of 0-0.8, 0.8-1.6,1.6-2.2
        /// (therefore the last layer is 0.6 not .8)
        /// </summary>
        /// <param name="totalheight">Total height of the bucket</param>
        /// <param name="layersHeight">Height of all the layers except the last</param>
        public LayeredBucket(double totalheight, double layersHeight)
        {
            if (totalheight <= 0.0 || layersHeight == 0.0)
            {
                _layersLimits=new double[2];
                _contents=new double[1];
            }
            else
            {
                double layerdepth = Math.Abs(layersHeight);
                int numFullLayers = (int)Math.Floor(totalheight / layerdepth);
                double remainder = (totalheight / layerdepth) - numFullLayers; // 0.0 if an integer number of layers fit in the total, otherwise a value > 0
                _layersLimits = new double[remainder > 0.0 ? numFullLayers + 2 : numFullLayers + 1];
                _contents = new double[remainder > 0.0 ? numFullLayers + 1 : numFullLayers];
                for (int i = 0; i < numFullLayers; i++)
                {
                    _layersLimits[i] = i * layerdepth;
                    _contents[i] = 0.0;
                }
                if (remainder > 0.0)
                {
                    _layersLimits[numFullLayers] = numFullLayers * layerdepth;
                    _layersLimits[numFullLayers + 1] = totalheight;
                    _contents[numFullLayers] = 0.0;
                }
                else
                {
                    _layersLimits[numFullLayers] = totalheight;
                }
            }
            _totalheight = totalheight;
        }

        /// <summary>
        /// Number of layers
        /// </summary>
        public int Count { get { return _contents.Length; } }

        /// <summary>
        /// Top of the nominated layer (measured downwards from bucket top)
        /// </summary>
        /// <param name="i">Layer id (1...n)</param>
        /// <returns>Distance of top of the layer from the top of the bucket</returns>
        public double depthTop(int i)
        {
            return _layersLimits[i-1]; 
        }

        /// <summary>
        /// Maximum depth (from bucket top) of water in a layer
        /// </summary>
        /// <param name="i">Layer id (1...n)</param>
        /// <returns>Distance of bottom of the layer from the top of the bucket</returns>
        public double depthBottom(int i) { return _layersLimits[i]; }

        /// <summary>
        /// Square bucket vertical cross-sectional area
        /// </summary>
        /// <param name="i">Layer id (1…n)</param>
        /// <returns>depthBottom(nominated layer) – depthTop(nominated layer)</returns>
        public double height(int i) { return _layersLimits[i] - _layersLimits[i-1]; }

        /// <summary>
        /// Bucket total height
        /// </summary>
        /// <returns>Total bucket height (invariant across object)</returns>
        public double totalHeight() { return _totalheight; }



        /// <summary>
        /// Total amount of water in the specified layer.
        /// </summary>
        /// <param name="i">Layer id</param>
        /// <returns>depth of water in layer i</returns>
        public double getContent(int i) { return _contents[i-1]; }
        /// <summary>
        /// Direct setter for layer contents. Will thrown an exception if input paramater is out of the bounds.
        /// </summary>
        /// <param name="i">Layer id</param>
        /// <param name="newVal">depth of water in layer i</param>
        public void setContent(int i, double newVal) { _contents[i - 1] = newVal; }

        /// <summary>
        /// Reduces the layer content by the amount specified and returns
        /// any shortfall
        /// </summary>
        /// <param name="i">Layer id</param>
        /// <param name="amount">Amount of water to remove - must be positive />depth of water to remove</param>
        /// <returns>Any shortfall in the amount available; the layer content is always reduced by the amount</returns>
        /// <remarks>Shortfall is zero if content(i) is at least the amount,
        /// otherwise shortfall = amount - content(); 
        /// Note that the content could go negative, subsequently requiring the bucket to be refilled to zero before content is available again.
        /// Test cases described in TestLayeredBucket#testDeplete()</remarks>
        public double deplete(int i, double amount)
        {
            double shortfall = 0.0;
            if (_contents[i-1] < amount) 
            {
                shortfall = amount - _contents[i-1];
            }
            _contents[i-1] -= amount;
            return shortfall;
        }
    }
}
