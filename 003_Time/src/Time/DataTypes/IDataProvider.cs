using TIME.Core;

namespace TIME.DataTypes
{
    /// <summary>
    /// Something that holds Data sets, e.g. a layer or a view.
    /// </summary>
    public interface IDataProvider
    {
        Data[] dataSets { get; }
    }
}
