using System;
using TIME.Core;
using TIME.DataTypes;
using System.Reflection;
using TIME.Core.Metadata;
using System.Linq;
using TIME.Tools.Optimisation.ObjectiveFunctions;

namespace TIME.Tools.Optimisation
{
	///<summary>Holds the value of the CalibrationStatistics for a certain time series of calculated values. An observed time series is also held by this class.</summary>
	[Serializable]
	public class SingleObjectiveCalculator : ObjectiveCalculator, Observer
	{
		///<summary>The observed data for the modelled variable</summary>
		protected Data _observed;
		///<summary>The calculated data for the modelled variable</summary>
		protected Data _calculated;
		///<summary>The observed data for the modelled variable with some preprocessing (+transform, +mask,-transform)</summary>
		protected Data _transformedObserved;
		///<summary>The calculated data for the modelled variable with some preprocessing (+transform, +mask, -transform)</summary>
		protected Data _transformedCalculated;
		/// <summary>Internal flag: the calculated data has been cached since it last changed</summary>
		protected bool _calculatedCached;
		/// <summary>Internal flag: the observed data has been cached since it last changed</summary>
		protected bool _observedCached;
		/// <summary>Preprocessing applied to the calculated and observed data</summary>
		protected DualDataTransform _ddt;
		/// <summary>Cached value of the objective function</summary>
		protected double _value;

		/// <summary> Object representing the model "output variable which is optimised"</summary>
		private MemberInfo _observedField;

		/// <summary>Reference to the objective function used for this comparison between observed and calculated data</summary>
		protected ObjectiveFunction _objFunction;

		/// <summary>Observed data used in this objective function</summary>
		public Data observed
		{
			get { return _observed; }
			set
			{
				_observed = value;
				_observedCached = false; // will be recalculated at next query time
				_calculatedCached = false;
				_needRecalculation = true;
			}
		}

		/// <summary>Calculation method used in this objective function</summary>
		public override ObjectiveFunction objFunction
		{
			get { return _objFunction; }
			set
			{
				_objFunction = value;
				_needRecalculation = true;
			}
		}

		/// <summary>The value of the objective function as stored in storage</summary>
		/// <exception cref="System.NullReferenceException">If the required calculated values are unavailable (objective value cannot be calculated then)</exception>
		public override double MinimisableValue{ get{ return minimisableObjectiveValue();}}
		/// <summary>The value of the objective function as it would be minimised (see member minimise), can be used for optimisation, without further verifications</summary>
		/// <exception cref="System.NullReferenceException">If the required calculated values are unavailable (objective value cannot be calculated then)</exception>
		public override double Value
		{
			get
			{
				if(_needRecalculation)
				{
					_value = objectiveValue();
					_needRecalculation = false;
					return _value;
				}
				else
				{
					return _value;
				}
			}
		}

		/// <summary>The transformed preprocessing objects VS data</summary>
		public DualDataTransform dualTransform { get { return _ddt; } }

		/// <summary>Calculated data to be compared with the observed data</summary>
		public Data calculated
		{
			get
			{
				return _calculated;
			}
			set
			{
				if(_calculated != null)
				{
					_calculated.unsubscribe(this);
				}
				_calculated = value;
				_calculatedCached = false; // will be recalculated at next query time
				if(value == null)
				{
					return;
				}
				_calculated.subscribe(this);
				update(_calculated);
			}
		}

		/// <summary>Number of items in the transformed observed data</summary>
		public int itemCount
		{
			get
			{
				if(_transformedObserved == null)
				{
					return 0;
				}
				return _transformedObserved.itemCount();
			}
		}

		/// <summary>Correspond to modelA.outputHistory[i] in time datasets</summary>
		public System.Reflection.MemberInfo observedField
		{
			get { return _observedField; }
			set { _observedField = value; }
		}


		/// <summary> return calculated data </summary>
		public override SingleObjectiveCalculator[] calculators
		{
			get { return new SingleObjectiveCalculator[] { this }; }
		}

		///warning DO NOT USE YET, SOME PROBLEMS
		/// make the message stop from observed data copy
		public override bool silenceObserved
		{
			set
			{
				if(_calculated != null)
					_calculated.silence = value;
			}
		}

		///<summary>Constructor. Links observed field, observed data and model to this object</summary>
		public SingleObjectiveCalculator(MemberInfo observedField, Data observedData)
		{
			_observedField = observedField;
			setDefaultProperties();
			observed = observedData;
		}

		///<summary>Constructor. Links observed and calculated data to this object.
		///Connect parameter makes the connection be maintained automatically after recalculation</summary>
		public SingleObjectiveCalculator(Data observedData, Data calculatedData)
		{
			setDefaultProperties();
			this.observed = observedData;
			this.calculated = calculatedData;
		}

		///<summary>Constructor</summary>
		public SingleObjectiveCalculator()
		{
			_observedField = null;
			setDefaultProperties();
		}

		///<summary>Copy constructor</summary>
		public SingleObjectiveCalculator(SingleObjectiveCalculator source)
		{
			setDefaultProperties();
			_ddt = new DualDataTransform(source.dualTransform);
			_observedField = source._observedField;
			observed = source.observed;
			_objFunction = source.objFunction;
			_observedField = source._observedField;
			this.Name = source.Name;
		}

