using TIME.Core;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Turns a data into another (e.g. before comparing observed and calculated data)
    /// </summary>
    public interface IDataTransform
    {
        Data Transform(Data d);
    }
}
