using System;
using System.Collections.Generic;
using System.Linq;
using TIME.Core;
using TIME.Core.Metadata;
using System.Collections;
using System.ComponentModel;

namespace TIME.Tools.Optimisation
{
	/// <summary>
	/// The Shuffled Complex Evolution algorithm. 
	/// The implementation is based on the original matlab implementation.
	/// Reference for the matlab code : 
	/// Effective and efficient global optimization for conceptual rainfall-runoff models (1992), 
	/// Water Resour. Res, 28(4), 1015-1031
	/// </summary>
	[Serializable, AkaAttribute("SCE-UA")]
	public class ShuffledComplexEvolution : PopulationBasedOptimisers, IGenericOptimiser
	{
		//array of complexes
		protected List<Complex> _complexes;
		//convergence control flag
		protected bool _finished = false;
		private int _alpha;
		private int _beta;
		private double _factorTrapezoidalPDF;
		private int _m;
		private int _maxIter;
		private int _p;
		private int _q;

		private ICustomModelConfiguration modelConfiguration;

		private int preferedMaximumNumberOfModelRuns = -1;

		//number of shuffling loops executed
		protected int _numShuffling = 0;

		///<summary>The default constructor for this class</summary>
		public ShuffledComplexEvolution(Type t) : base(t)
		{
			p = 10;
			m = 10;
			q = 5;
			beta = 4;
			alpha = 4;
			maxIter = 30;
			factorTrapezoidalPDF = 2;
			_numShuffling = 0;
			_finished = false;
		}

		///<summary>Number of complexes</summary>
		[Minimum(1)]
		[Parameter]
		[Description("Number of complexes (populations of points)")]
		[DefaultValue(5)]
		[Aka("number of complexes")]
		public int p
		{
			get { return _p; }
			set { _p = Math.Max(1, value); }
		}

		///<summary>Number of points per complex</summary>
		[System.ComponentModel.Description("Number of points per complex")]
		[Minimum(1)]
		[Parameter]
		[DefaultValue(5)]
		[Aka("Points per complex")]
		public int m
		{
			get { return _m; }
			set { _m = Math.Max(1, value); }
		}

		///<summary>Number of points per subcomplex (subcomplexes are derived from complexes)</summary>
		[Description("Number of points per sub-complex")]
		[Minimum(1)]
		[Parameter]
		[DefaultValue(4)]
		[Aka("Points per subcomplex")]
		public int q
		{
			get { return _q; }
			set { _q = Math.Max(1, value); }
		}

		[Description("Number of geometrical transformation for each subcomplex")]
		[Minimum(1)]
		[Parameter]
		[DefaultValue(5)]
		[Aka("Alpha for complexes")]
		public int alpha
		{
			get { return _alpha; }
			set { _alpha = Math.Max(1, value); }
		}


		/// <summary>
		/// Parameter controlling the number of evolution steps taken by each sub-complex before shuffling among complexes occurs.<br/>
		/// Beta has tobe choosen in such a way that good solutions
		/// are not wasted since shuffling of the complex merely refi-
		/// nesthe solution.</summary>
		[System.ComponentModel.Description("Number of evolution steps taken by each sub-complex before shuffling occurs")]
		[Minimum(1)]
		[Parameter]
		[DefaultValue(5)]
		[Aka("Beta for complexes")]
		public int beta
		{
			get { return _beta; }
			set { _beta = Math.Max(1, value); }
		}

		/// <summary>For the points of a subcomplex are are selected stochastically according to a trapezoidal 
		/// probablity distribution function (PDF) whose shape is controlled by the ratio of the 
		/// probability of selecting the point with the best objective function value to the 
		/// probability of selecting the point with the worst objective function value. A ratio of 
		/// one corresponds to a uniform or rectangular PDF distribution.</summary>
		[Description("Ratio between the probability of selection of the best point and the average probability")]
		[Minimum(0.0)]
		[Maximum(2.0)]
		[Parameter]
		[DefaultValue(2.0)]
		[Aka("Factor trapezoidal PDF")]
		public double factorTrapezoidalPDF
		{
			get { return _factorTrapezoidalPDF; }
			set { _factorTrapezoidalPDF = Math.Max(1.0, Math.Min(2.0, value)); }
		}

