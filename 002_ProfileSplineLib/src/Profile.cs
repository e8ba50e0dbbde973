/*
 * Fits a smoothing spline to a profile's depth layers and maps the fitted curve back onto layer
 * ranges. The GetPycqgen overloads all end in the selector version. That version copies the layers
 * and adds a surface layer when the profile does not start at 0. It then flattens the layers into
 * parallel arrays for SplineMethods.pycqgen. ResampleDepthLayers averages the returned curve over
 * each target layer's range, and FindLeastErrorLambda reruns the fit for each candidate factor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProfileSplineLib
{
    public class Profile
    {
        private string id;
        private List<DepthLayer> depthLayers;

        public Profile()
        {
            // The constructor starts with an empty list, so DepthLayers is non-null until a caller
            // assigns it through the setter.
            this.DepthLayers = new List<DepthLayer>();           
        }

        /// <summary>
        /// profile's ID string
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// list of profile's depth layers
        /// </summary>
        public List<DepthLayer> DepthLayers
        {
            get { return depthLayers; }
            set { depthLayers = value; }
        }

        /// <summary>
        /// Returns profile's upper bound
        /// </summary>
        /// <returns></returns>
        public int GetUpperBound()
        {
            return DepthLayer.UpperBoundFromSet(DepthLayers);
        }

        /// <summary>
        /// Returns profile's lower bound
        /// </summary>
        /// <returns></returns>
        public int GetLowerBound()
        {
            return DepthLayer.LowerBoundFromSet(DepthLayers);
        }

        /// <summary>
        /// Get results from calling pycqgen
        /// </summary>
        /// <param name="lambda">smoothening factor</param>
        /// <param name="s2">fit weight</param>
        /// <returns>resample curve</returns>
        public double[] GetPycqgen(double lambda, double s2)
        {
            double tsme;
            return GetPycqgen(lambda, s2, out tsme);
        }

        /// <summary>
        /// Get results from calling pycqgen
        /// </summary>
        /// <param name="lambda">smoothening factor</param>
        /// <param name="s2">fit weight</param>
        /// <param name="tsme">total squared mean error</param>
        /// <returns>resample curve</returns>
        public double[] GetPycqgen(double lambda, double s2, out double tsme)
        {
            // Fits the layers' Value field; the selector overload below can fit any other
            // per-layer number.
            return GetPycqgen(lambda, s2, dl => dl.Value, out tsme);
        }

        /// <summary>
        /// Get results from calling pycqgen
        /// </summary>
        /// <param name="lambda">smoothening factor</param>
        /// <param name="s2">fit weight</param>
        /// <param name="valSelector">lambda value extractor function for depth layers</param>
        /// <param name="tsme">total squared mean error</param>
        /// <returns>resample curve</returns>
        public double[] GetPycqgen(double lambda, double s2, Func<DepthLayer,double> valSelector, out double tsme)
        {
            // Works on a copy so that inserting the surface layer never changes DepthLayers
            // itself.
            List<DepthLayer> curDepthlayers = new List<DepthLayer>(DepthLayers);
            // because ypqgen starts from layer 1 as opposed to layer 0 we need to fake 
            // a layer 1 profile layers list starts at layer 0
            if (GetUpperBound() != 0)
            {
                // The clone carries the first listed layer's value and other fields into the new
                // layer, so the fit sees that value over depth 0 to 1.
                DepthLayer dl0 = curDepthlayers[0].Clone();
                dl0.UpperBound = 0;
                dl0.LowerBound = 1;
                curDepthlayers.Insert(0, dl0);
            }


            // N includes any inserted surface layer, so every array and pycqgen's count cover it.
            int N = curDepthlayers.Count;
            // Taken from the profile's own layers; the inserted layer ends at 1 and so cannot
            // deepen this bound.
            int lb = GetLowerBound();

            // create parallel double arrays of upper bound, lower bound and value
            double[] ub = new double[N];
            double[] lb2 = new double[N];
            double[] vals = new double[N];
            for (int i = 0; i < N; i++)
            {
                DepthLayer layer = curDepthlayers[i];
                ub[i] = layer.UpperBound;
                lb2[i] = layer.LowerBound;
                vals[i] = valSelector(layer);
            }

            double[] yfit;
            double[] smo;

            // Only yfit and the error tsme are passed back to callers; smo stays local.
            SplineMethods.pycqgen(ub, lb2, vals, N, lambda, lb, s2, out yfit, out smo, out tsme);
            
            return yfit;
        }

        public IEnumerable<DepthLayer> ResampleStdDepthLayers(double[] yfit)
        {
            return ResampleDepthLayers(yfit, DepthLayer.StdDepthLayers());
        }


        /// <summary>
        /// Resamples a curve using depth layers ranges into a list of depth layers 
        /// </summary>
        /// <param name="yfit">fitted curve from a spline</param>
        /// <param name="layers">depth layer ranges</param>
        /// <returns>list of resampled depth layers</returns>
        public IEnumerable<DepthLayer> ResampleDepthLayers(double[] yfit, IEnumerable<DepthLayer> layers)
        {
            List<DepthLayer> resampledDepthLayers = new List<DepthLayer>();
            int ub = DepthLayer.UpperBoundFromSet(layers);
            int lb = DepthLayer.LowerBoundFromSet(layers);
            int span = lb - ub;
            

            foreach(DepthLayer dl in layers)
            {
                double valSum = 0.0;
                double valCnt = 0.0;
                // Treats each yfit index as one depth unit and covers UpperBound up to LowerBound
                // minus one. For example, a layer from 2 to 5 averages yfit[2], yfit[3] and
                // yfit[4].
                for (int p = dl.UpperBound; p < dl.LowerBound; p++ )
                {
                    // Depths past the end of the curve are skipped, so a layer partly beyond it
                    // averages only the covered part.
                    if (p < yfit.Length)
                    {
                        valSum += yfit[p];
                        valCnt += 1;
                    }
                }
                // A layer with no covered depths keeps -9999.0. This happens when it lies wholly
                // past the curve or LowerBound is not above UpperBound.
                double val = -9999.0;
                if (valCnt > 0)
                    val = valSum / valCnt;

                // The input ranges stay untouched; the result holds clones carrying the averaged
                // values.
                DepthLayer dl2 = dl.Clone();
                dl2.Value = val;
                resampledDepthLayers.Add(dl2);
            }

            return resampledDepthLayers;
        }

        /// <summary>
        /// Runs @see GetPycqgen for each lambda and returns the one with the least error
        /// </summary>
        /// <param name="lambdas"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public double FindLeastErrorLambda(double[] lambdas, double s2)
        {
            // Because the comparison is strict, the earliest lambda wins a tie, and an empty
            // lambdas array returns 0.0.
            double minTsme = Double.MaxValue;
            double minLambda = 0.0;

            foreach (double lambda in lambdas)
            {
                double tsme;
                // Each candidate reruns the complete fit over the whole profile.
                double[] yfit = GetPycqgen(lambda, s2, out tsme);
                if (minTsme > tsme)
                {
                    minTsme = tsme;
                    minLambda = lambda;
                }
            }
           
            return minLambda;
        }

        public static double[] GetPycquad(IEnumerable<DepthLayer> layers, double lambda, double s2, out double tsme)
        {
            // Builds boundaries one longer than the values: each layer's upper bound, then the
            // last layer's lower bound. For example, layers 0–2 and 2–5 give depths [0, 2, 5]. The
            // sequence is enumerated several times, and Last throws on an empty one.
            double[] depths = new double[layers.Count()+1];
            double[] vals = new double[layers.Count()];
            int i = 0;
            foreach (DepthLayer dl in layers)
            {
                depths[i] = dl.UpperBound;
                vals[i] = dl.Value;
                i++;
            }
            depths[depths.Length - 1] = layers.Last().LowerBound;

            double[] acoef;
            double[] ucoef;
            double[] s;
            // The same depths array is passed in two argument positions, and only s is returned.
            SplineMethods.pycquad(depths, vals, lambda, depths, s2, out acoef, out ucoef, out s, out tsme);

            return s;
        }
    }
}
