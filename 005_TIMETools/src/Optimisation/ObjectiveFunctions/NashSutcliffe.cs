/*
 * Computes the Nash-Sutcliffe efficiency in two passes over the observed items: the first finds
 * the mean of the observed values that both data hold, and the second sums the squared errors and
 * the squared deviations from that mean. Since 1 is best, minimise is false.
 */
using System;
using TIME.Core;

namespace TIME.Tools.Optimisation.ObjectiveFunctions
{
    /// <summary>
    /// The Nash-Sutcliffe efficiency, 1 - sum((o - c)^2) / sum((o - mean(o))^2), over the items
    /// both data hold; 1 is a perfect fit
    /// </summary>
    [Serializable]
    public class NashSutcliffe : ObjectiveFunction
    {
        public override double distance(Data observed, Data calculated)
        {
            double sum = 0;
            int n = 0;
            // Both passes run over observed's item count, so calculated must hold at least as many
            // items.
            for (int i = 0; i < observed.itemCount(); i++)
            {
                if (!bothHold(observed, calculated, i)) continue;
                sum += observed[i];
                n++;
            }
            // With no item held by both, n is 0 and the mean is NaN, which makes the result NaN.
            double mean = sum / n;
            double errors = 0, variance = 0;
            for (int i = 0; i < observed.itemCount(); i++)
            {
                if (!bothHold(observed, calculated, i)) continue;
                errors += (observed[i] - calculated[i]) * (observed[i] - calculated[i]);
                variance += (observed[i] - mean) * (observed[i] - mean);
            }
            // Example: observed 1, 2, 3 with calculated 1, 2, 4 give a mean of 2, errors 1 and
            // variance 2, so the result is 0.5. If every observed value equals the mean, variance
            // is 0.
            return 1.0 - errors / variance;
        }

        public override bool minimise
        {
            get { return false; }
        }
    }
}
