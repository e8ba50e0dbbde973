/*
 * Forces model state before a run by writing each stored name/value pair into the runner model's
 * member of that name, using reflection.
 */
using System.Reflection;
using TIME.Tools.Collections;
using TIME.Tools.ModelExecution;
using TIME.Tools.Reflection;

namespace TIME.Tools.Persistence
{
    public class SimpleStateForcingInitialization : AbstractXmlSerializableSimulationStateInitialization 
    {
        public SerializableDictionary<string, double> InitialStates;

        public SimpleStateForcingInitialization():base() {
            InitialStates = new SerializableDictionary<string, double>();
        }

        override public void SetupStateInitialization(ITemporalSimulation simulation)
        {
            ModelRunner modelRunner = ConcreteTypeHelper.CastToTimeModelRunner(simulation);

            foreach (var stateValue in this.InitialStates) {
                // Each key is resolved on the model's runtime type, and the double value is
                // written through AccessorMemberInfo.SetValue.
                AccessorMemberInfo.SetValue(modelRunner.Model, getMember(modelRunner.Model, stateValue.Key), stateValue.Value);
            }
        }

        private MemberInfo getMember(object model, string memberName)
        {
            // Takes the first public member with that name. A name with no match makes the [0]
            // index throw IndexOutOfRangeException.
            return model.GetType().GetMember(memberName)[0];
        }
    }
}
