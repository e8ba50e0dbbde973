using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using TIME.DataTypes;
using TIME.Tools.Reflection;
using TIME.Tools.Optimisation;
using System.Xml.Serialization;
using TIME.Core.Metadata;

namespace TIME.Tools
{
    /// <summary>
    /// A PSO will solve for multiple searches, and returns the best results from all searches as the result.
    /// </summary>
    [Serializable()]
    [TIME.Core.Metadata.Aka("Pattern Search Multi-Start")]
    public class PatternSearchOptimiser : OptimiserModelConfiguration, IGenericOptimiser
    {
        protected int _counter;
        protected double _delta;
        protected int _maxIterations;
        protected int _nbHalving;
        protected int _numSearches;
        public double objectiveOfResult; //Old calStat3 class: store results here, dispalyed in nrite-out

        //CALIBRATION running variables
        private ICustomModelConfiguration modelConfiguration;
        [Ignore]
        protected PatternSearch[] searches; //Old calStat3 class	

        public PatternSearchOptimiser(Type t) : base(t)
        {
            maxIterations = DefaultMaxIterations;
            numSearches = DefaultNumSearches;
            delta = 0.1;
            nbHalving = 7;
        }

        #region Configuration Parameter Setters and Getters - are the same as in old PatternSearch

        [DefaultValue(4d)]
        [Description("Number of consecutive randomised downhill searches")]
        [Minimum(1), Aka("Number of starts"), Parameter()]
        public int numSearches
        {
            get {return _numSearches;}
            set {_numSearches = System.Math.Max(1, value);}
        }
        
        [DefaultValue(30)]
        [Minimum(1), Aka("Maximum iterations"), Parameter()]
        [Summary("Maximum number of model runs for each search")]
        public int maxIterations
        {
            get{return _maxIterations;}
            set{_maxIterations = System.Math.Max(1, value);}
        }

        [DefaultValue(0.1)]
        [Description("Initial step size of the searches as a fraction of the parameters' intervals")]
        [Minimum(0.0), Aka("Initial step size"), Parameter()]
        [Maximum(1.0)]
        public double delta
        {
            get {return _delta;}
            set {_delta = System.Math.Max(0, System.Math.Min(value, 1));}
        }

        [DefaultValue(7)]
        [Description("Maximum number of halving of the step size")]
        [Minimum(1), Aka("Maximum number of halving step size"), Parameter()]
        [Maximum(20)]
        public virtual int nbHalving
        {
            get {return _nbHalving;}
            set {_nbHalving = System.Math.Max(1, value);}
        }
        #endregion

        #region public results property
        [Browsable(false)]
        public virtual ParameterSet calibratedParameters
        {
            get
            {
                //returns the best points from the searches
                if (result == null)
                {
                    double bsf = double.MaxValue;

                    foreach (PatternSearch s in searches) 
                    {
                        if (s.result != null && s.minimisableObjectiveOfResult < bsf)
                        {
                            _result = s.result;
                            this.objectiveOfResult = s.objectiveOfResult;
                            bsf = s.minimisableObjectiveOfResult;
                        }
                    }
                }

                return this.result;
            }
        }
        #endregion

        #region methods implemented from interface IGenericOptimiser

		/// <summary>
		/// Run the calibration, call to setup searches, then start the searches
		/// find the best and store results in the result fields
		/// </summary>
		public virtual void optimise()
		{
            //prepare the object for running from scratch
            _result = null;
            nbRuns = 0;

            //set up the searches
            initialiseSearchSets();

            //run each of the pattern searches in sequence
			optimiseSearchSets();

			_result = calibratedParameters; //in case of canceled runs							
            _endOptimisation = DateTime.Now;
		}

        /// <summary>
        /// Setup $numSearches many searches and configure them with the settings of this optimiser
        /// </summary>		
		protected void initialiseSearchSets()
		{
			searches = new PatternSearch[numSearches];
			
			for(int n=0; n<numSearches; n++)
			{
				searches[n] = randomSearch();
                searches[n].ModelRunnerFactory = ModelRunnerFactory;
				searches[n].maxIterations = this.maxIterations;
                searches[n].delta = this.delta;
                searches[n].nbHalving = this.nbHalving;
                searches[n].Advanced += new AdvancedEventHandler(search_Advanced);
			}
            if (modelConfiguration != null) { initModelInstances(modelConfiguration); }
        }	