		///<summary>Maximum number of iterations</summary>
		[Minimum(1)]
		[Parameter]
		[DefaultValue(10)]
		[Aka("Maximum iterations")]
		[Description("Maximum number of shuffling of the complexes )")]
		public int maxIter
		{
			get { return _maxIter; }
			set { _maxIter = Math.Max(1, value); }
		}

		public bool CreateRandomIfReflectionOutOfBounds { get; set; }

		public int PreferedMaximumNumberOfModelRuns
		{
			get { return preferedMaximumNumberOfModelRuns; }
			set { preferedMaximumNumberOfModelRuns = value; }
		}
		public bool UsePreferedMaximumNumberOfModelRuns { get; set; }

		#region IGenericOptimiser Members
		/// <summary>The value of the objective function for the parameter set that minimises the objective function at this stage of the analysis</summary>
		public double objValue
		{
			get { return bestMinimisableObjectiveAmongComplexes(); }
		}

		/// <summary>The best set of parameters found during the calibration (also useful to get auxiliary non-numerical fitting information such as the amounts of missing input data used during the calibration)</summary>
		[Browsable(false)]
		public ParameterSet calibratedParameters
		{
			get
			{
				return new ParameterSet(result);
			}
		}

		/// <summary>Summary of the result of the fitting procedure</summary>
		public string summary()
		{
			string ret = "";
			ret += "CALIBRATION RESULTS\n=================\n";
			ret += "SCE-UA\n=================\n";
			if (result == null)
			{
				ret += "Calibration did not proceed enough to have any result, even partial\n";
				return ret;
			}
			ret += result.ToString();
            ret += usageStatistics();
			return ret;
		}

        protected override string usageStatistics()
        {
            string ret = "";
            int funcEval = 0;
            int runs = 0;
            TimeSpan _elapsedCalibrationTime = _endOptimisation - _startOptimisation;
            funcEval += this.nbFunctionEvaluation;
            runs += this.nbRuns;
            ret += usageStatistics(runs, funcEval, _elapsedCalibrationTime, "SCE-UA");

            return ret;
        }

		#endregion
		/// <summary>Call setToDefaultCalibrationParameters</summary>
		protected void init()
		{
			_points = new ParameterSet[p * m]; // initialise points array
			//points generation if necessary ( the content of the _initialPoints is transferred to _population)
			generateInitialPoints();
			// set to NOT ENFORCE
			setNotEnforceBoundaries();

			// Calculate minimisableObjectivefunction(objective function and gradients) for the initial height of values
			minimisableObjectiveValuesFor(_points);
			Array.Sort(_points);
			//partitioning into complexes
			_complexes = partition();
			configureModelsInComplexes();
			// the estimation was initiated as if the maximum loop was reached
			maxIterations = maxIter;
		}

		/// <summary>Setting geometric transformations to not enforce as we are starting from the valid parameter space</summary>
		private void setNotEnforceBoundaries()
		{
			for(int i = 0; i < _points.Length; i++)
				_points[i].enforceBoundaries = false;
		}

		protected void setParameterHistory(List<Complex> complexes, ParameterSets target)
		{
			ParameterSets ps = new ParameterSets();
			foreach(Complex myComplex in _complexes)
			{
                // parameter history
				ps.add(myComplex.parameterSets);
			}
			target.add(ps);
		}

