/*
 * Declares the abstract storage contract behind a single time series: a run of double values
 * indexed from zero, tied to start and end dates and a fixed TimeStep. Conversion between indices
 * and dates, per-index get and set, cloning and re-initialisation are left to subclasses. On top
 * of the two abstract accessors the base adds typed setItem overloads, which widen their argument
 * to double and forward to setItem(int, double). It also adds typed getters, which read item(int)
 * and narrow the double with an explicit cast. It takes part in the Subject and Observer
 * arrangement through a no-op update, reports double precision unless overridden, and follows the
 * Dispose(bool) pattern with an empty base cleanup.
 */
using System;
using TIME.Core;

namespace TIME.DataTypes.TimeSeriesImplementation
{
	/// <summary>
	/// A TimeSeriesState is meant to serve as an interface through which clients can access data values.
    /// The actual values are stored implementations of the class; each derivative can specify different
    /// handling of the data values stored.  Clients using this class should not need to know which
    /// derivative is used in the program--they should be agnostic to how the data is stored at different
    /// TimeSeriesState derivative implementations.
	/// </summary>
    /// <remarks>
    /// <p>Use a derivative of the TimeSeriesState class to store values into.  Each derivative can have different
    /// memory needs or data access options.  Keeping the necessary calls as virtual in this base class allows
    /// for different implementations in any memory concerns or data access patterns while hiding the underlying
    /// operations.
    /// </p>
    /// </remarks>
    [Serializable]
    public abstract class TimeSeriesState : Subject, Observer, IDisposable
    {
        #region Static Members
        #endregion

        #region Instance Members (public)
        /// <summary>
        /// The TimeStep of the TimeSeriesState determines indexing and access operations.
        /// </summary>
        public abstract TimeStep timeStep { get;}
        /// <summary>
        /// Total number of values stored in the TimeSeriesState
        /// </summary>
        public abstract int count { get;}
        /// <summary>
        /// Start date of the temporal extentent of the TimeSeriesState instance
        /// </summary>
        public abstract System.DateTime start {
            // Settable in the contract, unlike timeStep and count, which are get-only; the start
            // that itemForTime and timeForItem measure from is whatever a subclass stores here.
            get; set;
        }
        /// <summary>
        /// End date of the temporal extent of the TimeSeriesState instance
        /// </summary>
        public abstract System.DateTime end {
            // Paired with start; the two-argument init overload takes the same start and end pair,
            // while the other derives the extent from a start and an entry count.
            get; set;
        }
        /// <summary>
        /// Provides a numerical index for the given date time.
        /// </summary>
        /// <param name="dt">Specific date time to index</param>
        /// <returns>A corresponding zero-based index, or -1 if the date time is outside the temporal extent or timeseries instance</returns>
        public abstract int itemForTime(System.DateTime dt);
        /// <summary>
        /// Provides the date time corresponding the the zero-based value provided.
        /// </summary>
        /// <param name="i">Zero-based index</param>
        /// <returns>The corresponding date time, or DateTime.MinValue if the provided index is outside the TimeSeriesState instance</returns>
        public abstract System.DateTime timeForItem(int i);
        /// <summary>
        /// Provides access to the underlying data value by zero-based index
        /// </summary>
        /// <param name="i">Zero-based index of the data value</param>
        /// <value>The data value stored at the index <paramref>i</paramref></value>
        public abstract double item(int i);
        /// <summary>
        /// Sets the value at the zero-based index provided
        /// </summary>
        /// <param name="i">Zero-based index in which to store the value</param>
        /// <param name="v">Value to store at index <paramref>i</paramref></param>
        public abstract void setItem(int i, double v);
        /// <summary>
        /// <para>Performs a clone of the TimeSeriesState.  The clone is a new instance of this
        /// TimeSeriesState derivative with the same data values.</para>
        /// </summary>
        /// <returns>A new instance of this TimeSeriesState derivative with the same values.</returns>
        public abstract TimeSeriesState Clone();

