/*
 * Runs a uniform random search in which each iteration draws a random point in the parameter
 * space, evaluates its minimisable objective and keeps the lowest one seen as the result. Progress
 * is raised after every draw, and the loop ends early once aw is true. Points whose objective is
 * NaN are counted but never become the result or the latest point. GetBestParameterSets later
 * sorts the base class's parameter set tree and returns new instances built from the leading
 * entries.
 */
using System;
using System.Linq;
using System.ComponentModel;
using TIME.Core.Metadata;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Optimise over a model by sampling a number of points, uniformly and independently randomly distributed
    /// across the parameters' intervals, and returning the best point found up to now.
    /// </summary>
    [Serializable()]
    [TIME.Core.Metadata.Aka("Uniform Random Sampling")]
    public class RandomSamplerOptimiser : OptimiserModelConfiguration, IGenericOptimiser, IMultipleBestParameterSetsProvider
    {
        protected int _maxIter;

        public RandomSamplerOptimiser(Type t) : base(t)
        {
            maxIter = 1000;
        }

        #region Configuration parameters
            
        [DefaultValue(20)]
        [Description("Number of points successively and randomly generated")]
        [Parameter(), Aka("Number of points"), Minimum(1)]
        public int maxIter
        {
            get {return _maxIter;}
            // Values below 1, including zero and negatives, are raised to 1, so optimise makes at
            // least one draw unless aw is already set.
            set { _maxIter = Math.Max(1, value); }
        }
        #endregion

        #region optimisation results
        [Browsable(false)]
        public TIME.Tools.Optimisation.ParameterSet calibratedParameters
        {
            get { return _result; }
        }
        #endregion

        public void optimise() 
        {
            int it = 0;
            _startOptimisation = DateTime.Now;

		    while(!aw && it < maxIter) 
		    {
		        ParameterSet tp=getRandomPointInParamSpace();
                minimisableObjectiveValue(tp);
                it++;
                OnAdvanced(EventArgs.Empty); 

                // NaN objectives are skipped, so a run in which every point fails leaves _result
                // null and summary reports no result.
                if(!double.IsNaN(tp.minimisableObjValue)) 
                {
                    // The first valid point seeds _result, and comparing it with itself below is
                    // false, so it is logged without the "better" note.
                    if(_result == null) 
                    {
                        _result = tp;
                    }
                    _latestPoint = tp;

                    if (tp.minimisableObjValue<_result.minimisableObjValue) 
                    {
                        _result = tp;
                        setParamHistory(tp, "Random Point number " + it + " has a better objective value");
                    }
                    else
                        setParamHistory(tp, "Random Point number " + it);
                }			
            }
            _endOptimisation = DateTime.Now;
        }

        
        
        public double progressReport()
        {
            // Progress is nbRuns over maxIter; for example, 250 runs out of 1000 gives 0.25, and
            // the Max keeps the divisor at least 1.
            double a = Math.Max(1.0, (double)maxIter);
            return nbRuns / a;
        }

        public string summary()
        {
            string returned = "";
            returned += "CALIBRATION RESULTS\n=================\n";
            returned += "Uniform Random Sampling\n=================\n";

            if(_result==null) 
            {
                returned+="Calibration did not proceed enough to have any result, even partial\n";
                return returned;
            }
            returned += _result;
            returned += usageStatistics();
            
            return returned;
        }

        /// <summary>
        /// Overridden version to display custom statistics
        /// </summary>
        /// <returns></returns>
        protected override string usageStatistics()
        {
            string returned = "";
            // Only the hours, minutes and seconds components are shown, so a run lasting a day or
            // more drops its days.
            TimeSpan elapsedTime = _endOptimisation - _startOptimisation;

            returned +="Performed calibration in "+
                elapsedTime.Hours+"h "+elapsedTime.Minutes+"min."+elapsedTime.Seconds+" s \n\n";
            
            return returned;
        }

        public ParameterSet[] GetBestParameterSets(int numBestSets)
        {
            if (_parameterSets == null)
            {
                return new ParameterSet[0]; //optimisation was prematurely stopped, return an empty array
            }

            ParameterSet[] pSets = _parameterSets.GetFlattenedParameterSetTree();
            // The order comes from ParameterSet's own comparison, and the sets that sort first are
            // the ones treated as best.
            Array.Sort(pSets);

            // The count is clamped to the range from 0 to pSets.Length; asking for 5 out of 3 sets
            // yields 3, and a negative request yields an empty array.
            ParameterSet[] bestSets = new ParameterSet[Math.Max(0, Math.Min(pSets.Length, numBestSets))];
            for (int i = 0; i < bestSets.Length; i++)
            {
                // A new ParameterSet is built from each sorted entry instead of returning the
                // instance held in the tree.
                bestSets[i] = new ParameterSet(pSets[i]);
            }
            return bestSets;
        }

    }

}
