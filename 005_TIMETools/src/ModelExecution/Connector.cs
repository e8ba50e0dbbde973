/*
 * Abstract base with no members; only subclasses can construct it.
 */
using TIME.Core;
using TIME.Core.Metadata;

using TIME.DataTypes;
using TIME.Tools;
using TIME.Tools.Reflection;

namespace TIME.Tools.ModelExecution
	{
	public abstract class Connector
		{
		protected Connector()
			{
			}
		}
	}
