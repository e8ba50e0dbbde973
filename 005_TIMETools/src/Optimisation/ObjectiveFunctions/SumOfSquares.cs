using System;
using TIME.Core;

namespace TIME.Tools.Optimisation.ObjectiveFunctions
{
    /// <summary>
    /// The sum of the squared differences, over the items both data hold
    /// </summary>
    [Serializable]
    public class SumOfSquares : ObjectiveFunction
    {
        public override double distance(Data observed, Data calculated)
        {
            double sum = 0;
            for (int i = 0; i < observed.itemCount(); i++)
            {
                if (!bothHold(observed, calculated, i)) continue;
                double d = observed[i] - calculated[i];
                sum += d * d;
            }
            return sum;
        }

        public override bool minimise
        {
            get { return true; }
        }
    }
}
