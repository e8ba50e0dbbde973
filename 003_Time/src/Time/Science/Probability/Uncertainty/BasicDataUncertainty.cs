using TIME.Core;
using TIME.Core.Metadata;
using TIME.Science.Probability;
using TIME.Core.Uncertainty;
using TIME.DataTypes;

namespace TIME.Science.Probability.Uncertainty
{
    /// <summary>
    /// An uncertainty describing what happens at each indexes in a Data (shared by all of them).
    /// </summary>
    /// <remarks>This class should be subclassed to create a new type of uncertainty 
    /// (e.g. Gamma, Burr, Gaussian, Uniform, Lognormal, etc.).</remarks>
    public abstract class BasicDataUncertainty : DataUncertainty
    {
        protected BasicItemUncertainty _simpleUncertainty;

        #region Implementing overriden DataUncertainty members
        public override double probabilityDensity(int itemIndex, double x)
        {
            double value = itemValue(itemIndex);
            return _simpleUncertainty.probabilityDensity(x, _simpleUncertainty.mode(), value, spreadFactor(value) );
        }

        public override double cumulativeDensity(int itemIndex, double x)
        {
            double value = itemValue(itemIndex);
            return _simpleUncertainty.cumulativeDensity(x, _simpleUncertainty.mode(), value, spreadFactor(value) );
        }

        public override double mode(int itemIndex)
        {
            return itemValue(itemIndex);
        }

        public override double percentile(int itemIndex, double percentile)
        {
            double value = itemValue(itemIndex);
            double mode = _simpleUncertainty.mode();
            return _simpleUncertainty.percentile(percentile, mode, value, spreadFactor(value) );
        }

        protected virtual double spreadFactor(double value)
        {
            return 1;
        }

        #endregion

        protected BasicDataUncertainty()
        {
            this.setName("");
        }

        protected BasicDataUncertainty(Data d)
            : base(d)
        {
            this.setName("");
        }

        public virtual BasicDataUncertainty clone()
        {
            return basicClone();
        }

        protected BasicDataUncertainty basicClone()
        {
            // we let us clone the underlying probabilityDensity item...
            BasicDataUncertainty d = (BasicDataUncertainty)MemberwiseClone();
            d._data = null;
            if (_simpleUncertainty != null)
                d._simpleUncertainty = _simpleUncertainty.clone();
            return d;
        }
    }
}
