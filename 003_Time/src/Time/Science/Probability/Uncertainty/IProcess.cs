using TIME.Core;

namespace TIME.Science.Probability.Uncertainty
{
    /// <summary>
    /// A lengthy process that reports its progress.
    /// </summary>
    public interface IProcess
    {
        event ProgressDelegate UpdateProgress;
    }
}
