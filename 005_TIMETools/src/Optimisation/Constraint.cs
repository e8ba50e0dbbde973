using System;
using System.Reflection;
using TIME.Tools.Reflection;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Bounds of a parameter (_mi) that depend on the values of other parameters of the same set
    /// (constrainedBy). Declared on a model member with [SubjectTo(typeof(...))]; the type needs a
    /// constructor taking the ParameterSet.
    /// </summary>
    [Serializable]
    public abstract class Constraint
    {
        protected ParameterSet _parameterSet;
        protected MemberInfo _mi;

        protected Constraint()
        {
        }

        protected Constraint(ParameterSet parameterSet)
        {
            _parameterSet = parameterSet;
        }

        protected Constraint(Constraint source, ParameterSet parameterSet)
        {
            _parameterSet = parameterSet;
            _mi = source._mi;
        }

        public abstract double min { get; }

        public abstract double max { get; }

        /// <summary>
        /// The parameters whose values this constraint depends on
        /// </summary>
        public virtual AccessorMemberInfo[] constrainedBy
        {
            get { return new AccessorMemberInfo[0]; }
        }

        /// <summary>
        /// The lowest value the constraint lets the constraining parameter take
        /// </summary>
        public virtual double constrainersMin(AccessorMemberInfo constrainer)
        {
            return _parameterSet.paramSpec(constrainer).unconstrainedMin;
        }

        public abstract Constraint clone(ParameterSet parameterSet);

        protected double unconstrainedMin
        {
            get { return _parameterSet.paramSpec(_mi).unconstrainedMin; }
        }

        protected double unconstrainedMax
        {
            get { return _parameterSet.paramSpec(_mi).unconstrainedMax; }
        }
    }
}
