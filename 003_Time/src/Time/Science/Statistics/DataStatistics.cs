using System;
using System.Collections;
using System.Collections.Generic;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.Science.Probability;

namespace TIME.Science.Statistics
{
    /// <summary>
    /// A collection of static functions to calculate statistics.
    /// </summary>
    /// <remarks>
    /// Formulas and check data used here are from the books
    /// <i>&quot;Probability and Statistics for Engineers, Sixth Edition&quot; </i> and
    /// <i>&quot;Statistics&quot; </i>.
    /// The syllabus is based upon those used by the University of Queensland units
    /// CIVIL2023 and CIVIL2080.
    /// </remarks>
    public class DataStatistics
    {
        #region Constants

        /// <summary>
        /// The minimum value for the difference between two data items for it to be considered in
        /// BoxCox transformations
        /// </summary>
        public const double MIN_DIFF_VALUES_FOR_BOXCOX = 1e-03;

        #endregion Constants

        #region Constructors

        /// <summary>
        /// Hide the default constructor
        /// </summary>
        protected DataStatistics()
        {
        }

        #endregion Constructors

        #region Static Methods

        /// <summary>
        /// CIVIL2080: Confidence Interval about the Sample mean
        /// </summary>
        /// <remarks>
        /// We are interested here in the true population mean and want t find the lower and upper
        /// boundaries, that is the confidence interval, denoted CI(m) for it. The formula and the check data
        /// are taken from Chap 8, remark 11 "Interval Estimation of Mean Values", pp 299-303.
        ///
        /// CIVIL2080 CheckData, units are feet, all values rounded to 2dp
        /// HINT: - if this seems too easy, scroll down to the bottom of the CheckData
        ///       - small values in the calc section are almost always due to rounding
        /// Insert Confidence Limits ( should be  9.99  12.33 )   95%
        /// Insert Confidence Limits ( should be  9.69  12.63 )   99%
        /// </remarks>
        /// <param name="sampleData">the sample CheckData</param>
        /// <param name="sizeOfInterval">
        /// the size of the confidence in one subinterval. The complete
        /// confidence interval is the given interval twice, on each side of the sample mean.
        /// </param>
        public static double[] ConfidenceIntervalAboutTheMean(Data sampleData, double sizeOfInterval)
        {
            if (sampleData == null)
            {
                throw new ArgumentNullException("sampleData", "Invalid data");
            }
            if (!(sizeOfInterval > 0) || !(sizeOfInterval < 1))
            {
                throw new ArgumentException("Invalide data", "sizeOfInterval");
            }

            // The formula is:
            // CI(m) = xBar +- t(1 - sizeOfInterval, n-1) * s/sqrt(n)

            int n = sampleData.NotNullCount;
            double xBar = DataStatistics.mean(sampleData);
            double var = DataStatistics.variance(sampleData);
            double s = DataStatistics.standardError(n, var);

            int v = n - 1;
            double p = 1 - sizeOfInterval;

            double left = xBar - t.Inverse(p, v) * s;
            double right = xBar + t.Inverse(p, v) * s;

            return new double[] {left, right};
        }

        /// <summary>
        /// CIVIL2080: formula 8.62, p303
        /// </summary>
        /// <remarks>
        /// CIVIL2080 CheckData, units are feet, all values rounded to 2dp
        /// Insert t statistic ( should be  2.87 )
        /// </remarks>
        /// <param name="xBar">x-bar</param>
        /// <param name="mu">mu</param>
        /// <param name="sampleStdDev">sample Std Dev</param>
        /// <param name="n">sample size</param>
        public static double tStatistic(double xBar, double mu, double sampleStdDev, int n)
        {
            double rval = (xBar - mu) / (sampleStdDev / Math.Sqrt(n));
            if (Double.IsInfinity(rval))
            {
                throw new ArgumentException(
                    "The statistic is infinity. This is most likely a result of using 0 for the sampleStdDev", "sampleStdDev");
            }
            return rval;
        }

        /// <summary>
        /// CIVIL2080: The pooled estimator of the mean value (6.13), p223
        /// </summary>
        /// <remarks>
        /// <pre>
        /// CIVIL2080 CheckData
        /// Insert Pooled mean  ( should be  52.43 )
        /// </pre>
        /// </remarks>
        /// <param name="x">a sample CheckData</param>
        /// <param name="y">a sample CheckData</param>
        public static double pooledMean(Data x, Data y)
        {
            int n = x.itemCount();
            int m = y.itemCount();
            double xBar = DataStatistics.mean(x);
            double yBar = DataStatistics.mean(y);
            return (n * xBar + m * yBar) / (n + m);
        }

        /// <summary>
        /// CIVIL2080: The pooled estimator of the variance (6.14), p223
        /// </summary>
        /// <remarks>
        /// <pre>
        /// CIVIL2080 CheckData, units are feet, all values rounded to 2dp
        /// Insert Pooled variance	( should be  2767.20 )
        /// </pre>
        /// </remarks>
        /// <param name="x">a sample CheckData</param>
        /// <param name="y">a sample CheckData</param>
        public static double pooledVariance(Data x, Data y)
        {
            int n = x.itemCount();
            int m = y.itemCount();
            double s12 = DataStatistics.variance(x);
            double s22 = DataStatistics.variance(y);
            return (n * s12 + m * s22) / (n + m);
        }

        /// <summary>
        /// CIVIL2080: Uses the alternative formula, (4.12), p101, which is cheaper to calculate
        /// </summary>
        /// <param name="size">the size of the given data</param>
        /// <param name="sumOfLogarithms">the sum of the logarithms of the given data</param>
        /// <returns>the geometric mean</returns>
        public static double geometricMean(int size, double sumOfLogarithms)
        {
            return Math.Exp((sumOfLogarithms) / size);
        }

        /// <summary>
        /// CIVIL2080: (4.12) p100
        /// </summary>
        public static double geometricMean(Data data)
        {
            return DataStatistics.geometricMean(data.itemCount(), DataStatistics.sumOfLogarithms(data, 0, data.itemCount() - 1));
        }

        /// <summary>
        /// CIVIL2080: Shah: frames B, p75
        /// </summary>
        /// <remarks>
        /// <pre>
        /// <code> double   d = DataStatistics.durbinWatson(t1);</code>
        /// CIVIL2080 CheckData, 0.306471
        /// Durbin Watson statistic should be 0.306471
        /// </pre>
        /// </remarks>
        /// <param name="data">The data to do the calculation on.</param>
        public static double durbinWatson(Data data)
        {
            double numerator = 0, denominator = 0;
            denominator = data[0] * data[0];
            for (int i = 1; i < data.itemCount(); i++)
            {
                double diff = data[i] - data[i - 1];
                numerator += diff * diff;
                denominator += data[i] * data[i];
            }
            double result = numerator / denominator;
            // no checks currently of the result. 
            return result;
        }