        /// <summary>
        /// Updates the advancement status whenever one of the searches advances
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		protected void search_Advanced(object sender, EventArgs e) 
		{			
			if (sender is PatternSearch) 
			{
                if (numSearches == 0)
                {
                    _advancementStatus = 1.0;
                    return;
                }
				_latestPoint = ((PatternSearch)sender).latestPoint;
				double nUp = (double) numSearches;
				_advancementStatus = System.Math.Min(((double)_counter+((PatternSearch)sender).completion) / nUp, 1.0);
				OnAdvanced(EventArgs.Empty);
			}
		}	
        /// <summary>
        /// Method to start each pattern search in sequence
        /// </summary>
		protected void optimiseSearchSets()
		{
			_counter = 0;
			foreach(PatternSearch s in searches)
			{
				if (aw) {break;}
				s.search();
				_counter++;
				//copy s.parameterSets to _parameterSets
                updateParamSets(s, _counter);
					
                _advancementStatus = (double)_counter/(double)numSearches;
                OnAdvanced(EventArgs.Empty);
			}
		}
		protected void updateParamSets(PatternSearch s, int searchNum) 
		{
			//store the results (parameterSets) in the result structure, 
			//this way the outer class has access to it...

            ParameterSets pss = s.parameterSets;
            pss.informativeText += " Search number " + searchNum;
			_parameterSets.add(s.parameterSets);	
		}

		/// <summary>
		/// Stop the optimisation, the PatternSearchOptimiser will abort execution of running pattern searches
		/// and finish up by writing the best result found so far to the result fields
		/// </summary>
		public override void stop()
		{
			aw = true;
			foreach(PatternSearch s in searches) 
			{ 
				s.stop();
			}
		}
		public double progressReport() 
		{
			return _advancementStatus;
		}

        /// <summary>
        /// Factory method for generating new pattern search instances
        /// </summary>
        /// <returns></returns>
		public PatternSearch randomSearch() 
		{
			return new PatternSearch(this);
		}
        /// <summary>
        /// Returned a string representing a summary of the results of the optimisation, suitable for dumping
        /// a status to a logfile or console
        /// </summary>
        /// <returns></returns>
		public virtual string summary()
		{
			string returned="";

			returned+="CALIBRATION RESULTS\n==================\n";
			returned+="Pattern Search Multi-Start\n==================\n";
			returned+="Number of starts "+this.numSearches+"\n";
			returned+="Maximum number of iterations per search "+this.maxIterations+"\n";
			returned+="==================\n";				

			if(result==null)
			{
				returned+="Calibration did not proceed enough to have any result, even partial\n";
				return returned;
			}
			returned +=result;
			returned += usageStatistics();
			return returned;
		}

        /// <summary>
        /// Returns a string representing the runtime and backend calibration usage statistics
        /// </summary>
        /// <returns></returns>
        protected override string usageStatistics() 
        {
            string returned;
            int accumFunctionEvaluations = 0;
            int accumRuns = 0;
            TimeSpan elapsedTime = _endOptimisation - _startOptimisation;

            //loop over all searches and accumulate statistics
            for (int i = 0; i < searches.Length; i++)
            {
                accumFunctionEvaluations += searches[i].nbFunctionEvaluation;
                accumRuns += searches[i].nbRuns;                
            }

            accumFunctionEvaluations += base.nbFunctionEvaluation;
            accumRuns += base.nbIteration;
            returned = "\nCalibration Statistics:\n----------------\n";
            returned += "Performed a total of " + accumRuns;
            returned += " runs and " + accumFunctionEvaluations + " objective function evaluations" + System.Environment.NewLine;
            returned += "in " + elapsedTime.Hours+"h "+elapsedTime.Minutes+"min."+elapsedTime.Seconds+" s \n\n";
            return returned;
        }
        #endregion

        #region methods overidden on interface IModelConfiguration
        public override void initModelInstances()
        {
            //base initModelInstance will recreate the DefaultModel and run the backend calibration test
			base.initModelInstances();
			if (searches != null)
			{
				foreach (PatternSearch p in searches)
				{
					p.initModelInstances();
				}
			}
        }
		public override void initModelInstances(ICustomModelConfiguration modelConfiguration)
		{
			this.modelConfiguration = modelConfiguration;
			base.initModelInstances(modelConfiguration);
			if (searches != null)
			{
				foreach (PatternSearch p in searches)
				{
					p.initModelInstances(modelConfiguration);
				}
			}
		}
        #endregion

        [UserOption, Summary("DefaultMaxIterations"), Aka("DefaultMaxIterations"), DisplayPath("Unknown")]
        public static int DefaultMaxIterations = 30;
        [UserOption, Summary("DefaultNumSearches"), Aka("DefaultNumSearches"), DisplayPath("Unknown")]
        public static int DefaultNumSearches = 2;
    }
}
