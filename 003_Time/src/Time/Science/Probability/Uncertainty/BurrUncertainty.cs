/*
 * Wraps a BurrFunction as the shared item uncertainty behind a BasicRelativeUncertainty. The
 * constructors store one function object in both _burr and _simpleUncertainty, so the c and k
 * setters change the object that the inherited density, CDF and percentile calls use.
 */
using System;
using TIME.Core;
using TIME.DataTypes;
using TIME.Core.Metadata;

namespace TIME.Science.Probability.Uncertainty
{
    /// <summary>
    /// Concrete generalised BurrType IV probability density...
    /// </summary>
    [Serializable()]
    [Status(StatusEnum.Alpha)]
    public class BurrUncertainty : BasicRelativeUncertainty
    {
        protected BurrFunction _burr;

        public BurrUncertainty()
        {
            this.setName("Burr type IV");
            _burr = new BurrFunction();
            _simpleUncertainty = _burr;
        }

        public BurrUncertainty(double c, double k, double beta)
            : this()
        {
            // The this() call already built a function; this new one replaces it in both fields
            // before c, k and beta are set.
            this.setName("Burr type IV");
            _burr = new BurrFunction();
            _burr.c = c;
            _burr.k = k;
            _burr.beta = beta;
            _simpleUncertainty = _burr;
        }

        public BurrFunction uncertaintyItem { get { return _burr; } }

        [Parameter]
        [Minimum(0.00001)]
        [Maximum(10)]
        public double c
        {
            get { return _burr.c; }
            set { _burr.c = value; if (_data != null) _data.notify(); }
        }

        [Parameter]
        [Minimum(0.00001)]
        [Maximum(10)]
        public double k
        {
            get { return _burr.k; }
            set { _burr.k = value; if (_data != null) _data.notify(); }
        }

        public override BasicDataUncertainty clone()
        {
            BurrUncertainty d = (BurrUncertainty)basicClone();
            // basicClone gives the copy its own cloned function, so _burr must be re-pointed at
            // it, or the copy's setters would edit the original's function.
            d._burr = d._simpleUncertainty as BurrFunction;
            return d;
        }
    }

    /// <summary>
    /// Represents the Burr Type XII distribution...
    /// </summary>
    [Serializable()]
    public class BurrFunction : BasicItemUncertainty
    {
        [Parameter]
        public double c;
        [Parameter]
        public double k;

        public BurrFunction()
        {
            c = 2;
            k = 5;
            beta = 1;
        }

        public override double probabilityDensity(double x)
        {
            if (x < 0)
                return 0;
            // With the defaults c=2, k=5 at x=1: 2*5*1/2^6 = 0.15625.
            return c * k * Math.Pow(x, c-1) / Math.Pow(1 + Math.Pow(x, c), k+1);
        }

        public override double cumulativeDensity(double x)
        {
            if (x < 0)
                return 0;
            // Defaults at x=1: 1 - 1/2^5 = 0.96875.
            return 1 - 1 / (Math.Pow(1 + Math.Pow(x, c), k));
        }

        public override double mode()
        {
            // Defaults give sqrt(1/11) ≈ 0.3015.
            if (c > 1)
                return Math.Pow((c-1) / (c*k + 1), 1/c);
            return 0;
        }

        public override double percentile(double p)
        {
            if ((p >= 1) || (p <= 0))
                throw new ArgumentException("A probability must be strictly between 0 and 1", "p");

            // Inverts the CDF: p=0.96875 with the defaults gives ((1/32)^(-1/5) - 1)^(1/2) = 1.
            return Math.Pow(Math.Pow(1 - p, -1 / k) - 1, 1/c);
        }
    }
}
