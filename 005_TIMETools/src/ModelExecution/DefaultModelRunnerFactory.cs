/*
 * Builds a new ModelRunner on each call and passes it the fast time-series indexing flag. The
 * parameterless constructor leaves that flag false.
 */
using System;

namespace TIME.Tools.ModelExecution
{
	/// <summary>
	/// Factory class creating model runners.
	/// </summary>
	public class DefaultModelRunnerFactory : IModelRunnerFactory
	{
		public DefaultModelRunnerFactory()
		{
		}

		public DefaultModelRunnerFactory(bool useFastTimeSeriesIndexing)
		{
			this.useFastTimeSeriesIndexing = useFastTimeSeriesIndexing;
		}

		public IModelRunner CreateModelRunner(Type modelType)
		{
			return new ModelRunner(modelType, useFastTimeSeriesIndexing);
		}

		private bool useFastTimeSeriesIndexing;
	}
}
