/*
 * Describes one item's distribution in an unscaled space, with static helpers that map positions
 * linearly to a scaled space anchored on two mode positions, so densities and percentiles can be
 * read in either space.
 */
using System;
using TIME.Core.Metadata;

namespace TIME.Core.Uncertainty {
    [Serializable]
    public abstract class ItemUncertainty {
        [Parameter]
        public double beta = DataUncertainty.BETA;

        protected ItemUncertainty() {}

        public abstract double probabilityDensity(double x);

        public abstract double cumulativeDensity(double x);

        /// <summary>
        /// Inverse of scaledPosition: with modeUnscaled 1, modeScaled 10 and beta 2, scaled 14 maps
        /// back to (14-10)/2+1 = 3; beta 0 collapses every position to modeUnscaled.
        /// </summary>
        public static double unscaledPosition(double scaledPosition, double modeUnscaled, double modeScaled, double beta) {
            if (beta == 0) return modeUnscaled;
            return (scaledPosition-modeScaled)/beta + modeUnscaled;
        }

        public static double scaledPosition(double unscaledPosition, double modeUnscaled, double modeScaled, double beta) {
            return modeScaled + beta*(unscaledPosition-modeUnscaled);
        }

        /// <summary>
        /// Density is divided by beta because the scaled axis is stretched by beta, so beta 2
        /// halves it; the cumulative value needs no such factor.
        /// </summary>
        public double probabilityDensity(double scaledPosition, double modeUnscaled, double modeScaled, double beta) {
            if (beta == 0) return 1;
            return 1/beta*probabilityDensity(unscaledPosition(scaledPosition, modeUnscaled, modeScaled, beta));
        }

        public double cumulativeDensity(double scaledPosition, double modeUnscaled, double modeScaled, double beta) {
            return cumulativeDensity(unscaledPosition(scaledPosition, modeUnscaled, modeScaled, beta));
        }

        public virtual double max() { return probabilityDensity(mode()); }
        public virtual double maxScaled(double beta) { return max()/beta; }
        public abstract double mode();
        public abstract double percentile(double percentile);

        public virtual double percentile(double percentile, double modeUnscaled, double modeScaled, double beta) {
            double modeless = this.percentile(percentile);
            return scaledPosition(modeless, modeUnscaled, modeScaled, beta);
        }
    }
}
