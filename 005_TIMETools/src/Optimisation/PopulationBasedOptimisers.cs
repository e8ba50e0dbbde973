using System;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Common implementation to Calibrator that are population based.
    /// The specificity consist in the possibility of seed Parameter Sets being provided.
    /// </summary>
    public abstract class PopulationBasedOptimisers : OptimiserModelConfiguration, IMultipleSeededOptimiser
    {
        /// <summary>
        /// A collection of Points in Parameter Space. These points are define by Parameter Sets
        /// </summary>
        protected ParameterSet[] _points;

        protected PopulationBasedOptimisers(Type modelType) : base(modelType) { }

        /// <summary>
        /// Set Uo a number of seed parameter sets
        /// </summary>
        /// <param name="seeds">Set of Parameter Sets, used to
        /// seed the Points in the Parameter Space.</param>
        public virtual void UseSeedParameterSets(params ParameterSet[] seeds)
        {
            seedParameterSets = (ParameterSet[])seeds.Clone();
        }

        ParameterSet[] seedParameterSets = new ParameterSet[0];

        /// <summary>
        /// Copies set of parameters set in <see cref="seedParameterSets"/>
        /// and copy them in first place of the planisphere population (_points).
        /// </summary>
        protected virtual void seedPopulationPoints()
        {
            for (int i = 0; i < Math.Min(seedParameterSets.Length, _points.Length); i++)
            {
                _points[i].CopyValuesFrom(seedParameterSets[i]);
            }
        }

        /// <summary>
        /// Random parameter set generation, and apply a potential set to speed-up the calibration
        /// </summary>
        protected void generateInitialPoints()
        {
            // generation of a random set
            generateRandomPoints();
            // if there is a seed
            seedPopulationPoints();
        }

        /// <summary>
        /// Generate (pseudo-)random Parameter sets within the permissible values of the parameters.
        /// </summary>
        private void generateRandomPoints()
        {
            for (int i = 0; i < _points.Length; i++)
            {
                _points[i] = getRandomPointInParamSpace();
            }
        }
    }

    /// <summary>
    /// Genetic Algorithm optimisation technique. In calibration area, the
    /// Genetic Algorithm is one of the most advanced optimisation technique.
    /// It performs optimisation thanks to evolutionary models such as survival
    /// of the fittest. This class is only to search the point in parameter
    /// space that maximises the given objective function.
    /// </summary>
    [System.Serializable]
    [Core.Metadata.Aka("Genetic Algorithm")]
    public class GeneticAlgorithm : PopulationBasedOptimisers, IGenericOptimiser
    {
        /// <summary>
        /// Default value for mutateCoefficient property
        /// </summary>
        public const double DEFAULT_MUTATION_PROBABILITY = 0.01;

        /// <summary>
        /// Default value for maxIter property
        /// </summary>
        public const int DEFAULT_NUMBER_GENERATIONS = 40;

        /// <summary>
        /// Default value for populationSize property
        /// </summary>
        public const int DEFAULT_POP_SIZE = 100;

        /// <summary>
        /// Default value for trapezoidalFactor property
        /// </summary>
        public const double DEFAULT_TRAPEZOID_PARAMETER = 2;

        /// <summary>
        /// Length of the binary precision of parameter
        /// </summary>
        protected const int LENGTH_BINARY_REPRESENTATION = 8;

        /// <summary>
        /// GA needs to draw random number for points position in the
        /// parameter set. This variable is the instance that manage
        /// the draw of these integer.
        /// </summary>
        protected Science.Probability.RandomNumbers.DiscreteGenerator _dg;

        /// <summary>
        /// Maximum number of ierations (or number of generations) before stops calibration process
        /// </summary>
        protected int _maxIter;

        /// <summary>
        /// Probability of mutation of the bits in the binary representation of a point
        /// </summary>
        protected double _mutationProba;

        /// <summary>
        /// All the points evolving in the space of parameters through the calibration procedure
        /// </summary>
        protected ParameterSet[] _offspring;

        /// <summary>
        /// Number of points (<see cref="ParameterSet">ParameterSet</see>) which are
        /// evolving in the parameter space in order to find the minimum of the objective function
        /// </summary>
        protected int _populationSize;

        /// <summary>
        /// Ratio between the probability of selection of the best point and the average probability
        /// </summary>
        protected double _trapezoidalFactor;

        /// <summary>
        /// Constructor of a GA optimizer
        /// </summary>
        /// <param name="t">Type of the model to calibrate</param>
        public GeneticAlgorithm(Type t) : base(t)
        {
            populationSize = DEFAULT_POP_SIZE;
            maxIterations = maxIter = DEFAULT_NUMBER_GENERATIONS;
            _trapezoidalFactor = DEFAULT_TRAPEZOID_PARAMETER;
            mutationProba = DEFAULT_MUTATION_PROBABILITY;
        }

        /// <summary>
        /// Number of points evolving in the parameter space in an optimisation population
        /// </summary>
        [System.ComponentModel.Description("Number of points evolving in the parameter space"), Core.Metadata.Parameter, Core.Metadata.Minimum(1), Core.Metadata.Aka("Nb. points"), System.ComponentModel.DefaultValue(40)]
        public int populationSize
        {
            get { return _populationSize; }
            set { _populationSize = Math.Max(1, value); }
        }

        /// <summary>
        /// Maximum number of iterations for optimization process. The unit for the number of
        /// iterations in GA is the number of generations.
        /// </summary>
        [System.ComponentModel.Description("Maximum number of iterations (i.e. maximum number of generations)"), Core.Metadata.Parameter, Core.Metadata.Minimum(1), Core.Metadata.Aka("Maximum iterations"), System.ComponentModel.DefaultValue(20)]
        public int maxIter
        {
            get
            {
                return _maxIter;
            }
            set
            {
                _maxIter = Math.Max(1, value);
            }
        }

        /// <summary>
        /// Probability of mutation of the bits in the binary representation of a point
        /// </summary>
        [System.ComponentModel.Description("Probability of mutation of the bits in the binary representation of a point"), Core.Metadata.Parameter, Core.Metadata.Minimum(0), Core.Metadata.Maximum(1), Core.Metadata.Aka("Proba. mutation"), System.ComponentModel.DefaultValue(0.01)]
        public double mutationProba
        {
            get { return _mutationProba; }
            set { _mutationProba = Math.Max(0, Math.Min(1, value)); }
        }
        /// <summary>
        /// Ratio between the probability of selection of the best point and the average probability
        /// </summary>
        [System.ComponentModel.Description("Ratio between the probability of selection of the best point and the average probability"), Core.Metadata.Parameter, Core.Metadata.Minimum(1), Core.Metadata.Maximum(2), Core.Metadata.Aka("Trapezoidal PDF"), System.ComponentModel.DefaultValue(2d)]
        public double trapezoidalFactor
        {
            get { return _trapezoidalFactor; }
            set { _trapezoidalFactor = Math.Max(1, Math.Min(2, value)); }
        }
        /// <summary>
        /// PointInParameterSpace_root
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ParameterSet calibratedParameters
        {
            get { return this.result; }
        }
        /// <summary>
        /// Initialise the whole optimization process
        /// </summary>
        protected void initBeforeOptimisation()
        {
            mutationProba = Math.Min(1, mutationProba);
            mutationProba = Math.Max(0, mutationProba);
            trapezoidalFactor = Math.Min(2, trapezoidalFactor);
            trapezoidalFactor = Math.Max(1, trapezoidalFactor);

            _points = new ParameterSet[populationSize];
            _offspring = new ParameterSet[populationSize];
            _dg = new Science.Probability.RandomNumbers.DiscreteGenerator();

            _dg.initialiseTrapezoidal(trapezoidalFactor, populationSize);
            maxIterations = maxIter;
            nbFunctionEvaluation = 0;
            nbIteration = 0;
        }

        /// <summary>
        /// Starts the optimization procedure. This procedure is based
        /// on the standard Genetic Algorithm schema.
        /// </summary>
        public void optimise()
        {
            initBeforeOptimisation();

            _startOptimisation = DateTime.Now;
            generateInitialPoints();

            while (!criterion())
            {
                objectiveValuesFor(_points);

                // sort by objective function
                Array.Sort(_points);

                if (_result == null)
                {
                    _result = _points[0];
                }
                else
                {
                    if (_points[0].CompareTo(_result) < 0)
                    {
                        _result = _points[0];
                    }
                }

                // point being evaluated
                _latestPoint = _points[0];

                // store this population (sorted in this order)
                _parameterSets.add(GAaddParameterSets(_points));
                generateNewSet();

                OnAdvanced(new EventArgs());

                nbIteration++;
            }

            _endOptimisation = DateTime.Now;
        }
        /// <summary>
        /// Copy a population of parameter sets into a new collection
        /// </summary>
        /// <param name="points">Parameter sets to add. They will be
        /// cloned in the list.</param>
        protected ParameterSets GAaddParameterSets(ParameterSet[] points)
        {
            ParameterSets parameterSets = new ParameterSets();
            parameterSets.informativeText = "Points in Parameter Space for current population";
            if (points == null)
            {
                return parameterSets;
            }

            ParameterSet p = null;
            for (int i = 0, l = points.Length; i < l; i++)
            {
                // clone the parameter set because this object will be
                // subject to side effect
                p = new ParameterSet(points[i]);
                parameterSets.add(p);
            }
            return parameterSets;
        }
        /// <summary>
        /// Compute objective value for the points array
        /// </summary>
        /// <param name="points">Points to evaluation</param>
        public void objectiveValuesFor(ParameterSet[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                minimisableObjectiveValue(points[i]);
            }
        }
        /// <summary>
        /// Applies new set creation algorithm on this._points
        /// <p>
        /// this._points result is updated
        /// </p>
        /// </summary>
        protected void generateNewSet()
        {
            for (int i = 0; i < _offspring.Length; i++)
            {
                _offspring[i] = offspring();
            }
            _points = _offspring;
            _offspring = new ParameterSet[populationSize];
        }
        /// <summary>
        /// Create a point from two parents selected in the current population
        /// </summary>
        /// <returns>A point randomly generated from a list of other points in parameter space</returns>
        protected ParameterSet offspring()
        {
            ParameterSet firstParent = null;
            ParameterSet secondParent = null;
            ParameterSet newPointInParSpace = null;

            firstParent = selectParent(null);

            // secondParent cannot be the same than the first one
            secondParent = selectParent(firstParent);

            // in long: firstParent.clone;
            newPointInParSpace = new ParameterSet(firstParent);

            // Track all parameters to generate the new point in param space
            foreach (var key in firstParent.Keys)
            {
                if (!firstParent.isFixed(key))
                {
                    // get all parameter values from first parent
                    // in the binary representation and generate the
                    // assmebled one an null point in parameter space.
                    newPointInParSpace[key] =
                        newParameterValue(newPointInParSpace, firstParent[key],
                                          secondParent[key], key
                                         );
                }
            }
            return newPointInParSpace;
        }
        /// <summary>
        /// Compute new parameter value from the two parents perturbed to
        /// take account of evolution and mutation.
        /// </summary>
        protected double newParameterValue(ParameterSet ps, double parameterValOne,
            double parameterValTwo, Reflection.AccessorMemberInfo key)
        {
            // firstBinar <-- parameterOne
            uint firstBinar = valueToBinaryCode(ps, key, parameterValOne);

            // secondBinar <-- parameterTwo
            uint secondBinar = valueToBinaryCode(ps, key, parameterValTwo);

            // start position of the crossover mask (interval [0, 7])
            int m = (int)(nextRandomDouble() * LENGTH_BINARY_REPRESENTATION) % LENGTH_BINARY_REPRESENTATION;
            int n = (int)(nextRandomDouble() * LENGTH_BINARY_REPRESENTATION) % LENGTH_BINARY_REPRESENTATION;


            // build the crossover mask
            uint mask = this.mask(m, n);

            uint newBinar = firstBinar & mask;
            newBinar |= secondBinar & (~mask);

            // ----------------------
            // Mutation
            // ----------------------

            newBinar = mutate(newBinar);
            return binaryCodeToValue(ps, key, newBinar);
        }
        /// <summary>
        /// Selects a point in the evolving set.
        /// This method exclude the excluded point given as parameter.
        /// </summary>
        /// <param name="excluded">Point to exclude for selection</param>
        /// <returns>A point that is not the excluded point, unless the set holds only one point</returns>
        protected ParameterSet selectParent(ParameterSet excluded)
        {
            int index = (int)_dg.NextDouble();
            while (_points.Length > 1 && _points[index] == excluded)
            {
                index = (int)_dg.NextDouble();
            }
            return this._points[index];
        }
        /// <summary>
        /// Core criterion
        /// </summary>
        /// <returns>True if the optimisation process reachs a criteria for stopping</returns>
        protected bool criterion()
        {
            if (aw)
            {
                return true;
            }
            if (nbIteration >= this.maxIterations)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Create a crossover mask.
        /// All bits between the first first and the second given are masked.
        /// </summary>
        /// <param name="m">First position of the mask</param>
        /// <param name="n">Second position of the mask</param>
        /// <returns>Binary value of the crossover mask</returns>
        protected uint mask(int m, int n)
        {
            int temp;
            uint mask = 0;

            if (m > n)
            {
                temp = m;
                m = n;
                n = temp;
            }

            for (int i = m; i < n; i++)
            {
                mask += (uint)Math.Pow(2, i);
            }
            return mask;
        }
        /// <summary>
        /// Process mutation on a binary representation
        /// </summary>
        protected uint mutate(uint b)
        {
            // perturbation coefficient
            double mutationProba = this.mutationProba;

            double r;
            uint mutation = 0;
            for (int i = 0; i < LENGTH_BINARY_REPRESENTATION; i++)
            {
                r = nextRandomDouble();
                if (r < mutationProba)
                {
                    mutation += (uint)Math.Pow(2, i);
                }
            }
            return b ^ mutation;
        }
        /// <summary>
        /// Transform an integer value into a parameter value thanks
        /// to the parameter space (max and min) and to the nature of
        /// the parameter.
        /// </summary>
        protected double binaryCodeToValue(ParameterSet ps, Reflection.AccessorMemberInfo key, uint bits)
        {
            double binaryRepresentation = bits / 255.0;

            double min = ps.minimum(key);
            double max = ps.maximum(key);

            if (min == double.MinValue || min == double.NegativeInfinity
                || max == double.MaxValue || max == double.PositiveInfinity)
            {
                throw new ArgumentException("binaryCodeToValue : parameter boundaries extremely large or inifinite ! Beware of side-effects");
            }

            return (min + (max - min) * binaryRepresentation);
        }
        /// <summary>
        /// Transform a parameter value into an integer value thanks to the
        /// parameter space (max &amp; min) and to the nature of the given parameter.
        /// </summary>
        protected uint valueToBinaryCode(ParameterSet ps, Reflection.AccessorMemberInfo key, double val)
        {
            double min = ps.minimum(key);
            double max = ps.maximum(key);

            if (min == double.MinValue || min == double.NegativeInfinity
                || max == double.MaxValue || max == double.PositiveInfinity)
            {
                throw new ArgumentException("valueToBinaryCode : parameter boundaries extremely large or inifinite ! Beware of side-effects");
            }

            if (val == max)
            {
                return (uint)(Math.Pow(2, LENGTH_BINARY_REPRESENTATION) - 1);
            }
            if (val == min)
            {
                return 0;
            }
            uint maxValue = (uint)(Math.Pow(2, LENGTH_BINARY_REPRESENTATION) - 1);
            return (uint)(maxValue * (val - min) / (max - min));
        }
        /// <summary>
        /// Indicate the status of the optimization process. This
        /// method calculates the ratio between the number of iterations
        /// performed yet and the maximum number of iteration of the
        /// optimizer.
        /// </summary>
        /// <returns>Return a ratio that represents the status of the
        /// optimization process.</returns>
        public double progressReport()
        {
            return (double)nbIteration / maxIterations;
        }
        /// <summary>
        /// Return the results from optimisation as a string for debugging
        /// </summary>
        public string summary()
        {
            string res = "";
            res += "CALIBRATION RESULTS" + Environment.NewLine + "=================" + Environment.NewLine;
            res += "Genetic Algorithm" + Environment.NewLine + "=================" + Environment.NewLine;
            if (_result == null)
            {
                res += "Calibration did not proceed enough to have any result, even partial" + Environment.NewLine;
                return res;
            }
            else
            {
                res += _result.ToString();
            }
            res += usageStatistics();

            return res;
        }
        protected override string usageStatistics()
        {
            string s = "";
            TimeSpan ts = _endOptimisation - _startOptimisation;

            s += "Performed calibration in " + ts.Hours + "h " + ts.Minutes + "min." + ts.Seconds + " s " + Environment.NewLine;
            s += usageStatistics(nbRuns, nbFunctionEvaluation, ts, "Genetic Optimiser");
            return s;
        }

        public override void initModelInstances(ICustomModelConfiguration modelConfiguration)
        {
            initModelInstances();
            modelConfiguration.Configure(this.model);
        }
    }
}