        /// <summary>
        /// <para>Initializes the TimeSeriesState instance to have the provided starting date and
        /// number of entries.  Pre-existing data already in the TimeSeriesState should
        /// not be disposed, but the TimeSeriesState instance should be ready to accept new
        /// values.  The actual data storage can be reallocated on the next set of the value
        /// with the given index.  You do  not need to call this method to set timestep because
        /// the timestep of the TimeSeriesState instance cannot change.
        /// </para>
        /// </summary>
        /// <param name="startTime">Date time value corresponding to the first index of the data values</param>
        /// <param name="numEntries">Total numberof entries to create</param>
        public abstract void init(System.DateTime startTime, int numEntries);
        /// <summary>
        /// Initializes the TimeSeriesState instance to have the starting date start time and
        /// the end date end time.  Pre-existing data already in the TimeSeriesState
        /// should not be disposed, but the TimeSeriesState should be ready to accept
        /// new values.  The actual data storage can be reallocated on the next set of the value
        /// with the given index.  You do  not need to call this method to set timestep because
        /// the timestep of the TimeSeriesState instance cannot change.
        /// </summary>
        /// <param name="startTime">Date time value corresponding to the first index of the data values</param>
        /// <param name="endTime">Date time value corresponding to the last index of the data values</param>
        public abstract void init(System.DateTime startTime, System.DateTime endTime);
        /// <summary>
        /// The precision of the underlying data values.
        /// </summary>
        public virtual Precision Precision {
            // The base reports DOUBLE, matching the double-typed item and setItem contract;
            // subclasses that store narrower values can override it.
            get { return Precision.DOUBLE; }
        }
        /// <summary>
        /// The observed class will call this method whenever a value in the TimeSeriesState is changed.
        /// </summary>
        /// <param name="s">Observed instance that sent the update message</param>
        public virtual void update(Subject s) {
        }
        #endregion

        #region Instance Members (protected)

        #region "Set" operations
        /// <summary>
        /// Sets the value at the zero based index to the provided value; automatically allocates memory
        /// if needed. (Promotes the integer to a double type).
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <param name="value">Value to set in index</param>
        public virtual void setItem(int index, int value) {
            // An int converts to double exactly, so setItem(i, 7) stores 7.0; because this
            // overload is a closer match, a call with an int argument binds here rather than to
            // setItem(int, double).
            this.setItem(index, (double)value);
        }
        /// <summary>
        /// Sets the value at the zero based index to the provided value; automatically allocates memory
        /// if needed. (Promotes the float to a double type).
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <param name="value">Value to set in index</param>
        public virtual void setItem(int index, float value) {
            // Every float is representable as a double, so this widening is exact; 0.1f is stored
            // as the double nearest that float, not as 0.1.
            this.setItem(index, (double)value);
        }
        /// <summary>
        /// Sets the value at the zero based index to the provided value; automatically allocates memory
        /// if needed. (Promotes the short to a double type).
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <param name="value">Value to set in index</param>
        public virtual void setItem(int index, byte value) {
            // A byte (0 to 255) widens to double exactly; the overload is virtual, so a subclass
            // with byte storage can take the value without going through double.
            this.setItem(index, (double)value);
        }
        /// <summary>
        /// Sets the value at the zero based index to the provided value; automatically allocates memory
        /// if needed. (Promotes the ushort to a double type).
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <param name="value">Value to set in index</param>
        public virtual void setItem(int index, ushort value) {
            // Values 0 to 65535 widen exactly.
            this.setItem(index, (double)value);
        }
        /// <summary>
        /// Sets the value at the zero based index to the provided value; automatically allocates memory
        /// if needed. (Promotes the short to a double type).
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <param name="value">Value to set in index</param>
        public virtual void setItem(int index, short value) {
            // Negative shorts keep their sign: -5 becomes -5.0.
            this.setItem(index, (double)value);
        }
        /// <summary>
        /// Sets the value at the zero based index to the provided value; automatically allocates memory
        /// if needed. (Promotes the short to a double type).
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <param name="value">Value to set in index</param>
        public virtual void setItem(int index, long value) {
            // Unlike the other overloads, this one can round: above 2^53 not every long is
            // representable, so 9007199254740993 is stored as 9007199254740992.0.
            this.setItem(index, (double)value);
        }
        #endregion

