/*
 * Holds one optimised parameter's value with its bounds, fixed flag and decimal places, taking the
 * starting bounds and flags from attributes on the wrapped member. The bounds reported by min and
 * max come from the parameter's own Constraint while its owning ParameterSet is not ignoring
 * constraints. A parameter that constrains others has its lower bound raised instead, by scanning
 * the owner's specs. setValue clamps to those reported bounds, while the Value setter stores its
 * argument unchecked.
 */
using System;
using System.Reflection;
using TIME.Core.Metadata;
using TIME.Tools.Reflection;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// The value, range and status of one parameter of a parameter set. Its range comes from the
    /// member's Minimum/Maximum attributes until set; a constraint on the member narrows it.
    /// </summary>
    [Serializable]
    public class ParameterSpec
    {
        /// <summary>
        /// The wrapped member; constraint lookups match other constraints' constrainedBy entries
        /// against this same accessor.
        /// </summary>
        private readonly AccessorMemberInfo _accessor;
        internal ParameterSet _owner;
        private double _value;
        private double _min;
        private double _max;
        private bool _isFixed;
        private int _decimalPlaces;
        private bool _enforceBoundaries;
        /// <summary>
        /// Bounds this parameter itself, whereas _constrains marks a parameter that appears in
        /// another parameter's constraint instead.
        /// </summary>
        internal Constraint _constraint;
        internal bool _constrains;

        /// <summary>
        /// enforceBoundaries, the constraint and the constrains flag keep their defaults here:
        /// false, null and false.
        /// </summary>
        internal ParameterSpec(AccessorMemberInfo accessor, double value, ParameterSet owner)
        {
            _accessor = accessor;
            _owner = owner;
            _value = value;
            _min = MinimumAttribute.MinimumFor(accessor.member);
            _max = MaximumAttribute.MaximumFor(accessor.member);
            _isFixed = ParameterAttribute.Isfixed(accessor.member);
            _decimalPlaces = DecimalPlacesAttribute.DecimalPlaces(accessor.member);
        }

        internal ParameterSpec(ParameterSpec source, ParameterSet owner)
        {
            _accessor = source._accessor;
            _owner = owner;
            _value = source._value;
            _min = source._min;
            _max = source._max;
            _isFixed = source._isFixed;
            _decimalPlaces = source._decimalPlaces;
            _enforceBoundaries = source._enforceBoundaries;
            _constrains = source._constrains;
        }

        public AccessorMemberInfo accessor
        {
            get { return _accessor; }
        }

        public MemberInfo member
        {
            get { return _accessor.member; }
        }

        public string Name
        {
            get { return _accessor.Name; }
        }

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// The lower bound: the constraint's, or for a parameter constraining others the highest
        /// lower bound the constraints leave it
        /// </summary>
        public double min
        {
            get
            {
                // The own constraint wins unless there is no owner or the owner ignores
                // constraints; otherwise the stored minimum is the starting point.
                if (activeConstraint != null)
                    return activeConstraint.min;
                double result = _min;
                // For a constraining parameter, the result is the highest lower bound any
                // dependent constraint allows. For example, _min 0 with constraints giving 2 and 5
                // yields 5. max gets no such narrowing.
                if (_constrains && !_owner.ignoreConstraints)
                {
                    foreach (ParameterSpec other in _owner.specs)
                    {
                        if (other._constraint != null && Array.IndexOf(other._constraint.constrainedBy, _accessor) >= 0)
                            result = Math.Max(result, other._constraint.constrainersMin(_accessor));
                    }
                }
                return result;
            }
            set { _min = value; }
        }

        public double max
        {
            get { return activeConstraint != null ? activeConstraint.max : _max; }
            set { _max = value; }
        }

        internal double unconstrainedMin
        {
            get { return _min; }
        }

        internal double unconstrainedMax
        {
            get { return _max; }
        }

        public bool isFixed
        {
            get { return _isFixed; }
            set { _isFixed = value; }
        }

        public int decimalPlaces
        {
            get { return _decimalPlaces; }
            set { _decimalPlaces = value; }
        }

        public bool enforceBoundaries
        {
            get { return _enforceBoundaries; }
            set { _enforceBoundaries = value; }
        }

        public bool isConstrained
        {
            get { return _constraint != null; }
        }

        public bool constrains
        {
            get { return _constrains; }
        }

        public Constraint constraint
        {
            get
            {
                // A parameter with its own constraint, or one that constrains nothing, returns its
                // own field. A constrainer returns the first constraint among the owner's specs
                // that lists it.
                if (_constraint != null || !_constrains)
                    return _constraint;
                foreach (ParameterSpec other in _owner.specs)
                {
                    if (other._constraint != null && Array.IndexOf(other._constraint.constrainedBy, _accessor) >= 0)
                        return other._constraint;
                }
                return null;
            }
        }

        private Constraint activeConstraint
        {
            // With no owner, or with constraints switched off, min, max and setValue fall back to
            // the stored bounds.
            get { return _owner == null || _owner.ignoreConstraints ? null : _constraint; }
        }

        /// <summary>
        /// Sets the value; when boundaries are enforced a value out of range is set to the nearest
        /// bound and false is returned.
        /// </summary>
        public bool setValue(double value)
        {
            if (_enforceBoundaries || activeConstraint != null)
            {
                // Clamps to the reported bounds: with min 0 and max 10, a value of 12 stores 10
                // and returns false. If min exceeds max, min is stored.
                double bounded = Math.Max(min, Math.Min(max, value));
                _value = bounded;
                return bounded == value;
            }
            _value = value;
            return true;
        }
    }
}
