using System;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.Science.Probability;
using TIME.Core.Uncertainty;
using TIME.DataTypes;

namespace TIME.Science.Probability.Uncertainty
{
    /// <summary>
    /// An uncertainty describing what happens at each indexes in a Data (shared by all of them),
    /// with the possiblity to make the spread depend upon the value (relativeUncertainty == true)
    /// or not (if not).
    /// </summary>
    /// <remarks>This class should be subclassed to create a new type of uncertainty 
    /// (e.g. Gamma, Burr, Gaussian, Uniform, Lognormal, etc.).</remarks>
    public abstract class BasicRelativeUncertainty : BasicDataUncertainty
    {
        protected double _absoluteSpreadFactor;
        protected double _relativeSpreadFactor;
        protected bool _relativeUncertainty;

        public BasicRelativeUncertainty()
        {
            this.init();
        }

        public BasicRelativeUncertainty(Data d)
            : base(d)
        {
            this.init();
        }

        #region Attributes

        /// <summary>
        /// The relative spread factor (from 0.00001 to 1).
        /// </summary>
        [Parameter]
        [Minimum(0.00001)]
        [Maximum(1)]
        public double relativeSpreadFactor
        {
            get { return _relativeSpreadFactor; }
            set { _relativeSpreadFactor = value; if (data != null) data.notify(); }
        }

        /// <summary>
        /// The absolute spread factor (in the same unit as the value this Uncertainty is applied to).
        /// </summary>
        [Parameter]
        [Minimum(0)]
        public double absoluteSpreadFactor
        {
            get {return _absoluteSpreadFactor;}
            set {_absoluteSpreadFactor = value; if (data != null) data.notify();}
        }
        /// <summary>
        /// Determines whether the spread factor is relative (i.e. depend upon the value considered)
        /// </summary>
        [Parameter]
        public bool relativeUncertainty
        {
            get { return _relativeUncertainty; }
            set { _relativeUncertainty = value; if (data != null) data.notify(); }
        }
        #endregion

        private void init()
        {
            this.setName("");
            _relativeSpreadFactor = 0.05;
            _absoluteSpreadFactor = 1;
            _relativeUncertainty = true;
        }

        protected override double spreadFactor(double value)
        {
            if (_relativeUncertainty)
                return Math.Max(0.0, _relativeSpreadFactor * value);
            return _absoluteSpreadFactor;
        }
    }
}
