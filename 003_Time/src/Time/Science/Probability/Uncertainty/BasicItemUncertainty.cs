using TIME.Core;
using TIME.Core.Metadata;
using TIME.Core.Uncertainty;

namespace TIME.Science.Probability.Uncertainty
{
    /// <summary>
    /// An uncertainty representing what happens at a given value.
    /// </summary>
    /// <remarks>This class should be subclassed to create a new type of uncertainty 
    /// (e.g. Gaussian, Uniform, Lognormal, etc.).</remarks>
    public abstract class BasicItemUncertainty : ItemUncertainty
    {
        public virtual BasicItemUncertainty clone()
        {
            return (BasicItemUncertainty)MemberwiseClone();
        }
    }
}
