/*
 * Maps axis values onto a logarithmic scale and back. Function takes the log in the chosen base
 * after clamping its input up to Floor, InverseFunction raises the base to a value, and
 * InverseTransform turns that raised value into an axis label. Changing Base or Floor notifies
 * observers.
 */
using System;
using TIME.DataTypes;

namespace TIME.Visualisation.Decorators.AxisTransforms
{
    public class LogTransform : AxisTransform
    {
        #region Constructors
        public LogTransform()
        {
            _base = 10;
            _floor = 0.0001;
            _format = "N2";
        }
        public LogTransform(double logBase)
        {
            _base = logBase;
            _floor = 0.0001;
            _format = "N2";
        }
        public LogTransform(double logBase, double floor)
        {
            _base = logBase;
            _floor = floor;
            _format = "N2";
        }
        #endregion

        #region Properties
        public double Base
        {
            get { return _base; }
            set { _base = value; notify(); }
        }

        [System.ComponentModel.Description("The minimum value for which the log can be taken")]
        public double Floor
        {
            get { return _floor; }
            set { _floor = value; notify(); }
        }
        public string format
        {
            get { return _format; }
            set { _format = value; }
        }
        #endregion

        #region AxisTransform Members
        public override string InverseTransform(double y, int decimalPlaces)
        {
            // Negative decimal counts are clamped to 0 for the "N" format; y = 2 with two places
            // prints 100.00.
            return InverseFunction(y).ToString("N" + Math.Max(decimalPlaces, 0));
        }
        #endregion

        #region MathTransform Members
        public override double Function(double x)
        {
            // Inputs at or below Floor are clamped before the log, so zero and negative values
            // stay finite. With base 10 and floor 0.0001, x = 0 maps to -4 and x = 100 maps to 2.
            return Math.Log(Math.Max(x, _floor), _base);
        }
        public override double InverseFunction(double y)
        {
            return Math.Pow(_base, y);
        }
        #endregion

        #region Properties
        protected double _base;
        protected double _floor;
        protected string _format;
        #endregion
    }
}
