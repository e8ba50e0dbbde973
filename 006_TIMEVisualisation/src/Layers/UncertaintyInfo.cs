using System.ComponentModel;
using System.Drawing;
using TIME.Core;

namespace TIME.Visualisation.Layers
{
    /// <summary>
    /// How a time series layer shows the uncertainty of its data: whether at all, how, between
    /// which percentiles and in which colours. Every change notifies the observers (the layer).
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class UncertaintyInfo : Subject
    {
        private bool _showUncertainty;
        private UncertaintyDisplayMethod _displayMethod = UncertaintyDisplayMethod.FuzzyBox;
        private double _lowerPercentile = 0.05;
        private double _upperPercentile = 0.95;
        private Color _intervalConfidenceColor = Color.Gray;
        private Color _uncertaintyMin = Color.FromArgb(0, Color.White);

        [DefaultValue(false), Description("Show the uncertainty of the data")]
        public bool ShowUncertainty
        {
            get { return _showUncertainty; }
            set { _showUncertainty = value; notify(); }
        }

        public UncertaintyDisplayMethod DisplayMethod
        {
            get { return _displayMethod; }
            set { _displayMethod = value; notify(); }
        }

        [DefaultValue(0.05), Description("Probability of the lower edge of the band shown")]
        public double LowerPercentile
        {
            get { return _lowerPercentile; }
            set { _lowerPercentile = value; notify(); }
        }

        [DefaultValue(0.95), Description("Probability of the upper edge of the band shown")]
        public double UpperPercentile
        {
            get { return _upperPercentile; }
            set { _upperPercentile = value; notify(); }
        }

        [Description("Colour of the lines drawn at the confidence levels")]
        public Color IntervalConfidenceColor
        {
            get { return _intervalConfidenceColor; }
            set { _intervalConfidenceColor = value; notify(); }
        }

        [Description("Colour of the fuzzy box where the probability density is lowest")]
        public Color UncertaintyMin
        {
            get { return _uncertaintyMin; }
            set { _uncertaintyMin = value; notify(); }
        }

        /// <summary>
        /// Colour of the fuzzy box where the probability density is highest: the line colour,
        /// half transparent so that the line stays visible.
        /// </summary>
        public Color GetMaxColor(Color lineColor)
        {
            return Color.FromArgb(128, lineColor);
        }
    }
}
