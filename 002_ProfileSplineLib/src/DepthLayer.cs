/*
 * Describes one depth interval between two integer bounds, with a value and an optional low/high
 * error pair, and builds or summarises sets of such intervals. CreateDepthLayers turns a list of
 * marks into consecutive layers that share each inner mark, StdDepthLayers feeds it a fixed mark
 * list, and the two FromSet helpers scan a set for its outer bounds.
 */
using System.Collections.Generic;

namespace ProfileSplineLib
{
    public class DepthLayer
    {

        /// <summary>
        /// Upper Bound for this depth layer
        /// </summary>
        private int _upperBound;
        public int UpperBound
        {
            get { return _upperBound; }
            set { _upperBound = value; }
        }

        private int _lowerBound;
        public int LowerBound
        {
            get { return _lowerBound; }
            set { _lowerBound = value; }
        }

        private double _value;
        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private bool _hasUncertainty;
        public bool HasUncertainty
        {
            get { return _hasUncertainty; }
            set { _hasUncertainty = value; }
        }

        private double _lowErrorValue;
        public double LowErrorValue
        {
            get { return _lowErrorValue; }
            set { _lowErrorValue = value; }
        }

        private double _highErrorValue;
        public double HighErrorValue
        {
            get { return _highErrorValue; }
            set { _highErrorValue = value; }
        }

        public DepthLayer() {
            HasUncertainty = false;
        }        

        /// <summary>
        /// Returns a new layer with all six properties copied; since they are all value types,
        /// changing the copy never affects this layer.
        /// </summary>
        public DepthLayer Clone()
        {
            return new DepthLayer()
            {
                UpperBound = UpperBound,
                LowerBound = LowerBound,
                Value = Value,
                LowErrorValue = LowErrorValue,
                HighErrorValue = HighErrorValue,
                HasUncertainty = HasUncertainty
            };
        }

        /// <summary>
        /// Find the highest minimum bound in the pattern
        /// </summary>
        public static int UpperBoundFromSet(IEnumerable<DepthLayer> layers)
        {
            // Starts at int.MaxValue so the first layer always replaces it and returns the
            // smallest UpperBound, e.g. layers 5-15 and 0-5 give 0; an empty set returns
            // int.MaxValue.
            var min = int.MaxValue;
            foreach (var layer in layers) { 
                if(layer.UpperBound < min)
                    min = layer.UpperBound;
            }
            return min;
        }

        /// <summary>
        /// Find the lowest maximum bound in the pattern
        /// </summary>
        public static int LowerBoundFromSet(IEnumerable<DepthLayer> layers)
        {
            // Mirror of the scan above: returns the largest LowerBound, e.g. 0-5 and 5-15 give 15,
            // and int.MinValue for an empty set.
            var max = int.MinValue;
            foreach (var layer in layers) { 
                if(layer.LowerBound > max)
                    max = layer.LowerBound;
            }
            return max;
        }

        public static IEnumerable<DepthLayer> StdDepthLayers()
        {
            int[] marks = new int[]{0,5,15,30,60,100,200};
            return CreateDepthLayers(marks);
        }

        public static IEnumerable<DepthLayer> CreateDepthLayers(int[] marks)
        {
            var retVal = new List<DepthLayer>();
            // Stops one short so each layer pairs mark i with mark i+1: marks {0,5,15} give 0-5
            // and 5-15. Fewer than two marks give an empty list, and marks are used unsorted.
            for(int i = 0;i < marks.Length-1;i++){
                var layer = new DepthLayer(){ UpperBound=marks[i], LowerBound=marks[i+1] };
                retVal.Add(layer);
            }
            return retVal;
        }
    }
}
