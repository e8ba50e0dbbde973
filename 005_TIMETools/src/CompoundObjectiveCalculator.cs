/*
 * Combines several child objective calculators into one objective value. Children are appended
 * with add, and objectiveValue reads each child's MinimisableValue in list order and passes the
 * array to the compounding function. Value negates that result when maximisable is set. setData
 * and silenceObserved are forwarded to every child, and copy builds a new instance whose children
 * are each duplicated through their own copy.
 */
namespace TIME.Tools
{
    public class CompoundObjectiveCalculator : Optimisation.ObjectiveCalculator
    {
        public CompoundObjectiveCalculator()
            : base()
        {
            initConstructors();
        }

        /// <summary>
        /// Each child is duplicated with its own copy(), while the compounding function is assigned
        /// as is rather than copied.
        /// </summary>
        public CompoundObjectiveCalculator(CompoundObjectiveCalculator source)
            : base()
        {
            initConstructors();
            this.compoundingFunction = source.compoundingFunction;
            this._objCalculators = new System.Collections.Generic.List<Optimisation.ObjectiveCalculator>();
            for (int i = 0; i < source._objCalculators.Count; i++)
            {
                _objCalculators.Add(source._objCalculators[i].copy());
            }
            // maximisable and Name are carried over so that the copy reports Value with the same
            // sign and under the same name.
            this.maximisable = source.maximisable;
            this.Name = source.Name;
        }

        protected Optimisation.CompoundingObjectiveFunction _compoundingFunction;

        protected System.Collections.Generic.List<Optimisation.ObjectiveCalculator> _objCalculators;

        public bool maximisable;

        /// <summary>
        /// Return objective value to be minimised
        /// </summary>
        public override double MinimisableValue
        {
            get
            {
                return minimisableObjectiveValue();
            }
        }

        /// <summary>
        /// Return objective value with respect to optimise type.
        /// An minimise optimiser will try to minimise this value while a maximise optimiser will try to maximise it.
        /// </summary>
        public override double Value
        {
            get
            {
                // The sign flip happens only here. For example, a compounded value of 0.8 with
                // maximisable true gives -0.8, while MinimisableValue still returns 0.8.
                double objVal = minimisableObjectiveValue();
                if (!maximisable)
                {
                    return objVal;
                }
                else
                {
                    return -objVal;
                }
            }
        }

        public Optimisation.CompoundingObjectiveFunction compoundingFunction
        {
            get { return _compoundingFunction; }
            set { _compoundingFunction = value; }
        }

        public override Optimisation.SingleObjectiveCalculator[] calculators
        {
            get
            {
                // This flattens nested compounds recursively. For example, children [A,
                // compound[B, C]] yield [A, B, C]. Children that are neither single nor compound
                // calculators are left out, so the length can differ from objectiveCount.
                System.Collections.Generic.List<Optimisation.SingleObjectiveCalculator> lr = new System.Collections.Generic.List<Optimisation.SingleObjectiveCalculator>();
                foreach (Optimisation.ObjectiveCalculator oc in _objCalculators)
                {
                    if (oc as Optimisation.SingleObjectiveCalculator != null)
                    {
                        // is a single OC
                        lr.Add((Optimisation.SingleObjectiveCalculator)oc);
                    }
                    else if (oc as CompoundObjectiveCalculator != null)
                    {
                        // is a compound OC
                        CompoundObjectiveCalculator oSub = (CompoundObjectiveCalculator)oc;
                        lr.AddRange(oSub.calculators);
                    }
                }
                return lr.ToArray();
            }
        }

        public override Optimisation.ObjectiveFunction objFunction
        {
            get
            {
                return null;
            }
            set
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
        }

        public override int objectiveCount
        {
            get
            {
                // This counts direct children only, so a nested compound counts as one objective.
                return _objCalculators.Count;
            }
        }

        public override bool silenceObserved
        {
            set
            {
                foreach (Optimisation.ObjectiveCalculator oc in _objCalculators)
                {
                    oc.silenceObserved = value;
                }
            }
        }

        protected void initConstructors()
        {
            // Both constructors call this first, so the list is never null and maximisable
            // defaults to false before any copying.
            _objCalculators = new System.Collections.Generic.List<Optimisation.ObjectiveCalculator>();
            maximisable = false;
        }

        /// <summary>
        /// Pour mémoire s'il y a deux retours : un pour l'objectif à optimiser, et un autre pour la valeur à retourner à l'utilisateur (si la fonction d'objectif est par exemple le NSE, retourner une valeur minimisable "pour mémoire" n'aurait pas de sens)
        /// Objective value "as is"
        /// </summary>
        /// <returns></returns>
        public double objectiveValue()
        {
            double returnedValue;
            // The check fails when there is no compounding function or when the child list is null
            // or empty. In that case a TargetException is thrown instead of compounding an empty
            // array.
            bool ok = checkCompatibilityCompound();
            string s;

            if (!ok)
            {
                s = "CompoundObjectiveCalculator cannot calculate compounded objective value." + "\n";
                s += "There is an inconsistency between the list of ObjectiveCalculators and the compounding function," + "\n";
                s += "or one is null, or the latter does not return a double." + "\n";
                throw new System.Reflection.TargetException(s);
            }

            // values[i] comes from the child at position i, so the compounding function sees the
            // values in the order the children were added.
            double[] values = new double[_objCalculators.Count];
            for (int i = 0; i < values.Length; i++)
            {
                // Children are read through MinimisableValue rather than Value. A nested compound
                // therefore contributes its unnegated value, whatever its own maximisable flag.
                values[i] = _objCalculators[i].MinimisableValue;
            }

            returnedValue = _compoundingFunction.compound(values);

            return returnedValue;
        }

        /// <summary>
        /// Objective value (to be minimised)
        /// </summary>
        /// <returns></returns>
        public double minimisableObjectiveValue()
        {
            return objectiveValue();
        }

        protected bool checkCompatibilityCompound()
        {
            if (_compoundingFunction == null)
            {
                return false;
            }

            if (_objCalculators == null)
            {
                return false;
            }

            if (_objCalculators.Count == 0)
            {
                return false;
            }

            return true;
        }

        public void add(Optimisation.ObjectiveCalculator oc)
        {
            _objCalculators.Add(oc);
        }

        public void removeAll()
        {
            // Once the list is cleared, objectiveValue throws until at least one child is added
            // again.
            _objCalculators.Clear();
        }

        public override void setData(System.Reflection.MemberInfo modelField, Core.Data calculatedData)
        {
            // modelField and calculatedData are passed unchanged to each child in list order.
            // Nested compounds forward them further down.
            foreach (Optimisation.ObjectiveCalculator oc in _objCalculators)
            {
                oc.setData(modelField, calculatedData);
            }
        }

        public override Optimisation.ObjectiveCalculator copy()
        {
            return new CompoundObjectiveCalculator(this);
        }
    }
}
