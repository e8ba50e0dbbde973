using System;
using TIME.Core.Units;

namespace TIME.Core {
    /// <summary>
    /// A quantity is a value paired with a unit describing that value.  it's a common physical
    /// science concept and the primary type in use is double.
    /// </summary>
    public class Quantity {
        readonly Unit _u;
        [Obsolete("Please use Val", true)]
        public double val;
        private double value;

        public Quantity(double val, Unit u) {
            value = val;
            _u = u ?? NoUnit.instance;
        }

        public Quantity(Quantity quantity) {
            value = quantity.value;
            _u = quantity.Unit.clone();
        }

        /// <summary>
        /// The Unit specifying the measurement or dimension of a quantity
        /// </summary>
        public Unit Unit {
            get { return _u; }
        }

        /// <summary>
        /// The scalar value of the quantity
        /// </summary>
        public double Val {
            get { return value; }
            set { this.value = value; }
        }

        [Obsolete("Please use Unit", true)]
        public Unit unit {
            get { return Unit; }
        }

        public static Quantity operator /(double a, Quantity qtt) { return new Quantity(a/qtt.value, qtt.Unit.pow(-1)); }

        public static Quantity operator /(Quantity qtt, double a) { return new Quantity(qtt.value/a, qtt.Unit.clone()); }

        public static Quantity operator /(Quantity numerator, Quantity denominator) {
            return new Quantity(numerator.value/denominator.value, numerator.Unit/denominator.Unit);
        }

        public static Quantity operator *(double a, Quantity qtt) { return new Quantity(a*qtt.value, qtt.Unit); }

        public static Quantity operator *(Quantity qtt, double a) { return a*qtt; }

        public static Quantity operator *(Quantity a, Quantity b) {
            return new Quantity(a.value*b.value, a.Unit*b.Unit);
        }

        public Quantity Pow(int exponent) { return new Quantity(Math.Pow(value, exponent), Unit.pow(exponent)); }

        /// <summary>
        /// Returns true if the quantity can be converted <b>from</b> the specified units <b>to</b> the specified target units, and false otherwise.  When true, also computes a multiplicative factor to apply to a value represented in terms of <i>from</i> units (such as the current value of this quantity) to bring it in terms of <i>to</i> units.
        /// </summary>
        /// <param name="factor">Multiplicative factor by which the value is represented in terms of <paramref name="from"/> must be multiplied in order to be represented in terms of <paramref name="to"/> units.</param>
        /// <param name="from">Units that the conversion is from</param>
        /// <param name="to">Units that the conversion is to</param>
        /// <returns>True if the value can be converted from the from units to the to units, and false otherwise.</returns>
        public bool CanConvert(out double factor, Unit from, Unit to) {
            factor = 0;
            if (from == null || to == null) return false;

            Unit @base = from*Unit;
            Unit inverse = from/Unit;
            if (to.compatible(@base)) {
                factor = value*@base.conversionFactor(to);
                return true;
            }
            if (!to.compatible(inverse)) return false;
            factor = 1/value*inverse.conversionFactor(to);
            return true;
        }

        public bool IsValidConvertingQuantity(Unit from, Unit to) {
            Unit @base = from*Unit;
            return to.compatible(@base);
        }

        public bool InverseIsConvertingQuantity(Unit from, Unit to) {
            Unit inverse = from/Unit;
            return to.compatible(inverse);
        }

        /// <summary>
        /// Return the Quantity obtained by converting, if possible, from the given unit
        /// to the given unit by using either the valid converting quantity, or the inverse
        /// converting quantity if the valid one doesn't work.
        /// Returns null if neither quantity is valid for this conversion.
        /// </summary>
        /// <param name="from">Unit we are converting from</param>
        /// <param name="to">Unit we want to convert to</param>
        public Quantity NaturalConvertingQuantity(Unit from, Unit to) {
            if (IsValidConvertingQuantity(from, to)) return new Quantity(this);
            if (InverseIsConvertingQuantity(from, to)) return 1/this;
            return null;
        }

        public bool CanConvert(Unit from, Unit to) {
            double factor;
            return CanConvert(out factor, from, to);
        }

        public Quantity ConvertToBaseUnit() {
            Unit newUnit;
            double factor = Unit.convertToBaseUnit(out newUnit);
            return new Quantity(value*factor, newUnit);
        }

        [Obsolete("Please use Pow", true)]
        public Quantity pow(int exponent) { return Pow(exponent); }

        [Obsolete("Please use CanConvert", true)]
        public bool canConvert(out double factor, Unit from, Unit to) { return CanConvert(out factor, from, to); }

        [Obsolete("Please use IsValidConvertingQuantity", true)]
        public bool isValidConvertingQuantity(Unit from, Unit to) { return IsValidConvertingQuantity(from, to); }

        [Obsolete("Please use InverseIsConvertingQuantity", true)]
        public bool inverseIsConvertingQuantity(Unit from, Unit to) { return InverseIsConvertingQuantity(from, to); }

        [Obsolete("Please use NaturalConvertingQuantity", true)]
        public Quantity naturalConvertingQuantity(Unit from, Unit to) { return NaturalConvertingQuantity(from, to); }

        [Obsolete("Please use CanConvert", true)]
        public bool canConvert(Unit from, Unit to) { return CanConvert(from, to); }

        [Obsolete("Please use ConvertToBaseUnit", true)]
        public Quantity convertToBaseUnit() { return ConvertToBaseUnit(); }
    }
}