        /// <summary>
        /// CIVIL2080: 4.46
        /// </summary>
        /// <remarks>
        /// CIVIL2080 CheckData, units are feet, all values rounded to 2dp
        /// Standardise the draft CheckData:
        /// Insert Standardized Draft CheckData ( should be
        /// -2.631573 -0.5312845 -0.2247127 ... 0.6841185 1.697934 2.537107 )
        /// </remarks>
        /// <param name="data"></param>
        /// <param name="mean"></param>
        /// <param name="standardDeviation"></param>
        public static void standardize(Data data, double mean, double standardDeviation)
        {
            int i = data.itemCount();
            while (--i >= 0) // covers empty CheckData count
            {
                data[i] = (data[i] - mean) / standardDeviation;
            }
        }

        /// <summary>
        /// Shorthand for sumOfPowerDeviations(data, -1, 0c, from, to)
        /// </summary>
        public static double sumOfInversions(Data data, int from, int to)
        {
            return DataStatistics.sumOfPowerDeviations(data, -1, 0, from, to);
        }

        /// <summary>
        /// Sum of the logarithms
        /// </summary>
        public static double sumOfLogarithms(Data data, int from, int to)
        {
            if (from == Int32.MinValue)
            {
                throw new OverflowException();
            }

            double sumOfLogarithms = 0;
            int i = from - 1;
            while (++i <= to)
            {
                sumOfLogarithms += Math.Log(data[i]);
            }
            return sumOfLogarithms;
        }

        /// <summary>
        /// =sumOfPowerDeviations(data, k, c, 0, data.itemCount()-1)
        /// </summary>
        ///<seealso cref="DataStatistics.sumOfPowerDeviations(Data, int, double, int, int)"/>
        /// <param name="data">the CheckData</param>
        /// <param name="k">the power to take the deviations to</param>
        /// <param name="c">the constant to use for the CheckData</param>
        public static double sumOfPowerDeviations(Data data, int k, double c)
        {
            return DataStatistics.sumOfPowerDeviations(data, k, c, 0, data.itemCount() - 1);
        }