        #region "Get" operations
        /// <summary>
        /// Gets the value at the provided index, and casts it to an int if possible.
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <returns>Value at the given index</returns>
        /// <remarks>If the value cannot be promoted to an int, then the value returned is undefined.  No exceptions are
        /// thrown and no indication are given.</remarks>
        public virtual int getInt(int index) {
            // The explicit cast truncates toward zero, so 2.7 reads as 2 and -2.7 as -2.
            return (int)this.item(index);
        }
        /// <summary>
        /// Gets the value at the provided index, and casts it to an int if possible.
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <returns>Value at the given index</returns>
        /// <remarks>If the value cannot be promoted to an int, then the value returned is undefined.  No exceptions are
        /// thrown and no indication are given.</remarks>
        public virtual float getSingle(int index) {
            // Converts to float by rounding to the nearest single-precision value; magnitudes
            // beyond the float range become infinity rather than throwing.
            return (float)this.item(index);
        }
        /// <summary>
        /// Gets the value at the provided index, and casts it to an int if possible.
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <returns>Value at the given index</returns>
        /// <remarks>If the value cannot be promoted to an int, then the value returned is undefined.  No exceptions are
        /// thrown and no indication are given.</remarks>
        public virtual byte getByte(int index) {
            // Truncates toward zero like getInt, so 200.9 reads as 200.
            return (byte)this.item(index);
        }
        /// <summary>
        /// Gets the value at the provided index, and casts it to an int if possible.
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <returns>Value at the given index</returns>
        /// <remarks>If the value cannot be promoted to an int, then the value returned is undefined.  No exceptions are
        /// thrown and no indication are given.</remarks>
        public virtual ushort getUshort(int index) {
            // Truncates toward zero, so 65535.5 reads as 65535.
            return (ushort)this.item(index);
        }
        /// <summary>
        /// Gets the value at the provided index, and casts it to an int if possible.
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <returns>Value at the given index</returns>
        /// <remarks>If the value cannot be promoted to an int, then the value returned is undefined.  No exceptions are
        /// thrown and no indication are given.</remarks>
        public virtual short getShort(int index) {
            // Truncates to a signed 16-bit value, so -12.9 becomes -12.
            return (short)this.item(index);
        }
        /// <summary>
        /// Gets the value at the provided index, and casts it to an int if possible.
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <returns>Value at the given index</returns>
        /// <remarks>If the value cannot be promoted to an int, then the value returned is undefined.  No exceptions are
        /// thrown and no indication are given.</remarks>
        public virtual long getLong(int index) {
            // Truncates toward zero, so -3.99 reads as -3; whole numbers up to 2^53 in magnitude
            // convert exactly.
            return (long)this.item(index);
        }
        #endregion

        #endregion

        #region Instance Members (IDisposable)

        /// <summary>
        /// Dispose Pattern
        /// http://msdn.microsoft.com/en-us/library/fs2xkftw (VS .9).aspx
        /// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

        /// <summary>
        /// Release TimeSeriesState implementation.
        /// </summary>
        /// <remarks>Call this method when TimeSeriesState operations are completed so that
        /// implementations can clean up any system resources.
        /// </remarks>
		public virtual void Dispose()
		{
			// Runs the overridable cleanup with disposing set to true; the base Dispose(bool) is
			// empty.
			this.Dispose(true);
			// Stops the garbage collector from finalizing an object that has already been
			// disposed.
			GC.SuppressFinalize(this);
		}
        #endregion
    }
}
