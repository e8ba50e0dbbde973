/*
 * Generates ticks for a logarithmic axis that covers every whole decade between the ends in the
 * chosen base. Each decade contributes a set of multiples of its lower power, and a last tick at
 * the upper power closes the range. In data-driven mode, which the constructor turns on, ticks per
 * decade follow how many decades the range spans; otherwise TickNum decides.
 */
using System;
using System.Collections.Generic;

namespace TIME.Visualisation.Decorators.AxisTickers
{
    public class LogTicks : AxisTicks
    {
        /// <summary>
        /// Default floor applied to both ends so that zero or negative values can still be logged.
        /// </summary>
        public const double MIN_FOR_LOG = 1e-100;
        /// <summary>
        /// Starts false here, but the parameterless constructor sets it to true.
        /// </summary>
        public bool _dataDriven = false;

        protected double _m;
        protected int _logBase = 10;
        protected int _ticksPerDecade = 1;

        public LogTicks()
        {
            MinForLog = MIN_FOR_LOG;
            _dataDriven = true;
        }

        public double MinForLog
        {
            set
            {
                // Non-positive values are ignored, so the floor stays positive.
                if (value > 0)
                    _m = value;
            }
            get { return _m; }
        }

        public bool DataDriven
        {
            get { return _dataDriven; }
            set { _dataDriven = value; }
        }

        /// <summary>
        /// Number of ticks per decade.  If DataDriven is true, this will get ignored.
        /// Set DataDriven to False to enforce TickNum.
        /// </summary>
        public int TickNum
        {
            get { return _ticksPerDecade; }
            set
            {
                // Only counts from 1 to LogBase - 1 are accepted, and others are silently dropped.
                // With base 10 this matches the nine cases in TicksForDecade.
                if (value > 0 && value < _logBase)
                {
                    _ticksPerDecade = value;
                    notify();
                }
            }
        }
        
        public int LogBase
        {
            get { return _logBase; }
            set
            {
                // Not validated; it is used both for the logarithms and for the tick powers.
                _logBase = value;
                notify();
            }
        }

        public override double[] GetTickValues(double endVal1, double endVal2)
        {
            if (!check(endVal1, endVal2))
                return new double[0];

            endVal1 = Math.Max(_m, endVal1);
            endVal2 = Math.Max(_m, endVal2);

            double lv1 = Math.Log(endVal1, LogBase);
            double lv2 = Math.Log(endVal2, LogBase);

            // The range is widened outward to whole decades, so ticks may lie beyond the ends. For
            // 3 to 250 in base 10 the logs are about 0.48 and 2.40, giving decades 0 to 3: nine
            // ticks each from 1, 10 and 100, then 1000.
            int hiDecade = (int)Math.Ceiling(Math.Max(lv2, lv1));
            int loDecade = (int)Math.Floor(Math.Min(lv2, lv1));

            if (_dataDriven)
            {
                // Overwrites the stored count without notifying, so any TickNum value is replaced
                // while data driven.
                _ticksPerDecade = guessTicksPerDecade(lv1,lv2);                
            }

            List<double> vals = new List<double>();
            // Ends in the same exact decade, such as 100 to 100, give only the closing tick, 100.
            for (int i = loDecade; i < hiDecade; i++)
            {
                vals.AddRange(TicksForDecade(i));
            }
            vals.Add(Math.Pow(_logBase, hiDecade));
            return vals.ToArray();
        }
        
        /// <summary>
        /// Counts whole decades between the logs: more than two gives 1 tick per decade, exactly
        /// two gives 3, and fewer gives 9.
        /// </summary>
        protected int guessTicksPerDecade(double endLogVal1, double endLogVal2)
        {
            int decades = (int)Math.Floor(Math.Abs(endLogVal2-endLogVal1));
            if (decades > 2)
                return 1;
            else if (decades > 1)
                return 3;
            else 
                return 9;
        }

        protected double[] TicksForDecade(int decade)
        {
            double[] mults = new double[_ticksPerDecade];
            switch (_ticksPerDecade)
            {
                case 1:mults[0] = 1; break;
                case 2:mults[0] = 1; mults[1] = 3; break;
                case 3:mults[0] = 1; mults[1] = 2; mults[2] = 5; break;
                case 4:mults[0] = 1; mults[1] = 2; mults[2] = 3; mults[3] = 5; break;
                case 5:mults[0] = 1; mults[1] = 2; mults[2] = 3; mults[3] = 5; mults[4] = 7; break;
                case 6:mults[0] = 1; mults[1] = 2; mults[2] = 3; mults[3] = 5; mults[4] = 7; mults[5] = 9; break;
                case 7:mults[0] = 1; mults[1] = 2; mults[2] = 3; mults[3] = 4; mults[4] = 5; mults[5] = 7; mults[6] = 9; break;
                case 8:mults[0] = 1; mults[1] = 2; mults[2] = 3; mults[3] = 4; mults[4] = 5; mults[5] = 6; mults[6] = 7; mults[7] = 8; break;
                case 9:mults[0] = 1; mults[1] = 2; mults[2] = 3; mults[3] = 4; mults[4] = 5; mults[5] = 6; mults[6] = 7; mults[7] = 8; mults[8] = 9; break;
            }

            // Multipliers are scaled by LogBase raised to the decade, so decade 2 in base 10 with
            // three ticks gives 100, 200 and 500.
            double lb = Math.Pow(_logBase, decade);
            for (int i = 0; i < _ticksPerDecade; i++)
                mults[i] *= lb;
            return mults;
        }
    }
}
