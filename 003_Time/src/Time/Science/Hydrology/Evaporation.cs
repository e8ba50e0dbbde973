/*
 * Declares an empty class with only a parameterless constructor.
 */
using TIME.Core.Metadata; 
using TIME.Core; 

namespace TIME.Science.Hydrology { 
    public class Evaporation
    {
        public Evaporation()
        {
        }
    }
}
