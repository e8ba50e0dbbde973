/*
 * Runs an IRunableSystem repeatedly. Start raises initialise, then repeats iterations
 * (preIteration, reset, run, postIteration) until the subclass's completion test is true or stop
 * sets the abort flag. It then raises completed, or stopped after an abort. Events are only
 * reachable through the interface.
 */
using System;
using TIME.Tools;

namespace TIME.Tools.ModelExecution
{
	[Serializable]
	public abstract class MultipleRunsController : IMultipleRunsController
	{
		private IRunableSystem _system;
		/// <summary>
		/// Set by internalStop and cleared at each start; every step checks it, so a stop skips
		/// whatever steps remain.
		/// </summary>
		private Boolean abort = false;


		#region controller event method
		private EventHandler _completed;
		private EventHandler _initialise;
		private EventHandler _postIteration;
		private EventHandler _preIteration;
		private EventHandler _stopped;
		#endregion


		/// <summary>
		/// Checked before each iteration; returning true at once gives zero iterations followed by
		/// completed.
		/// </summary>
		protected abstract bool internalIsComplete();

		protected MultipleRunsController(IRunableSystem system)
		{
			if(system == null) {
				throw new System.ArgumentNullException("system", "MultipleRunsController requires a non-null IRunableSystem");
			}
			_system = system;
		}

		public IRunableSystem system
		{
			get { return _system; }
		}

		void IMultipleRunsController.start()
		{
			try {
				internalStart();
			} catch {
				// Any exception raises stopped first and is then rethrown unchanged, so listeners
				// still see the run end.
				onStopped();
				// let the exception escape
				throw;
			}
		}

		protected virtual void internalStart()
		{
			onInitialise();

			// Cleared after onInitialise, so a stop requested from an initialise handler is
			// discarded.
			abort = false;
			while (!internalIsComplete() && !abort) {
				performIteration();
			}

			if (!abort) {
				onCompleted();
			} else {
				onStopped();
			}
		}


		event EventHandler IMultipleRunsController.initialise
		{
			add { _initialise += value; }
			remove { _initialise -= value; }
		}

		protected virtual void onInitialise()
		{
			if (_initialise != null) {
				_initialise(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Triggers a single iteration of the model and event evaluation.
		/// </summary>
		protected void performIteration()
		{
			// A stop from a preIteration handler prevents reset and run for this iteration.
			if (!abort) {
				onPreIteration();
			}
			if (!abort) {
				_system.reset();
			}
			if (!abort) {
				_system.run();
			}
			if (!abort) {
				onPostIteration();
			}
		}

		event EventHandler IMultipleRunsController.preIteration
		{
			add { _preIteration += value; }
			remove { _preIteration -= value; }
		}

		protected virtual void onPreIteration()
		{
			if (_preIteration != null) {
				_preIteration(this, EventArgs.Empty);
			}
		}

		event EventHandler IMultipleRunsController.postIteration
		{
			add { _postIteration += value; }
			remove { _postIteration -= value; }
		}

		protected virtual void onPostIteration()
		{
			if (_postIteration != null) {
				_postIteration(this, EventArgs.Empty);
			}
		}

		bool IMultipleRunsController.isComplete()
		{
			return internalIsComplete();
		}

		event EventHandler IMultipleRunsController.completed
		{
			add { _completed += value; }
			remove { _completed -= value; }
		}

		protected virtual void onCompleted()
		{
			if (_completed != null) {
				_completed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Stop the currently running analysis, if any
		/// </summary>
		void IMultipleRunsController.stop()
		{
			internalStop();
		}

		protected virtual void internalStop()
		{
			// Set before the system is told to stop, so no further iteration starts.
			abort = true;
			_system.stop();
		}

		event EventHandler IMultipleRunsController.stopped
		{
			add { _stopped += value; }
			remove { _stopped -= value; }
		}

		protected virtual void onStopped()
		{
			if (_stopped != null) {
				_stopped(this, System.EventArgs.Empty);
			}
		}
	}
}
