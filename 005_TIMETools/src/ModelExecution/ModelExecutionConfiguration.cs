namespace TIME.Tools.ModelExecution
{
	/// <summary>
	/// The generic settings for executions of Models (individually or in groups).
	/// </summary>
	public sealed class ModelExecutionConfiguration
	{
		private static bool useDynamicMethodAccessors;

		private ModelExecutionConfiguration()
		{
		}

		/// <summary>
		/// Getters methods of fields, properties and indexers are accessed using cached lambda dynamic methods.
		/// The useDynamicMethodAccessors flag must be set before these accessors are first used, otherwise
		/// this flag will have no effect.
		/// </summary>
		public static bool UseDynamicMethodAccessors {
			get { return useDynamicMethodAccessors; }
			set { useDynamicMethodAccessors = value; }
		}
	}
}
