using System;
using TIME.DataTypes;
using TIME.Tools.ModelExecution;
using TIME.Tools.Collections;

namespace TIME.Tools.Persistence
{
    /// <summary>
    /// aims to store and allow for saving a whole set of model run definitions
    /// in a platform-independent format. As such, it will be saved as .xml.
    /// A XmlSerializableModelRunDefinition will have to be knitted by hand, may be not quite
    /// so cumbersome, since all parameters, forcings, etc. values can be retrieved via
    /// GetXXX() functions and other methods from IModel instance.
    /// </summary>
    public class XmlSerializableModelRunDefinition
    {
        public XmlSerializableModelRunDefinition()
        {
            FullyQualifiedModelName = string.Empty;
        }
        
        public DateTime StartDate { get; set; }
        
        public DateTime EndDate { get; set; }

        // necessary to generate the model dynamically
        public string FullyQualifiedModelName { get; set; }

        // (external) input files used for the model run
        public AbstractXmlSerializableSimulationInputsDefinition Inputs { get; set; }
        public AbstractXmlSerializableSimulationStateInitialization StateInitialization { get; set; }
        public AbstractXmlSerializableSimulationOutputsDefinition Outputs { get; set; }
        public AbstractXmlSerializableSimulationParameterization Parameterization { get; set; }
    }
}
