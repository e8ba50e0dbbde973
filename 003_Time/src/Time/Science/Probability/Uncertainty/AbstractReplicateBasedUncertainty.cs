using System;
using TIME.Core.Uncertainty;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Core;

namespace TIME.Science.Probability.Uncertainty
{
    /// <summary>
    /// An uncertainty describing what happens at all index in a set of Data (typically, a set of time
    /// series for which at least 2 series exist, and all have the same time stamps).
    /// </summary>
    /// <remarks>This class should be subclassed to create a new type of uncertainty 
    /// (e.g. Gaussian, Uniform, Lognormal, etc.).</remarks>
    public abstract class AbstractReplicateBasedUncertainty : DataUncertainty, IProcess
    {
        protected const string MSG_CANNOT_GET_UNCERTAINTY = "cannot derive uncertainty from replicates";

        /// <summary>
        /// Analyses the replicates so as to derive a level of uncertainty associated to the
        /// output of the analysis, built as a single Data object (of the same type as the inputs, 
        /// but with a single series...).
        /// 
        /// The measure of central tendancy depends on the type of this class. For example, the Gaussian
        /// version computes a mean and several standard deviations for each index over all the replicates - 
        /// outputs 68% and 95% uncertainty bounds for uncertainty.
        /// </summary>
        /// <param name="replicates">A set of Data to analyse, each member must be scalar (= a 'standard' Data, not a TimeSeries),
        /// of the same type (and with the same length), ordered in the same way.</param>
        public abstract Data analyseReplicates(Data[] replicates);

        #region Implementating IProcess
        public event ProgressDelegate UpdateProgress;

        protected void onUpdateProgress(int currentIndex, int count)
        {
            if (count <= 0)
                return;
            onUpdateProgress(((double)currentIndex) / ((double)count) * 100);
        }
        protected void onUpdateProgress(double percentComplete)
        {
            if (UpdateProgress != null)
                UpdateProgress(this, new ProgressEventArgs(percentComplete));
        }
        #endregion
   
        protected ResizeableData valuesAtIndex(Data[] replicates, int index)
        {
            ResizeableData d = new ResizeableData(replicates.Length);
            foreach (Data r in replicates)
                d.add(r[index]);
            return d;
        }

        #region Helper methods

        protected static void checkReplicates(Data[] replicates)
        {
            if (replicates == null)
                throw new ArgumentNullException("replicates", "Null reference: " + AbstractReplicateBasedUncertainty.MSG_CANNOT_GET_UNCERTAINTY);
            if (replicates.Length == 0)
                throw new ArgumentException("empty array: " + AbstractReplicateBasedUncertainty.MSG_CANNOT_GET_UNCERTAINTY, "replicates");
            checkCompatibleData(replicates);
        }

        private static void checkCompatibleData(Data[] replicates)
        {
            Data first = replicates[0];
            for (int j = 1; j < replicates.Length; j++)
                if (!replicates[j].comparable(first))
                    throw new ArgumentException(
                      "AbstractReplicateBasedUncertainty works only with comparable Data. One of the Data object in the array is not comparable to the others."
                    );
        }

        #endregion
    }
}