		public void optimise()
		{
			nbFunctionEvaluation = 0;
			nbIteration = 0;
			//initialisation
			init();

			_numShuffling = 0;
			//main loop : 
			//	1) Evolution Loop 
			//	2) Convergence criteria check 
			while(!_finished)
			{
				// evolve complexes
				for(int i = 0; i < _complexes.Count; i++)
				{
					_complexes[i].evolve();
				}
                setParameterHistory(_complexes, _parameterSets);
				// shuffle complexes
				_complexes = shuffle(_complexes);
                configureModelsInComplexes(); // IF the shuffle method has changed which complex features which point, we need to reconfigure the models in the complexes as the complexes can be reading from different input files 

				//check convergence
				_finished = checkConvergenceCriteria();
				_numShuffling++;
                if (_numShuffling >= maxIterations)
                {
                    _advancementStatus = 1.0;
                    OnAdvanced(new EventArgs());
                    break;
                }
                if (UsePreferedMaximumNumberOfModelRuns && nbRuns > PreferedMaximumNumberOfModelRuns)
                {
                    setParamHistory("PreferedMaximumNumberOfModelRuns (" + PreferedMaximumNumberOfModelRuns + ") reached; stopping the algorithm now. The number of shuffling at this stage was " + _numShuffling);
                    _advancementStatus = 1.0;
                    OnAdvanced(new EventArgs());
                    break;
                }
				else
				{
                    _advancementStatus = (double)_numShuffling / (double)maxIterations;
					OnAdvanced(new EventArgs());
				}
				if(aw)
				{
					break;
				}
			}
			_result = findBestPoint();
			_endOptimisation = DateTime.Now;
		}

		/// <summary>Cancels the optimisation at the next step and sets the result to the best point found until that point</summary>
		public override void stop()
		{
			aw = true;
			if(_complexes == null) return;
			for(int i = _complexes.Count, j = 0; j < i; j++)
				_complexes[j].stop();
		}

		/// <summary>
		///Method taken from TIME v0.9, used in published experimental simulations (to get back the same results)
		/// </summary>
		protected void retrievePointsFromComplexes(List<Complex> complexes)
		{
			//restore points array from the set of complexes
			if(complexes == null) return;
			int numComplexes = complexes.Count;
			// maybe not necessary...
			if(numComplexes == 0)
				throw new ArgumentException("retrievePointsFromComplexes : Cannot retrieve points from an empty arrayList of complexes");
			int numPointsPerComplex = complexes[0].m;
			for(int i = 0; i < numComplexes; i++)
			{
				if(complexes[i].m != numPointsPerComplex) // have all complexes the same size?
					throw new ArgumentException(" ArrayList complexes contains complexes with a varying number of points");
			}
			Complex aComplex;
			for(int j = 0; j < complexes.Count; j++)
			{
				aComplex = complexes[j];
				nbFunctionEvaluation += aComplex.nbFunctionEvaluation;
				nbIteration += aComplex.nbIteration;
				nbRuns += aComplex.nbRuns;
				for(int k = 0; k < aComplex.points.Length; k++)
				{
					_points[numPointsPerComplex * j + k] = aComplex.points[k];
				}
			}
		}

		/// <summary>Returns the value of the objective function for the current calibrationCriteria and the best point set in the current simulation (the best value separately for each complex represents the last entry of the complex's parameterSets )</summary>
		protected double bestObjectiveInPopulation()
		{
			ParameterSet myPoint = findBestPoint();
			return myPoint.minimisableObjValue;
		}

		/// <summary>Returns the best objective function value found in each complex (includes sign, i.e. it does not represent the actual measure of fit but its negative)</summary>
		public double bestMinimisableObjectiveAmongComplexes()
		{
			double minObj = double.MaxValue;
			int sign = +1;
			if(_objCalculator == null || _objCalculator.objFunction == null || _complexes == null)
				return 0.0;
			if(_objCalculator.objFunction.minimise)
				sign = -1;

			for(int i = 0; i < _complexes.Count; i++)
			{
				minObj = Math.Min(_complexes[i].minObjValue, minObj);
			}
			minObj *= sign; // the observed minimisableObjValues are always the negative of the objective function (objective function is to be maximised)
			return minObj;
		}

		///<summary>Find the point that has the best value of the objective function among the points of all the complexes</summary>
		public ParameterSet findBestPoint()
		{
			// every Complex of the List _complexes, and searches through their points to find the best one of them all
			retrievePointsFromComplexes(_complexes);
			// ret is initialized with the first point of all the complexes
			ParameterSet ret = _points[0];
			// will be the best value of the minimisableObjective for all the complexes
			for(int i = 1; i < _points.Length; i++)
			{
				if(_points[i].CompareTo(ret) < 0) ret = _points[i];
			}
			return new ParameterSet(ret);
		}

