using TIME.Core;

namespace TIME.Science.Statistics
{
    /// <summary>
    /// Splits the range of a Data's values into a number of intervals (classes), e.g. for a
    /// discrete colour scheme. Subclasses, found by Finder and made with their parameterless
    /// constructor, decide where the bounds go.
    /// </summary>
    public abstract class IntervalGenerator
    {
        public abstract Interval[] createIntervals(Data d, int num);
    }

    /// <summary>
    /// num intervals of equal width from the data's Min to its Max.
    /// </summary>
    public class EqualIntervalGenerator : IntervalGenerator
    {
        public override Interval[] createIntervals(Data d, int num)
        {
            double min = d.Min;
            double width = (d.Max - min) / num;
            Interval[] result = new Interval[num];
            for (int i = 0; i < num; i++)
                result[i] = new Interval(min + i * width, i == num - 1 ? d.Max : min + (i + 1) * width);
            return result;
        }

        public override string ToString()
        {
            return "Equal intervals";
        }
    }
}