		private static bool defaultAllowEmptyData;
		public static bool DefaultAllowEmptyData
		{
			get { return SingleObjectiveCalculator.defaultAllowEmptyData; }
			set { SingleObjectiveCalculator.defaultAllowEmptyData = value; }
		}

        private bool allowEmptyData;
        public bool AllowEmptyData
        {
            get { return allowEmptyData; }
            set { allowEmptyData = value; }
        }

		///<summary>Copy constructor</summary>
		public override ObjectiveCalculator copy()
		{
			return new SingleObjectiveCalculator(this);
		}

		/// <summary>From Observer interface</summary>
		public void update(Subject s)
		{
			if(s != null && s == _calculated)
			{
				_calculatedCached = false; // will be recalculated at next query time
				_observedCached = false;
				_needRecalculation = true;
			}
		}

		/// <summary>See interface. </summary>
		public override void setData(MemberInfo modelField, Data calculatedData)
		{
			if(modelField != _observedField)
			{
				return;
			}
			this.calculated = calculatedData;
		}

		/// See interface. Applies the preprocessing operations (begin/finalise/mask) to calculated and observed dataset. 
		/// Then it applies the comparison measure (.distance) to the resulting calcated time series
		/// NOTE: data is extracted and formatted according to the transforms laid out in the property _dualTransform (list of DataTransform).
		/// 	  these transforms can access the calculated time series via the observer to the calculated _calculated property, but can only 
		///       access the observed time series via the property calculator.observed.
		protected double objectiveValue()
		{
			if(_needRecalculation)
			{
				cacheDataTransformed();
				if(NullOrEmpty(_transformedObserved) || NullOrEmpty(_transformedCalculated))
				{
                    if (AllowEmptyData)
                    {
                        return double.NaN;
                    }
                    throw new Exception("No observed or calculated data to calculate objective value");
				}

				// Observed and calculated time series must be comparable, ie have same timesteps.
				// Suggested use : when a new Simulation is run, make sure to also resimulate the observed data 
				if(_transformedObserved.comparable(_transformedCalculated))
				{
					_value = _objFunction.distance(_transformedObserved, _transformedCalculated);
				}
				else
				{
					throw new System.Exception("Observed and calculated data, after preprocessing, are not comparable");
				}
				_needRecalculation = false;
			}
			return _value;
		}

		private bool NullOrEmpty(Data d)
		{
			return d == null || d.itemCount() == 0;
		}

		/// <summary>Objective function value that depends on sign</summary>
		/// <exception cref="System.NullReferenceException">If the required calculated values are unavailable (objective value cannot be calculated then)</exception>
		protected double minimisableObjectiveValue()
		{
			if(_needRecalculation)
			{
				_value = objectiveValue();
				_needRecalculation = false;
			}
			if(_objFunction.minimise)
				return _value;
			return -_value;
		}

		/// <summary>Ready this calculator for use!</summary>
		public void setDefaultProperties()
		{
			_ddt = new DualDataTransform();
			_objFunction = new SumOfSquares();
			_calculated = null;
			_observed = null;
			_needRecalculation = true;
			allowEmptyData = DefaultAllowEmptyData;
		}

		/// <summary>Removes the missing values from a Data 
		/// Conditions of use: THIS METHOD SHOULD STAY PRIVATE, IT went public because I lost confidence in the .NET types</summary>
		public static Data removeNoData(Data data)
		{
			int originalLength = data.itemCount();
			if(originalLength == 0)
			{
				return data;
			}
			TimeSeries ret;
			System.Collections.ArrayList takeOut = new System.Collections.ArrayList();
			int i = 0;
			while(i < originalLength)
			{
				if(data[i] != data.NullValue)
				{
					takeOut.Add(data[i]);
				}
				i++;
			}
			ret = new TimeSeries(takeOut.Count);
			i = 0;
			while(i < takeOut.Count)
			{
				ret[i] = ((double)takeOut[i]);
				i++;
			}
			return ret;
		}

		/// <summary>This triggers the dataTransform to take effect even when no objective measure is called</summary>
		public void updateCache()
		{
			cacheDataTransformed();
		}

		protected virtual void cacheDataTransformed()
		{
			if(_calculated == null)
			{
				throw new NullReferenceException("Cannot calculate objective: missing calculated data");
			}
			if(_observed == null)
			{
				throw new NullReferenceException("Cannot calculate objective: missing observed data");
			}
			if(!_calculated.comparable(_observed))
			{
				throw new System.Exception("Possible ambiguity: calculated and observed data are not comparable");
			}
			if(!_calculatedCached)
			{
				_transformedCalculated = _ddt.Transform(_calculated, _observed);
				_calculatedCached = true;
			}
			if(!_observedCached)
			{
				_transformedObserved = _ddt.Transform(_observed, _calculated);
				_observedCached = true;
			}
			// NOTE (usability) : after this objValue is calculated, the user may choose to calculate statistics on the above calculated time series
			// The user will need to retrieve the correct preprocessing manually (obObj.dualTransform.Transform(calc, obs))
		}

    }
}