		/// <summary>1) reset number of functionEvaluations and numberOfIterations in complexes<br/>
		/// 2) get the points out of the complexe arrayList and put them in an array<br/> 
		/// 3) sort out the array of points.<br/>
		/// RANKING PROCEDURE : Rank the points in order of increasing function value.
		/// UPDATE PROCEDURE : Update the p complex arrays – The new sample points generated in steps 
		/// 2 and 3 are now assigned to the appropriate complex. This is done by copying the first point and
		/// every pth point thereafter into the first complex the second point and 
		/// every pth point thereafter into the second complex, etc.
		/// See the original MATLAB code for the implementation in matlab. </summary>
		public List<Complex> shuffle(List<Complex> complexes)
		{
			retrievePointsFromComplexes(complexes);
			Array.Sort(_points);
			return partition();
		}

		/// <summary>Evaluates objective function for each point of parameter points in array</summary>
		/// <param name="points">array of parameters</param>
		public void minimisableObjectiveValuesFor(ParameterSet[] points)
		{
			if(points == null) return;
			for(int i = 0; i < points.Length; i++)
			{
				minimisableObjectiveValue(points[i]);
			}
		}

		/// <summary>Create the complexes.<br/>
		/// PARTITION PROCEDURE :Partition the sample points generated in STEPS 2-4 into p complexes.</summary>
		protected List<Complex> partition()
		{
			Complex myComplex;
			ParameterSet[] myPoints;
			List<Complex> res = new List<Complex>();
			for(int i = 0; i < p; i++)
			{
				myPoints = new ParameterSet[m];
				for(int j = 1; j <= m; j++)
				{
					myPoints[j - 1] = _points[i + p * (j - 1)];
				}
				myComplex = new Complex(m, q, alpha, beta, myPoints, this);
				myComplex.CreateRandomIfReflectionOutOfBounds = CreateRandomIfReflectionOutOfBounds;
				myComplex.Advanced += new AdvancedEventHandler(complex_Advanced);
				res.Add(myComplex);
			}
			return res;
		}

		///<summary>progress report</summary>
		public double progressReport()
		{
			return _advancementStatus;
		}

		/// <summary>Checks convergence criteria to decide whether to continue optimisation or not (to be implemented)</summary>
		public bool checkConvergenceCriteria()
		{
			return false;
		}

		protected void complex_Advanced(object sender, System.EventArgs e)
		{
			if(!(sender is Complex)) return; // not supposed to happen
			if(maxIter == 0)
			{
				_advancementStatus = 1.0;
				return;
			}

			double progressPerc = 0.0;
			int numComplexes = _complexes.Count;
			if(numComplexes < 1) return;
			for(int i = 0; i < numComplexes; i++)
			{
				progressPerc += _complexes[i].completion / (double)numComplexes;
			}
			_advancementStatus = Math.Min(((double)_numShuffling + progressPerc) / maxIter, 1.0);
			if(_latestPoint == null || ((Complex)sender).latestPoint.minimisableObjValue < _latestPoint.minimisableObjValue)
				_latestPoint = new ParameterSet(((Complex)sender).latestPoint);
			OnAdvanced(System.EventArgs.Empty);
		}

		public override void initModelInstances()
		{
			base.initModelInstances();
			if(_complexes != null)
			{
				foreach(Complex myComplex in _complexes)
				{
					myComplex.initModelInstances();
				}
			}
		}
		public override void initModelInstances(ICustomModelConfiguration modelConfiguration)
		{
			this.initModelInstances();
			base.initModelInstances(modelConfiguration);
			this.modelConfiguration = modelConfiguration;
			configureModelsInComplexes();
		}

		private void configureModelsInComplexes()
		{
			if(modelConfiguration == null)
				return;

			if(_complexes != null)
			{
				foreach(Complex myComplex in _complexes)
				{
					myComplex.initModelInstances(modelConfiguration);
				}
			}
		}
	}
}
