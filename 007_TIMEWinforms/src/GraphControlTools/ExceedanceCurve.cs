/*
 * Builds exceedance-style X and Y arrays from a TimeSeries: values are sorted ascending into
 * YValues, and XValues starts at 1.0 and falls by 1/(n+1) per item. For n = 3, that gives X values
 * 1.0, 0.75 and 0.5 against the three values from smallest to largest.
 */
using TIME.DataTypes;

namespace TIME.Winforms.GraphControlTools
{
    public class ExceedanceCurve
    {
        private double[] _xvalues;
        private double[] _yvalues;

        public ExceedanceCurve(TimeSeries ts)
        {
            _yvalues = new double[ts.count()];
            _xvalues = new double[ts.count()];
            TimeSeries sortedTS = new TimeSeries(ts);
           
            if (sortedTS.count() > 0)
                ChartControlCommonLibrary.QuickSort(sortedTS, 0, sortedTS.count()-1);

            // Empty input leaves both arrays empty.
            if (_xvalues.Length > 0)
                _xvalues[0] = 1.0;
            for (int i = 0; i < sortedTS.count(); i++)
            {
                _yvalues[i] = sortedTS[i];
                if (i > 0)
                    _xvalues[i] = _xvalues[i - 1] -  1.0/(sortedTS.count()+1);
            }       
        }

        public double[] YValues
        {
            get
            {
                return _yvalues;
            }
        }

        public double[] XValues
        {
            get
            {
                return _xvalues;
            }
        }
    }
}
