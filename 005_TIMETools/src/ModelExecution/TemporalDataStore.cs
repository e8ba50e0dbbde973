using System;

using System.Reflection;

using TIME.Core;
using TIME.Tools;
using TIME.Tools.ModelAnalysis;
using TIME.Tools.Reflection;
using TIME.DataTypes;

namespace TIME.Tools.ModelExecution
{
	/// <summary>
	/// a point 'data point' is a way of storing data which can be un(wrapped) to get generic
	/// types as well as any data which has been aggregated or disaggregated
	/// 
	/// TemporalDataStore is a way of storing these 'data points' so that calculations can
	/// be performed using them
	/// </summary>
	[Serializable()]
	public abstract class TemporalDataStore
	{
		public int id {get; set;}		  

		#region Associated Properties

		/// <summary>
		/// any aggregation disaggregation process has happened to
		/// this store
		/// </summary>
		protected bool aggDisagg;
		
		#endregion

		#region Constructors and Destructors

		protected TemporalDataStore ()
			{
			flag = true;
			}

		#endregion

		#region Core Functionality

		/// <summary>
		/// time-stepping trigger 
		/// </summary>
		public bool flag;

		/// <summary>
		/// get/set the wrapped object at a given time
		/// </summary>
		public abstract object this [System.DateTime dt]
			{get; set;}

		/// <summary>
		/// get/set method just give the wrapped object at a given index
		/// </summary>
		public abstract object this [int i]
			{get; set;}

		/// <summary>
		/// get/set method just give the wrapped object at a given DateTime index, with a given timestep in seconds
		/// </summary>
		public abstract object this [System.DateTime dt, double timeStepInSeconds]
			{ get; }

		public virtual bool silence
			{
			get {return store.silence;}
			set {store.silence = value;}
			}

		/// <summary>
		/// the type that is wrapped
		/// </summary>
		public abstract Type instantType
			{get;}

		/// <summary>
		/// the store as a Data object
		/// </summary>
		public abstract Data store
			{ get; }

		/// <summary>
		/// the time step of the data stored
		/// </summary>
		public abstract TimeStep timeStep
			{get;}

		/// <summary>
		/// start of period covered by store
		/// </summary>
		public abstract System.DateTime start
			{get;}

		/// <summary>
		/// end of period covered by store
		/// </summary>
		public abstract System.DateTime end
			{get;}

		/// <summary>
		/// initialise the container with the given start and end points and a time spacing 
		/// </summary>
		/// <param name="start">start date and time</param>
		/// <param name="end">end date and time</param>
		/// <param name="tStep">the timestep</param>
		public abstract void initialise (DateTime start, DateTime end, TimeStep tStep);

		/// <summary>
		/// Extract the store over a given time period from this temporal store
		/// </summary>
		/// <param name="newStart">the start of the new temporal store</param>
		/// <param name="newEnd">the end of the new temporal store</param>
		/// <returns></returns>
		public abstract TemporalDataStore extract (DateTime newStart, DateTime newEnd);


		private TimeSpan temporalOffset = TimeSpan.Zero;

		public TimeSpan TemporalOffset 
			{ 
			get { return temporalOffset; }
			set 
				{ 
				temporalOffset = value;
				if (value.CompareTo (TimeSpan.Zero) != 0)
					{
					IsTemporalOffset = true;
					}
				else
					{
					IsTemporalOffset = false;
					}
				}
			}

		public bool IsTemporalOffset {get; set;}

		/// <summary>
		/// notifies the wrapped object that is should notify observers
		/// </summary>
		public abstract void notify();

		/// <summary>
		/// Clones the instance
		/// </summary>
		/// <returns>a recorder as similar as possible</returns>
		public abstract TemporalDataStore copy();

		#endregion

		#region Factory

		public static TemporalDataStore create(Data d)
			{
			if (d is TimeSeries)
				return new TimeSeriesStore ((TimeSeries)d);

			if (d is DataCube)
				return new DataCubeStore((DataCube)d);

			return null;
			}