        /// <summary>
        /// (4.23) p105
        /// </summary>
        /// <remarks>
        /// CIVIL2080 CheckData, units are feet, all values rounded to 2dp
        /// Insert Moment = 1925.62 ( units are feet squared )
        /// </remarks>
        /// <param name="data">the CheckData</param>
        /// <param name="k">the power to take the deviations to</param>
        /// <param name="c">the constant to use for the CheckData</param>
        /// <param name="from" />
        /// <param name="to" />
        public static double sumOfPowerDeviations(Data data, int k, double c, int from, int to)
        {
            double sumOfPowerDeviations = 0, temp;
            if (from == Int32.MinValue)
            {
                throw new OverflowException();
            }
                
            int i;
            // This switch is used to reduce number of calls to Math.Pow(), which is quite resource consuming
            switch (k)
            {
                case (-2):
                    if (c == 0)   // no need to do the subtraction
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            temp = data[i];
                            sumOfPowerDeviations += (1 / (temp * temp));
                        }
                    }
                    else
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            temp = data[i] - c;
                            sumOfPowerDeviations += (1 / (temp * temp));
                        }
                    }
                    break;
                case (-1):
                    if (c == 0)   // no need to do the subtraction
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            sumOfPowerDeviations += (1 / data[i]);
                        }
                    }
                    else
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            sumOfPowerDeviations += (1 / (data[i] - c));
                        }
                    }
                    break;
                case (0):
                    sumOfPowerDeviations += (to - from) + 1;
                    break;
                case (1):
                    if (c == 0)  // no need to do the subtraction
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            sumOfPowerDeviations += data[i];
                        }
                    }
                    else
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            sumOfPowerDeviations += (data[i] - c);
                        }
                    }
                    break;
                case (2):
                    if (c == 0)  // no need to do the subtraction
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            temp = data[i];
                            sumOfPowerDeviations += (temp * temp);
                        }
                    }
                    else
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            temp = data[i] - c;
                            sumOfPowerDeviations += (temp * temp);
                        }
                    }
                    break;
                case (3):
                    if (c == 0)  // no need to do the subtraction
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            temp = data[i];
                            sumOfPowerDeviations += (temp * temp * temp);
                        }
                    }
                    else
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            temp = data[i] - c;
                            sumOfPowerDeviations += (temp * temp * temp);
                        }
                    }
                    break;
                case (4):
                    if (c == 0)   // no need to do the subtraction
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            temp = data[i];
                            sumOfPowerDeviations += (temp * temp * temp * temp);
                        }
                    }
                    else
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            temp = data[i] - c;
                            sumOfPowerDeviations += (temp * temp * temp * temp);
                        }
                    }
                    break;
                case (5):
                    if (c == 0)   // no need to do the subtraction
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            temp = data[i];
                            sumOfPowerDeviations += (temp * temp * temp * temp * temp);
                        }
                    }
                    else
                    {
                        i = from - 1;
                        while (++i <= to)
                        {
                            temp = data[i] - c;
                            sumOfPowerDeviations += (temp * temp * temp * temp * temp);
                        }
                    }
                    break;
                default:
                    i = from - 1;
                    while (++i <= to)
                    {
                        sumOfPowerDeviations += Math.Pow(data[i] - c, k);
                    }
                    break;
            }
            return sumOfPowerDeviations;
        }

        /// <summary>
        /// Shorthand for sumOfPowerDeviations(data, k, 0c)
        /// </summary>
        public static double sumOfPowers(Data data, int k)
        {
            return DataStatistics.sumOfPowerDeviations(data, k, 0);
        }

        /// <summary>
        /// CIVIL2080: (4.36), p108
        /// </summary>
        /// <remarks>
        /// CIVIL2080 CheckData,
        /// Insert Sum of Squared Deviations 0.3921273
        /// </remarks>
        /// <param name="size"></param>
        /// <param name="variance"></param>
        public static double sumOfSquaredDeviations(int size, double variance)
        {
            return variance * checked(size - 1);
        }

        /// <summary>
        /// CIVIL2080: (4.21), p104
        /// </summary>
        /// <remarks>
        /// CIVIL2080 CheckData, units are feet, all values rounded to 2dp
        /// Insert Sum of squares  ( should be 52988.52 )
        /// </remarks>
        public static double sumOfSquares(Data data)
        {
            return DataStatistics.sumOfPowerDeviations(data, 2, 0);
        }

        /// <summary>
        /// CIVIL2080: (8.7) p291
        /// </summary>
        /// <remarks>
        /// CIVIL2080 CheckData, units feet, all rounded to 2dp
        /// Estimate the standard error of the variance ( should be 37.46 )
        /// </remarks>
        /// <param name="size"></param>
        /// <param name="variance"></param>
        /// <returns></returns>
        public static double standardError(int size, double variance)
        {
            return Math.Sqrt(variance / size);
        }

        /// <summary>
        /// CheckData is of type nominal/rank/interval/ratio, weights is only ratio
        /// CIVIL2080 CheckData, units g/m3, all values rounded to 1dp,
        /// Insert Weighted Mean for downstream TN    (should be 2.3)
        /// </summary>
        public static double weightedMean(Data data, Data weights)
        {
            double total = 0;
            double totalWeight = 0;
            int i = data.itemCount();
            while (--i >= 0) // covers empty CheckData count
            {
                total += data[i] * weights[i];
                totalWeight += weights[i];
            }
            return total / totalWeight;
        }

        /// <summary>
        /// Shorthand for (m3/s3)
        /// </summary>
        public static double skew(double moment3, double standardDeviation)
        {
            return moment3 / (standardDeviation * standardDeviation * standardDeviation);
        }

        /// <summary>
        /// CIVIL2080: 4.24, (4.24), p105 (page about Moments)
        /// </summary>
        /// <remarks>
        /// There are a handful of different options for this formula at :
        /// http://www.mathworld.com/skewness.html
        /// Dunno why this has been chosen as it makes it sensitive to the exponentiation
        /// algorithm used (going to be differnet in .NET to Delphi).
        /// Covered in CIVIL2080 pp44-45 and the tutorial, but not in the recommended
        /// reading (p109)
        ///
        /// See also, CIVIL2020 Sheet 2 Q.25
        /// No check data from CIVIL2080
        /// </remarks>
        public static double skew(Data data, double mean, double standardDeviation)
        {
            double f3 = DataStatistics.sumOfPowerDeviations(data, 3, mean) / data.itemCount();
            return DataStatistics.skew(f3, standardDeviation);
        }

        /// <summary>
        /// CIVIL2080: frame B, p72,73
        /// CIVIL2080 CheckData, number of events > GoalPosted_m3, Physical: 3
        /// </summary>
        public static int numEquals(Data d, double val)
        {
            int counter = 0;
            if (d == null)
            {
                return 0;
            }
            int n = d.itemCount();
            for (int i = 0; i < n; i++)
            {
                double temp = d[i];
                if (temp != d.NullValue)
                {
                    if (temp == val)
                    {
                        counter++;
                    }
                }
            }
            return counter;
        }

        /// <summary>
        /// CIVIL2080: frame B, p72,73
        /// </summary>
        public static int numNotEquals(Data d, double val)
        {
            int counter = 0;
            if (d == null)
            {
                return 0;
            }
            int n = d.itemCount();
            for (int i = 0; i < n; i++)
            {
                double temp = d[i];
                if (temp != d.NullValue)
                {
                    if (temp != val)
                    {
                        counter++;
                    }
                }
            }
            return counter;
        }

        /// <summary>
        /// Sames as CIVIL2080: CIVIL2080: 4.1, (4.19), p100
        /// </summary>
        public static double total(Data d)
        {
            return DataStatistics.total(d, 0, d.itemCount());
        }

        /// <summary>
        /// Relative difference between Calculated and Generated statistics, expressed as a fraction.
        /// If Observed total is 0 then:
        ///  - returns - Infinity if Calculated total is less that 0
        ///  - returns + Infinity if Calculated total is greater than 0
        ///  - returns 0 otherwise (Calculated total is also 0)
        /// </summary>
        /// <returns>Relative difference fraction, -Infinity, +Infinity or 0</returns>
        public static double relativeDifference(Data observed, Data calculated)
        {
            double totalObs = 0;
            double totalCalc = 0;
            CalcTotal(calculated, observed, out totalCalc, out totalObs);

            if (totalObs == 0)
            {
                if (totalCalc < 0)
                    return Double.NegativeInfinity;
                else if (totalCalc > 0)
                    return Double.PositiveInfinity;
                else
                    return 0;
            }
            return (totalCalc - totalObs) / totalObs;
        }

        private static void CalcTotal(Data calculated, Data observed, out double totalCalc, out double totalObs)
        {
            totalObs = 0;
            totalCalc = 0;
            double obsVal;
            double calcVal;
            double minItems = Math.Min(calculated.itemCount(), observed.itemCount());
            for (int i = 0; i < minItems; i++)
            {
                calcVal = calculated[i];
                obsVal = observed[i];
                if (obsVal != observed.NullValue && calcVal != calculated.NullValue)
                {
                    totalCalc += calcVal;
                    totalObs += obsVal;
                }
            }
        }

        /// <summary>
        /// Ln of Total Ratio difference between Calculated and Observed statistics.
        /// If Observed total is 0 then returns + Infinity
        /// </summary>
        /// <returns>ln of Total Ratio difference fraction or + Infinity</returns>
        public static double LnRatioDifference(Data observed, Data calculated)
        {
            double totalObs = 0;
            double totalCalc = 0;
            CalcTotal(calculated, observed, out totalCalc, out totalObs);

            if (totalObs == 0)
            {
                return Double.PositiveInfinity;
            }
            return Math.Log(Math.Max(totalCalc, 0.01) / totalObs);
        }

        public static double stdDev(double[] d)
        {
            if (d == null || d.Length == 0)
            {
                return Double.NaN;
            }

            int n = d.Length;
            double sumsquares = 0.0;
            double mean = DataStatistics.mean(d);
            for (int i = 0; i < n; i++)
            {
                sumsquares += ((mean - d[i]) * (mean - d[i]));
            }
            return Math.Sqrt(sumsquares / n);
        }

        /// <summary>
        /// CIVIL2080: 4.1, (4.19), p100
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Any problems with the CheckData will cause an ArgumentException to be thrown
        /// </exception>
        public static double total(Data data, int from, int count, out bool hasNullValues)
        {
            int max = from + count;
            double nullvalue = data.NullValue;
            double val;
            double totalValue = 0;
            hasNullValues = false;
            for (int i = from; i < max; i++)
            {
                val = data[i];
                if (val != nullvalue)
                {
                    totalValue += val;
                }
                else
                {
                    hasNullValues = true;
                }
            }
            return totalValue;
        }

        public static double total(Data data, int from, int count)
        {
            bool ignored = false;
            return total(data, from, count, out ignored);
        }

        /// <summary>
        /// CIVIL2080: This is exlained as complicated, frame C, rank stats, p104, (C)
        /// Median function is page C 104, this is C 104
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Any problems with the CheckData will cause an ArgumentException to be thrown
        /// </exception>
        public static double mean(Data data, int from, int count, out bool hasNullValues)
        {
            int max = from + count;
            double nullvalue = data.NullValue;
            double val;
            double totalValue = 0;
            int numitems = 0;
            hasNullValues = false;
            for (int i = from; i < max; i++)
            {
                val = data[i];
                if (val != nullvalue)
                {
                    totalValue += val;
                    numitems++;
                }
                else
                {
                    hasNullValues = true;
                }
            }
            if (numitems == 0)
            {
                return nullvalue;
            }
            else
            {
                return totalValue / numitems;
            }
        }

        public static double mean(Data data, int from, int count)
        {
            bool ignored = false;
            return mean(data, from, count, out ignored);
        }

        public static double mean(double[] d)
        {
            if (d == null || d.Length == 0)
            {
                return Double.NaN;
            }

            int n = d.Length;
            double totalValue = 0.0;
            for (int i = 0; i < n; i++)
            {
                totalValue += d[i];
            }
            return totalValue / n;
        }

        public static double mean(Data d)
        {
            return DataStatistics.mean(d, 0, d.itemCount());
        }

        public static int NumberOfNullValues(Data d)
        {
            int count = d == null ? 0 : d.itemCount();
            if (d == null || count == 0) return 0;
            int nv = 0;
            double nullval = d.NullValue;
            for (int i = 0; i < count; i++)
            {
                if (d[i] == nullval)
                {
                    nv++;
                }
            }
            return nv;
        }

        /// <summary>
        /// CIVIL2080: frame B, p72,73
        /// CIVIL2080 CheckData, calculate relative frequency of events > GoalPosted_m3 (which are the threats)
        /// </summary>
        public static double relativeFrequency(Data d, double val)
        {
            testData(d);
            int threats = 0;
            int n = d.itemCount();
            for (int i = 0; i < n; i++)
            {
                if (d[i] == val) { threats++; }
            }
            return (double)threats / (double)n;
        }

        [Aka("Sum of squares of errors")]
        [Minimise(true)]
        public static double sumSquaresErrors(Data x, Data y)
        {
            double sumSquare = 0;
            int xCount = x.itemCount();
            int yCount = y.itemCount();
            double xNullvalue = x.NullValue;
            double yNullvalue = y.NullValue;
            {
                double valx, valy, diff;
                int n = Math.Min(xCount, yCount);
                for (int i = 0; i < n; i++)
                {
                    valx = x[i];
                    valy = y[i];
                    if (valx != xNullvalue && valy != yNullvalue)
                    {
                        diff = valx - valy;
                        sumSquare += diff * diff;
                    }
                }
            }
            return sumSquare;
        }

        [Aka("|log(Calc) - log(Obs)|")]
        [Minimise(true)]
        public static double sumAbsDiffLog(Data observed, Data calculated, double minAccepted)
        {
            double sumDiff = 0;

            double minVal = Math.Max(1e-10, minAccepted);

            int minItems = Math.Min(observed.itemCount(), calculated.itemCount());
            double calcVal, obsVal;
            double calcNullValue = calculated.NullValue;
            double obsNullValue = observed.NullValue;
            for (int i = 0; i < minItems; i++)
            {
                calcVal = calculated[i];
                obsVal = observed[i];
                if (calcVal != calcNullValue && obsVal != obsNullValue)
                {
                    sumDiff += Math.Abs(Math.Log10(Math.Max(calcVal, minVal)) - Math.Log10(Math.Max(obsVal, minVal)));
                }
            }

            return sumDiff;
        }

        public static double stdDev(Data d)
        {
            return Math.Sqrt(DataStatistics.variance(d));
        }

        /// <summary>
        /// Biased calculation (equivalent to stdDev without Bessels correction)
        /// </summary>
        /// <returns></returns>
        public static double stdDevBiased(Data d)
        {
            return Math.Sqrt(DataStatistics.varianceBiased(d));
        }

        public static double stdDevBiased(Data d, int from, int count)
        {
            return Math.Sqrt(DataStatistics.varianceBiased(d, from, count));
        }

        /// <summary>
        /// CIVIL2080: CV, Coefficients of Variation, p104, (B)
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Any problems with the CheckData will cause an ArgumentException to be thrown
        /// </exception>
        public static double CV(Data d)
        {
            return DataStatistics.stdDev(d) / DataStatistics.mean(d);
        }

        public static double stdDev(Data d, int from, int count)
        {
            return Math.Sqrt(variance(d, from, count));
        }

        public static double sum(Data d)
        {
            return DataStatistics.total(d);
        }

        /// <summary>
        /// CIVIL2080: 4.39, p108, (Bessels Correction)
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Any problems with the CheckData will cause an ArgumentException to be thrown
        /// </exception>
        /// <exception cref="ArgumentException">
        /// if the CheckData is empty
        /// </exception>
        public static double variance(Data d)
        {
            if (d == null)
            {
                throw new ArgumentException("Invalid Data", "d");
            }
            return variance(d, 0, d.itemCount());
        }

        /// <summary>
        /// Biased calculation (equivalent to Variance without Bessels correction)
        /// </summary>
        /// <returns>Variance result</returns>
        /// <exception cref="ArgumentException">Invalid data</exception>
        public static double varianceBiased(Data d)
        {
            if (d == null)
            {
                throw new ArgumentException("Invalid Data", "d");
            }
            return varianceBiased(d, 0, d.itemCount());
        }

        /// <summary>
        /// CIVIL2080: 4.40, p108, modified with (Bessels Correction)
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Any problems with the CheckData will cause an ArgumentException to be thrown
        /// </exception>
        /// <exception cref="ArgumentException">
        /// If the CheckData is empty, or is an 'empty sample'.
        /// </exception>
        public static double variance(Data d, int from, int count)
        {
            int numOfNonNullItems;
            double variance = DataStatistics.varianceBiased(d, from, count, out numOfNonNullItems);
            if (numOfNonNullItems == 0)
            {
                throw new ArgumentException("Empty data", "d");
            }
            if (numOfNonNullItems == 1)
            {
                return 0.0;
            }
            variance /= (numOfNonNullItems - 1);

            return variance;
        }

        /// <summary>
        /// This is pretty much the same a variance, just without Bessels Correction
        /// </summary>
        public static double varianceBiased(Data d, int from, int count)
        {
            if (d == null)
            {
                throw new ArgumentException("Invalid Data", "d");
            }
            int numOfNonNullItems;
            double variance = DataStatistics.varianceBiased(d, from, count, out numOfNonNullItems);
            if (numOfNonNullItems == 1)
            {
                return 0.0;
            }
            variance /= numOfNonNullItems;

            return variance;
        }

        private static double varianceBiased(Data d, int from, int count, out int numNonNull)
        {
            double variance = 0.0;
            double val = 0.0;
            int nonNullCount = 0;

            double mean = DataStatistics.mean(d, from, count);
            int max = from + count;
            for (int i = from; i < max; i++)
            {
                val = d[i];
                if (val != d.NullValue)
                {
                    double diff = val - mean;
                    variance += diff * diff;
                    nonNullCount++;
                }
            }
            if (nonNullCount == 0)
            {
                throw new ArgumentException("Empty data", "d");
            }
            numNonNull = nonNullCount;

            return variance;
        }

        public static double skewnessCoefficient(Data d)
        {
            testData(d);
            double mean = DataStatistics.mean(d);
            double stdDev = DataStatistics.stdDev(d);
            double skew = 0.0;
            int count = d.itemCount();
            int nonNullCount = 0;
            if (Math.Abs(stdDev) < 1e-10)
            {
                return 0.0;
            }

            for (int i = 0; i < count; i++)
            {
                if (d[i] != d.NullValue)
                {
                    double diff = d[i] - mean;
                    skew += diff * diff * diff;
                    nonNullCount++;
                }
            }
            if (nonNullCount > 2)
            {
                skew *= nonNullCount / ((nonNullCount - 1) * (double)(nonNullCount - 2) * Math.Pow(stdDev, 3));
            }
            else
            {
                skew = Double.NaN;
            }

            return skew;
        }

        /// <summary>
        /// CIVIL2080: Frame C, p123
        /// twice for convenience, different return type for data check below
        /// http://www.mathworld.com/product-momentcorrelationcoefficient.html
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Any problems with the CheckData will cause an ArgumentException to be thrown
        /// </exception>
        [Minimise(false)]
        public static double correlation(Data x, Data y)
        {
            return DataStatistics.correlation(x, 0, y, 0, x.itemCount());
        }

        public static double lagAutoCorrelation(Data x, int lag)
        {
            int alag = Math.Abs(lag);
            if (alag > x.itemCount())
            {
                throw new ArgumentException("Error: lagAutoCorrelation - lag is large than data size.");
            }

            return DataStatistics.correlation(x, 0, x, alag, x.itemCount() - alag);
        }

        /// <summary>
        /// Calculates correlation of x to y with lag specified. 
        /// Note, the lag is relative to the first dataSet, so if
        /// a lag of -2 is specified, x is compared to y-2, and 
        /// what this means is that y will be perceived as -2 periods
        /// prior.
        /// Therefore result of correlation(x,y,lag) gives same value 
        /// as that of correlation (y,x,-lag) (values 
        /// lagAutoCorrelation(y,-lag) or lagAutoCorrellation(x,lag) 
        /// also can be useful).
        /// Positive Lag, moves the first data set up in relation to the second data set,
        /// or, in other words - moves the starting cell of the first data set to the right, 
        /// keeping the cell of the second data set anchored. Positive lag implies that the 
        /// second CheckData is behind the first by the lag number of steps.
        /// With a negative lag it is easy if you want to shift the y values down in relation to the 
        /// x values, not that I understand why you would want to do that.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="lag"></param>
        /// <returns></returns>
        public static double correlation(Data x, Data y, int lag)
        {
            int tmpxcount = x.itemCount();
            int tmpycount = y.itemCount();

            int xfrom = 0;
            int yfrom = 0;
            int count = 0;
            if (lag >= 0)
            {
                xfrom = 0;
                yfrom = lag;
                count = Math.Max(0, Math.Min(tmpxcount - lag, tmpycount - lag));
            }
            else
            {
                int aLag = Math.Abs(lag);
                xfrom = aLag;
                yfrom = 0;
                count = Math.Max(0, Math.Min(tmpxcount - aLag, tmpycount - aLag));
            }

            return DataStatistics.correlation(x, xfrom, y, yfrom, count);
        }

        /// <summary>
        /// Overloaded version of the ordinary correlation, used when  CheckData is shifted (used for lag
        /// correlation coefficients).  Note that chances are already made to size of individual
        /// energies, so that desired value is obtained for count. If to small count is passed
        /// function will return erroneously high or low value.
        ///
        /// Another thing, if there's no common area within series, correlation returns undefined value, which might
        /// be deserved to be undefined, but sample and lag correlation check CheckData was calculated for defined values
        /// where correlation did not exist, and therefore this function should be able to
        /// give some value back anyway.
        /// </summary>
        public static double correlation(Data x, int xfrom, Data y, int yfrom, int count)
        {
            double   xmeanValue = 0.0;
            double   ymeanValue = 0.0;
            double   ssxy = 0.0;
            double   ssxx = 0.0;
            double   ssyy = 0.0;
            int usedItems = 0;
            double totalXValue = 0.0;
            double totalYValue = 0.0;
            double tmp;

            double xNullvalue = x.NullValue;
            double yNullvalue = y.NullValue;
      
            int index;
            double valx, valy;
            for (index = 0; index < count; index++)
            {
                valx = x[index + xfrom];
                valy = y[index + yfrom];
                if (xNullvalue != valx && yNullvalue != valy)
                {
                    totalXValue += valx;
                    totalYValue += valy;
                    usedItems++;
                }
            }
            if (usedItems == 0)
            {
                return 0.0;
            }
            xmeanValue = totalXValue / usedItems;
            ymeanValue = totalYValue / usedItems;

            double valxMean, valyMean;
            for (index = 0; index < count; index++)
            {
                valx = x[index + xfrom];
                valy = y[index + yfrom];
                if (xNullvalue != valx && yNullvalue != valy)
                {
                    valxMean = valx - xmeanValue;
                    valyMean = valy - ymeanValue;
                    ssxy += valxMean * valyMean;
                    ssxx += valxMean * valxMean;
                    ssyy += valyMean * valyMean;
                }
            }
            double result = 0.0;
            if (ssxy != 0)
            {
                tmp = Math.Sqrt(ssxx * ssyy);
                result = ssxy / tmp;
            }
            return result;
        }

        public static double median(Data d)
        {
            double[] marks = new double[] { 50 };
            return DataStatistics.percentiles(d, marks)[0];
        }

        public static double median(List<double> d)
        {
            double[] marks = new double[] { 50 };
            return DataStatistics.percentiles(d, marks)[0];
        }

        public static double median(double[] d)
        {
            double[] marks = new double[] { 50 };
            return DataStatistics.percentiles(d, marks)[0];
        }

        public static double[] percentiles(Data data, double[] marks)
        {
            List<double> sortedValue = new List<double>(data.itemCount());
            int i;
            double val;
            for (i = 0; i < data.itemCount(); i++)
            {
                val = data[i];
                if (val != data.NullValue)
                {
                    sortedValue.Add(val);
                }
            }
            sortedValue.TrimExcess();
            sortedValue.Sort();
            if (sortedValue.Count == 0)
            {
                throw new ArgumentException("No real data to do stats on.", "data");
            }

            List<double> results = new List<double>(marks.Length);

            // frame C, p108
            foreach (double dbl in marks)
            {
                double percentageMark = dbl;
                double indexF = (sortedValue.Count - 1) * (percentageMark / 100.0);
                int indexLow = (int)Math.Floor(indexF);

                double weight = indexF % 1;

                if (weight == 0)
                {
                    results.Add(sortedValue[indexLow]);
                }
                else
                {
                    results.Add(sortedValue[indexLow] * (1 - weight) + sortedValue[indexLow + 1] * weight);
                }
            }

            return results.ToArray();
        }

        public static double[] percentiles(List<double> data, double[] marks)
        {
            List<double> results = new List<double>(marks.Length);

            data.TrimExcess();
            data.Sort();
            if (data.Count == 0)
            {
                throw new ArgumentException("No real data to do stats on.", "data");
            }
                
            // frame C, p108
            foreach (double dbl in marks)
            {
                double percentageMark = dbl;
                double indexF = (data.Count - 1) * (percentageMark / 100.0);
                int indexLow = (int)Math.Floor(indexF);

                double weight = indexF % 1;

                if (weight == 0)
                {
                    results.Add(data[indexLow]);
                }
                else
                {
                    results.Add(data[indexLow] * (1 - weight) + data[indexLow + 1] * weight);
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Same as percentiles just with a different input type
        /// </summary>
        public static double[] percentiles(double[] d, double[] marks)
        {
            return percentiles(new List<double>(d), marks);
        }

        [Minimise(false)]
        public static double noIntCorrelation(Data x, Data y)
        {
            testData(x);
            testData(y);

            double xx = 0.0;
            double xy = 0.0;
            double yy = 0.0;

            double valx, valy;
            for (int i = 0; i < x.itemCount(); i++)
            {
                valx = x[i];
                valy = y[i];

                if (valx != x.NullValue && valy != y.NullValue)
                {
                    xx += valx * valx;
                    xy += valx * valy;
                    yy += valy * valy;
                }
            }

            double ir2 = (xy * xy) / (xx * yy);
            return ir2;
        }

        [Minimise(true)]
        [Aka("Sum of the squared differences of the logs")]
        public static double log10SumSquares(Data x, Data y)
        {
            double logDiff = 0.0;

            int count = x.itemCount();
            double valx, valy;
            for (int i = 0; i < count; i++)
            {
                valx = x[i];
                valy = y[i];
                if (valx != x.NullValue && valy != y.NullValue)
                {
                    double diff = Math.Log10(valx) - Math.Log10(valy);
                    logDiff += Math.Pow(diff, 2);
                }
            }

            return logDiff;
        }

        public static double kurtosis(Data d)
        {
            testData(d);
            double mean = DataStatistics.mean(d);
            double stdDev = DataStatistics.stdDev(d);
            double kurt = 0;
            int num = 0;

            if (stdDev == 0) return 0;
            for (int i = 0; i < d.itemCount(); i++)
            {
                if (d[i] != d.NullValue)
                {
                    kurt += Math.Pow(d[i] - mean, 4);
                    num++;
                }
            }
            if (num > 0)
            {
                kurt = kurt / (num * Math.Pow(stdDev, 4)) - 3;
            }
            else
            {
                kurt = 0;
            }
            return kurt;

        }

        /// <summary>
        /// Calculates boxcox transform of value, this function should never really be exposed.
        /// It just cannot take a proper argument, e.g. zero and lambda 0.2, it fails. Therefore
        /// we see in code either CheckData checked that it never contains zero, or some very small values added.
        /// See also CIVIL2080: scrap p 256, frame C p188
        /// </summary>
        private static double BoxCox(double val, double lambda)
        {
            return Math.Pow(Math.Max(MIN_DIFF_VALUES_FOR_BOXCOX,Math.Abs(val)), lambda);
        }

        /// <summary>
        /// This files defines several efficiency functions, this one allows lambda value so that
        /// boxcoxes can be used instead of true efficiency.
        /// </summary>
        public static double efficiency(Data obs, Data mod, double lambda)
        {
            if (lambda == 1.0)
            {
                return efficiency(obs, mod);
            }
            testData(obs);
            testData(mod);
            double mean = DataStatistics.mean(obs);
            double sumSquaresObserVsModel = 0.0;
            double sumSquaresObserVsMean = 0.0;

            double val1Obs, val2Mod;
            for (int i = 0; i < obs.itemCount(); i++)
            {
                val1Obs = obs[i];
                val2Mod = mod[i];
                if (val1Obs != obs.NullValue && val2Mod != mod.NullValue)
                {
                    sumSquaresObserVsModel += Math.Pow(BoxCox(val1Obs, lambda) - BoxCox(val2Mod, lambda), 2);
                    sumSquaresObserVsMean += Math.Pow(BoxCox(val1Obs, lambda) - BoxCox(mean, lambda), 2);
                }
            }
            double result = 0.0;
            if (sumSquaresObserVsModel == 0)
            {
                result = 1.0;
            }
            else
            {
                result = 1.0 - sumSquaresObserVsModel / sumSquaresObserVsMean;
            }

            return result;
        }

        /// <summary>
        /// Calculates the efficiency as
        /// </summary>
        /// <remarks>
        /// E =  1 - {meas{(X obs - X mod)^2}}/{meas{(X obs - mean(X obs))^2}}
        /// </remarks>
        public static double efficiency(Data obs, Data mod)
        {
            testData(obs);
            testData(mod);
            double mean = DataStatistics.mean(obs);
            double sumSquaresObserVsModel = 0.0;
            double sumSquaresObserVsMean = 0.0;

            double val1Obs, val2Mod, tmpResult;
            for (int i = 0; i < obs.itemCount(); i++)
            {
                val1Obs = obs[i];
                val2Mod = mod[i];
                if (val1Obs != obs.NullValue && val2Mod != mod.NullValue)
                {
                    tmpResult = val1Obs - val2Mod;
                    sumSquaresObserVsModel += tmpResult * tmpResult;
                    tmpResult = val1Obs - mean;
                    sumSquaresObserVsMean += tmpResult * tmpResult;
                }
            }
            double result = 0.0;
            if (sumSquaresObserVsModel == 0)
            {
                result = 1.0;
            }
            else
            {
                result = 1.0 - sumSquaresObserVsModel / sumSquaresObserVsMean;
            }

            return result;
        }

        /// <summary>
        /// Calculating root mean square error - assumes the two datas must have the same number of values, if not it will use the min of x's value count and y's value count.
        /// The parameter order is calculated, observed.
        /// 2003-01-21 added a check for NullValue, so if any values are NullValue they are skipped.  This is used in greater detail with efficiency calulation, and previous to this it
        /// had a tendency to crash badly where the efficiency answer was printed as 3.#Q1417983724 or something like that.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// if the data sets are empty or null
        /// </exception>
        public static double RMSE(Data x, Data y)
        {
            testData(x);
            testData(y);
            double   result = 0.0;
            long usedItems = 0;

            double valx, valy;
            for (int i = 0; i < x.itemCount(); i++)
            {
                valx = x[i];
                valy = y[i];
                if (valx != x.NullValue && valy != y.NullValue)
                {
                    result += Math.Pow(valx - valy, 2);
                    usedItems++;
                }
            }
            double rmse = 0.0;
            if (usedItems > 0)
            {
                rmse = Math.Sqrt(result / usedItems);
            }
            return rmse;
        }

        /// <summary>
        /// Calculating root mean square error - accepts one data set consisting of differences
        /// </summary>
        /// <exception cref="ArgumentException">
        /// if the data sets are empty or null
        /// </exception>
        public static double RMSE(Data err)
        {
            testData(err);
            double   result = 0.0;
            long usedItems = 0;

            double val;
            for (int i = 0; i < err.itemCount(); i++)
            {
                val = err[i];
                if (val != err.NullValue)
                {
                    result += val*val;
                    usedItems++;
                }
            }
            double rmse = 0.0;
            if (usedItems > 0)
            {
                rmse = Math.Sqrt(result / usedItems);
            }
            return rmse;
        }

        public static double bias(Data calculated, Data observed)
        {
            testData(calculated);
            testData(observed);
            double calcNullvalue = calculated.NullValue;
            double obsNullvalue = observed.NullValue;

            double bias = 0.0;
            int num = 0;

            int count = Math.Min(calculated.itemCount(), observed.itemCount());
            double calcVal, obsVal;

            for (int i = 0; i < count; i++)
            {
                calcVal = calculated[i];
                obsVal = observed[i];
                if (calcVal != calcNullvalue && obsVal != obsNullvalue)
                {
                    bias += calcVal - obsVal;
                    num++;
                }
            }
            double result = 0.0;
            if (num > 0)
            {
                result = bias / num;
            }

            return result;
        }

        /// <summary>
        /// Calculating root mean square error - assumes the two datas must have the same number of values, if not it will use the min of x's value count and y's value count.
        /// Again, this may not be the best way to do it
        /// </summary>
        public static double RMSD_Bias(Data calculated, Data observed)
        {
            double bias = DataStatistics.bias(calculated, observed);
            testData(calculated);
            testData(observed);
            double result = 0.0;
            double tmpResult;
            double calcNullvalue = calculated.NullValue;
            double obsNullvalue = observed.NullValue;

            int num = 0;

            int count = Math.Min(calculated.itemCount(), observed.itemCount());
            for (int i = 0; i < count; i++)
            {
                double calcVal = calculated[i];
                double obsVal = observed[i];
                if (calcVal != calcNullvalue && obsVal != obsNullvalue)
                {
                    tmpResult = calcVal - obsVal - bias;
                    result += tmpResult * tmpResult;
                    num++;
                }
            }
            if (num > 0)
            {
                return Math.Sqrt(result / num);
            }
            return 0.0;
        }

        public static double max(Data x)
        {
            testData(x);
            double maxV = x.NullValue;
            for (int i = 0; i < x.itemCount(); i++)
            {
                double d = x[i];
                if (d != x.NullValue)
                {
                    if ((maxV == x.NullValue) || (d > maxV))
                    {
                        maxV = d;
                    }
                }
            }
            return maxV;
        }

        public static double min(Data x)
        {
            testData(x);
            double minV = x.NullValue;
            for (int i = 0; i < x.itemCount(); i++)
            {
                double d = x[i];
                if (d != x.NullValue)
                {
                    if ((minV == x.NullValue) || (d < minV))
                    {
                        minV = d;
                    }
                }
            }
            return minV;
        }

        public static int numData(Data x)
        {
            testData(x);
            int num = 0;
            for (int i = 0; i < x.itemCount(); i++)
            {
                if (x[i] != x.NullValue)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// CIVIL2080: Lecture 6, slide 14
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Any problems with the CheckData will cause an ArgumentException to be thrown
        /// </exception>
        public static double[] linearRegressor(Data x, Data y)
        {
            testData(x);
            testData(y);
            // [others]
            //  0 - X coord cut off point
            //  1 - slope 

            double[] result = new double[2];
      
            double slope = 0.0;
            double denominator = 0.0;
            double meanX = DataStatistics.mean(x);
            double meanY = DataStatistics.mean(y);


            for (int i = 0; i < x.itemCount(); i++)
            {
                double valx = x[i];
                double valy = y[i];
                if (valx != x.NullValue && valy != y.NullValue)
                {
                    slope += (valy - meanY) * (valx - meanX);
                    denominator += Math.Pow(valx - meanX, 2);
                }
            }
            result[1] = slope / denominator;
            result[0] = meanY - result[1] * meanX;
            return result;
        }

        public static double[] ExponentialRegressor(Data x, Data y)
        {
            if (x.Min <= 0.0 || y.Min <= 0.0)
            {
                throw new Exception("Data cannot have values <=0");
            }
            // creating new CheckData. As data is only copied from input CheckData to new one, it 
            // could be possible to create only one new 
            // item for storing new CheckData
            Data lny = y.geometry.blankData();
            for (int i = 0; i < lny.itemCount(); i++)
            {
                if (y[i] != y.NullValue)
                {
                    lny[i] = Math.Log(y[i]);
                }
            }
            double[] c1 = DataStatistics.linearRegressor(x, lny);
            // here we use a logarithmic transformation, and equation becomes linear. 
            // therefore we have to let linear regression calculate for the logarithm data. 
            // According to logarythmic rules (meant to be ln, but have to check that) ln(a^x) = x*ln(a), 
            // results of linear regression are changed to express parameters of this formula.
            return new double[] { Math.Exp(c1[0]), c1[1] };
        }

        public static double[] LogarithmicRegressor(Data x, Data y)
        {
            if (x.Min <= 0.0 || y.Min <= 0.0)
            {
                throw new Exception("Data cannot have values <=0");
            }
            Data lnx = y.geometry.blankData();
            for (int i = 0; i < lnx.itemCount(); i++)
            {
                if (x[i] != x.NullValue)
                {
                    lnx[i] = Math.Log(x[i]);
                }
            }
            double[] c1 = DataStatistics.linearRegressor(lnx, y);
            return new double[] { c1[0], c1[1] };
        }

        /// <summary>
        /// Validates the given CheckData for use.
        /// if the CheckData is empty, or is an 'empty sample'.
        /// </summary>
        protected static void testData(Data d)
        {
            if (d == null || d.itemCount() == 0)
            {
                throw new ArgumentException("Invalid Data, empty or null", "d");
            }
        }

        public static double percentile(Data d, int index)
        {
            double val;
            double nullVal = d.NullValue;
            int num = d.itemCount();

            int counter = 1; double[] ary = d.sorted; double results = -1; int numResults = -1;

            if (index == -1) return d.NullValue;
            foreach (double v in ary)
            {
                val = v;
                if (val == d[index]) {
                    numResults++;
                    if (val != nullVal) results = counter - 1;
                    nullVal = val;
                }
                counter++;
            }
            if (num > 1) return 100.0 * ((results + 0.5 * numResults) / (num - 1));
            else return 100;
        }

        /// <summary>
        /// Rank data in ascending order
        /// </summary>
        /// <param name="source">input data</param>
        /// <param name="unique">whether to make ranks unique. If data are unique, parameter is not used.</param>
        /// <returns></returns>
        public static Data rankAscending(Data source, bool unique)
        {
            Data result = source.geometry.blankData();
            result.uniform(1.0);

            for (int cnt = 0; cnt < source.itemCount(); ++cnt)
            {
                for (int dat = cnt + 1; dat < source.itemCount(); ++dat)
                {
                    if (source[cnt] < source[dat])
                    {
                        result[dat] += 1;
                    }
                    else if (source[cnt] > source[dat])
                    {
                        result[cnt] += 1;
                    }
                    else if (unique && source[cnt] == source[dat])
                    {
                        result[dat] += 1;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Rank data in decending order
        /// </summary>
        /// <param name="source">input data</param>
        /// <param name="unique">whether to make ranks unique. If data are unique, parameter is not used.</param>
        /// <returns></returns>
        public static Data rankDecending(Data source, bool unique)
        {
            Data result = source.geometry.blankData();
            result.uniform(1.0);

            for (int cnt = 0; cnt < source.itemCount(); ++cnt)
            {
                for (int dat = cnt + 1; dat < source.itemCount(); ++dat)
                {
                    if (source[cnt] < source[dat])
                    {
                        result[cnt] += 1;
                    }
                    else if (source[cnt] > source[dat])
                    {
                        result[dat] += 1;
                    }
                    else if (unique && source[cnt] == source[dat])
                    {
                        result[cnt] += 1;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Calculates the mode of the data
        /// </summary>
        /// <param name="source">input data</param>
        /// <returns>most occouring values in data input</returns>
        public static double[] Mode(Data source)
        {
            Hashtable ht = new Hashtable();
            for (int cnt = 0; cnt < source.itemCount(); ++cnt)
            {
                if (source[cnt] != source.NullValue)
                {
                    if (ht.Contains(source[cnt]))
                    {
                        int tmp = (int)ht[source[cnt]];
                        ht.Remove(source[cnt]);
                        tmp += 1;
                        ht.Add(source[cnt], tmp);
                    }
                    else
                    {
                        ht.Add(source[cnt], 1);
                    }
                }
            }

            int max = 0;
            foreach (double itx in ht.Keys)
            {
                if ((int)ht[itx] > max)
                {
                    max = (int)ht[itx];
                }
            }

            List<double> mode = new List<double>();
            foreach (double itx in ht.Keys)
            {
                if ((int)ht[itx] == max)
                {
                    mode.Add(itx);
                }
            }

            return mode.ToArray();
        }

        /// <summary>
        /// Computes an exceedence frequency 
        /// This really yeilds a probabilistic interpretation, which is what it does.
        /// An array of arrays, 1st using the CheckData as its x-variable, and 2nd the exceedence frequency as its y-variable
        /// Calculates the probability (from the experience, not physical) that the CheckData exceed a certain value.
        /// </summary>
        public static double[][] exceedenceFrequency(Data data)
        {
            double[][] d = cumulatedFrequency(data);
            double[][] ex = new double[d.Length][];
            for (int i = 0; i < d.Length; i++)
            {
                ex[i] = new double[2];
                ex[i][0] = d[i][0];
                ex[i][1] = 1.0 - d[i][1];
            }
            return ex;
        }

        /// <summary>
        /// Calculates the experimental probability that the CheckData is less than or equal to a certain value
        /// Returns CheckData of 2 columns in order for each item number; X position & Cumulative Frequency. (row,column)
        /// Only calculates cumulative frequencies for unique values
        /// </summary>
        public static double[][] cumulatedFrequency(Data data)
        {
            if (data == null || data.itemCount() == 0) {
                return new double[0][];
            }
            int num = 1;
            double lastVal;
            Array arySorted = DataStatistics.getSortedArray(data);
            if (arySorted.Length == 0) {
                return new double[0][];
            }

            lastVal = (double)arySorted.GetValue(0);
            // get number of unique items
            for (int i = 1; i < arySorted.Length; i++)
            {
                double val = (double)arySorted.GetValue(i);
                if (val != data.NullValue && !Double.IsNaN(val) && val != lastVal)
                {
                    num++;
                    lastVal = (double)arySorted.GetValue(i);
                }
            }
            double[][] d = new double[num][];
            d[0] = new double[2];
            d[0][0] = (double)arySorted.GetValue(0);
            d[0][1] = 0.0;
            lastVal = (double)arySorted.GetValue(0);
            int counter = 1;
            for (int i = 0; i < arySorted.Length; i++)
            {
                double val = (double)arySorted.GetValue(i);
                if (val != data.NullValue && !Double.IsNaN(val) && val != lastVal)
                {
                    d[counter] = new double[2];
                    d[counter][0] = val;
                    d[counter][1] = (double)i / (double)arySorted.Length;
                    lastVal = (double)arySorted.GetValue(i);
                    counter++;
                }
            }
            return d;
        }

        /// <summary>
        /// Computes an cumulative density function (CDF, identical to cumulative frequency (STD))
        /// An array of 2d arrays with support x-axis in dim 1 and CDF in dim 2. 
        /// Similar to a cumulativedensitygraph except the x-axis support is the values of the CheckData. Doesn't give specific rules on how to handle ties.
        /// </summary>
        internal static double[,] cumulativeDensityFunction(Data data)
        {
            if (data == null || data.itemCount() == 0) {
                return new double[0, 0];
            }
            double[] sortedData = DataStatistics.getSortedArray(data);
            if (sortedData.Length == 0) {
                return new double[0, 2];
            }
            else if (sortedData.Length == 1) {
                double[,] single = new double[1,2];
                single[0,0] = sortedData[0];
                single[0,1] = 0;
                return single;
            }
            
            ArrayList answer = new ArrayList();
            double tempVal;
            ValPercentageTuple prev, curr;
            int pos = 0;
            curr.num = 1;
            curr.val = sortedData[pos];
            pos = 1; // we did the 0th value already
            
            while (pos < sortedData.Length)
            {
                tempVal = sortedData[pos];

                if (tempVal != curr.val)
                {
                    prev = curr;
                    answer.Add(prev);

                    curr.val = tempVal;
                    curr.num = 1; // counts the current value
                }
                else {
                    curr.num++;
                }
                ++pos;
                if (pos >= sortedData.Length) // the last iteration
                {
                    answer.Add(curr);
                    break;
                }
            }
            double[,] output = new double[answer.Count, 2];
            int lim = answer.Count;
            ValPercentageTuple temp;
            int numTilNow = 0;
            pos = 0;
            for (; pos < lim; ++pos)
            {
                temp=(ValPercentageTuple)answer[pos];
                output[pos,0] = temp.val;
                output[pos,1] = ((double)numTilNow) / sortedData.Length;
                numTilNow += temp.num;
            }

            return output;
        }

        internal struct ValPercentageTuple
        {
            public int num;
            public double val;
        }

        private static double[] getSortedArray(Data sourceData)
        {
            int items = sourceData.itemCount();
            ArrayList aryDataValues = new ArrayList();
            for (int i = 0; i < items; i++)
            {
                double val = sourceData[i];
                if (val != sourceData.NullValue && !Double.IsNaN(val))
                {
                    aryDataValues.Add(val);
                }
            }
            double[] sorted = (double[])aryDataValues.ToArray(typeof(double));
            Array.Sort(sorted);
            return sorted;
        }
        
        #endregion Static Methods
    }
}
