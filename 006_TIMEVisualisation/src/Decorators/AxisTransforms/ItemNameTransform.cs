/*
 * Labels positions with item names looked up by 1-based index, leaving the positions themselves
 * unchanged.
 */
using System;
using System.Globalization;

namespace TIME.Visualisation.Decorators.AxisTransforms
{
    public class ItemNameTransform : AxisTransform
    {
        protected const double THRESHOLD_INT = 0.000001;

        protected CultureInfo _ci;
        protected String[] _descriptions;

        public ItemNameTransform()
        {
            _ci = new CultureInfo("en-AU");
            _descriptions = new string[0];
        }

        public ItemNameTransform(String[] sortedDescriptions): this()
        {
            // The array is stored as given, so later changes to its contents alter the labels
            // without a notification.
            _descriptions = sortedDescriptions;
        }

        public String[] descriptions
        {
            get { return _descriptions; }
            set
            {
                _descriptions = value;
                notify();
            }
        }

        public override string InverseTransform(double x, int decimalPlaces)
        {
            // The cast truncates toward zero, so 2.7 selects the second description and 0.9 falls
            // out of range.
            int xi = (int)x;
            
            if (_descriptions == null || _descriptions.Length == 0)
            {
                return "Item " + (int)x;
            }
            // Index 1 maps to the first entry; anything below 1 or above the count gives an empty
            // label.
            if (xi > _descriptions.Length || xi < 1)
                return "";
            return _descriptions[xi -1];           
        }

        public override double Function(double x)
        {
            return x;
        }

        public override double InverseFunction(double y)
        {
            return y;
        } 
    }
}