		public static TemporalDataStore createRecorderFor(FieldInfo fi)
			{
			if (fi == null)
				return null;

			return createRecorderFor(fi.FieldType, fi.Name);
			}

		public static TemporalDataStore createRecorderFor(PropertyInfo pi)
			{
			if (pi == null)
				return null;

			return createRecorderFor(pi.PropertyType, pi.Name);
			}
		
		/// <summary>
		/// create a suitable recorder that can record values fow the given type and record name
		/// </summary>
		/// <param name="t">the type we wish to record</param>
		/// <param name="name">the name of the data being recorded</param>
		/// <returns>a recorder, or <code>null</code> if no recorder is available for the given type</returns>
		private static TemporalDataStore createRecorderFor(Type t, string name)
			{
			if  (t == typeof (double))
				{
				TimeSeries ts = new TimeSeries();
				ts.name = name;
				return new TimeSeriesStore (ts);
				}
			
			if (t == typeof (Raster))
				{
				return new DataCubeStore (name);
				}

			return null;
			}

		#endregion
	}

	public class DataCubeStore : TemporalDataStore
	{
		#region Constructors and Destructors

		internal DataCubeStore (string name)
		{
			_dataCube = null;
			_nameToInitialise = name;
		}

		public DataCubeStore (DataCube cube)
		{
			_dataCube = cube;
		}

		#endregion

		#region Core Functionality

		public override Data store
		{
			get { return _dataCube; }
		}

		public override Type instantType
		{
			get { return typeof (Raster); }
		}

		public override object this [int i]
		{
			get {return _dataCube.getRaster (_dataCube.timeForLayer (i));}
			set 
				{
				if (_dataCube == null)
					initialiseDataCube ((Raster)(value));
				_dataCube.getRaster (i).copyFrom ((Raster)(value));
				}
		}

		public override object this [DateTime dt, double timeStepInSeconds]
		{
			get {return this [dt];}
		}

		public override object this [DateTime dt]
		{
			get 
				{
				return _dataCube.getRaster (dt);
				}
			set 
				{
				if (_dataCube == null)
					initialiseDataCube ((Raster)(value));

				_dataCube.getRaster (dt).copyFrom ((Raster)(value));
				}
		}

		public override DateTime start
		{
			get {return _dataCube.start;}
		}

		public override DateTime end
		{
			get {return _dataCube.end;}
		}

		public override TimeStep timeStep
		{
			get {return _dataCube.timeStep;}
		}

		public override void initialise (DateTime start, DateTime end, TimeStep tStep)
		{
			_startToInitialise = start;
			_endToInitialse = end;
			_timeStepToInitialise = tStep;
		}

		public override TemporalDataStore extract (DateTime newStart, DateTime newEnd)
		{
			DataCube cube = _dataCube.extract (newStart, newEnd);
			return new DataCubeStore (cube);
		}

		private void initialiseDataCube (Raster basis)
		{
			_dataCube = new DataCube (basis, _startToInitialise, _endToInitialse, _timeStepToInitialise);
			_dataCube.name = _nameToInitialise;
		}

		public override void notify()
		{
			if (_dataCube != null)
				_dataCube.notify();
		}

		public override TemporalDataStore copy()
			{
			DataCubeStore dataCubeStore = new DataCubeStore (_nameToInitialise);
			dataCubeStore._dataCube = _dataCube;
			dataCubeStore._endToInitialse = _endToInitialse;
			dataCubeStore._startToInitialise = _startToInitialise;
			dataCubeStore._timeStepToInitialise = _timeStepToInitialise;
			return dataCubeStore;
			}

		#endregion

		#region Encapsulated data stores

		private DataCube _dataCube;
		private DateTime _startToInitialise;
		private DateTime _endToInitialse;
		private TimeStep _timeStepToInitialise;
		private string _nameToInitialise;

		#endregion
	}
}
