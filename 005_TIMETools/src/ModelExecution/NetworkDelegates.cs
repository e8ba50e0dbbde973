using TIME.Tools.Reflection;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Raised by a SystemNetwork when a link is added or removed
    /// </summary>
    public delegate void LinkChanged(ModelLink link);

    /// <summary>
    /// Raised by a SystemNetwork when a model is added or removed
    /// </summary>
    public delegate void NodeChanged(ModelConnector node);

    /// <summary>
    /// Copies the value of a member of the upstream model into a member of the downstream model,
    /// in place of the plain assignment of a ModelConnection
    /// </summary>
    public delegate void DataAssignment(ModelConnector fromModel, AccessorMemberInfo from, ModelConnector toModel, AccessorMemberInfo to);
}
