namespace TIME.Science.Statistics
{
    /// <summary>
    /// A range of values from lBound to uBound, e.g. one class of a classification.
    /// </summary>
    public class Interval
    {
        public double lBound;
        public double uBound;

        public Interval(double lBound, double uBound)
        {
            this.lBound = lBound;
            this.uBound = uBound;
        }

        public override string ToString()
        {
            return lBound + " - " + uBound;
        }
    }
}
