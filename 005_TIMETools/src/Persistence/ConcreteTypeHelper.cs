/*
 * Casts a simulation to ModelRunner, throwing NotSupportedException naming the actual type when it
 * is any other implementation.
 */
using System;
using TIME.Tools.ModelExecution;

namespace TIME.Tools.Persistence
{
	internal static class ConcreteTypeHelper
	{
		public static ModelRunner CastToTimeModelRunner(ITemporalSimulation simulation)
		{
			ModelRunner modelRunner = simulation as ModelRunner;
			if(modelRunner == null)
				throw new NotSupportedException("cannot handle simulation of type "+ simulation.GetType().ToString());
			return modelRunner;
		}
	}
}
