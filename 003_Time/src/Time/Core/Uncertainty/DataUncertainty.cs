/*
 * Base for uncertainty over a Data object's items: subclasses supply per-item density, cumulative
 * density, mode and percentile, while this class keeps the link to the Data, the percentile bounds
 * and a whole-Data percentile built item by item. Scaling around mode positions is delegated to
 * ItemUncertainty's static helpers.
 */
using System.ComponentModel;
using TIME.Core.Metadata;

namespace TIME.Core.Uncertainty {
    public abstract class DataUncertainty {
        public const double BETA = 1.0;
        protected internal Data _data;
        protected string _name = "";
        private double _lowerPercentile;
        private double _upperPercentile;

        /// <summary>
        /// Registers itself on the Data and stores it before the percentile setters run, so each of
        /// the two assignments calls notify on the Data; a null d throws at the first line.
        /// </summary>
        protected DataUncertainty(Data d) {
            d.uncertainty = this;
            _data = d;
            LowerPercentile = 0.05;
            UpperPercentile = 0.9;
        }

        /// <summary>
        /// With no Data attached, the percentile setters skip notification.
        /// </summary>
        protected DataUncertainty() {
            LowerPercentile = 0.05;
            UpperPercentile = 0.9;
        }

        public string Name {
            get { return _name; }
        }

        /// <summary>
        /// The setter stores the value as given without clamping it to the declared 0 to 1 range,
        /// then notifies the Data's observers if one is attached.
        /// </summary>
        [Parameter, Minimum(0), DefaultValue(.05), Maximum(1)]
        public double LowerPercentile {
            get { return _lowerPercentile; }
            set {
                _lowerPercentile = value;
                if (data != null)
                    data.notify();
            }
        }
        [Parameter, Minimum(0), DefaultValue(.9), Maximum(1)]
        public double UpperPercentile {
            get { return _upperPercentile; }
            set {
                _upperPercentile = value;
                if (data != null)
                    data.notify();
            }
        }

        public Data data { get { return _data; } }

        protected void setName(string name) {
            _name = name;
        }

        protected double unscaledPosition(double scaledPosition, double modeUnscaled, double modeScaled, double beta) {
            return ItemUncertainty.unscaledPosition(scaledPosition, modeUnscaled, modeScaled, beta);
        }

        protected double scaledPosition(double unscaledPosition, double modeUnscaled, double modeScaled, double beta) {
            return ItemUncertainty.scaledPosition(unscaledPosition, modeUnscaled, modeScaled, beta);
        }

        public abstract double probabilityDensity(int itemIndex, double x);
        public abstract double cumulativeDensity(int itemIndex, double x);

        public virtual double max(int itemIndex) {
            return probabilityDensity(itemIndex, mode(itemIndex));
        }
        public abstract double mode(int itemIndex);
        public abstract double percentile(int itemIndex, double percentile);
        /// <summary>
        /// Builds a blank Data from the attached Data's geometry and fills each item with the
        /// per-item percentile, so the result has the geometry's item count; data must be set.
        /// </summary>
        public virtual Data percentile(double percentile) {
            Data result = data.geometry.blankData();
            int n = result.itemCount();
            for (int i = 0; i < n; i++) {
                result[i] = this.percentile(i, percentile);
            }
            return result;
        }

        protected double itemValue(int itemIndex) {
            return _data[itemIndex];
        }
    }
}
