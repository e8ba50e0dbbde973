using System;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Names the Constraint type that bounds a model parameter
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SubjectToAttribute : Attribute
    {
        private readonly Type constraintType;

        public SubjectToAttribute(Type constraintType)
        {
            this.constraintType = constraintType;
        }

        public Type ConstraintType
        {
            get { return constraintType; }
        }
    }
}
