/*
 * Saves and loads a ModelRunner as an XML run definition naming the model type, its inputs,
 * outputs, parameterization, state initializer and simulation period. Save builds each part from
 * the runner; Load creates a runner for the named model type and lets each stored definition
 * configure it in turn.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using TIME.Core;
using TIME.Tools.ModelExecution;

namespace TIME.Tools.Persistence.DataMapping
{
	public class SimulationXmlFilesRepository : IRepository<string, ModelRunner>
	{
		public SimulationXmlFilesRepository()
		{
		}

		public ModelRunner Load(string xmlFilename)
		{
			XmlSerializableModelRunDefinition definition =  InputOutputHelper.DeserialiseFromXML<XmlSerializableModelRunDefinition>(xmlFilename);
			// Type.GetType needs the assembly-qualified name that Save stores; the new runner is
			// then configured by each stored definition.
			ModelRunner modelRunner = new ModelRunner(Type.GetType(definition.FullyQualifiedModelName));
			definition.Inputs.SetupInputs(modelRunner);
			definition.Outputs.SetupOutputs(modelRunner);
			definition.Parameterization.Parameterize(modelRunner);
			modelRunner.UseStateInitializer(definition.StateInitialization);
			modelRunner.SetPeriod(definition.StartDate, definition.EndDate);

			return modelRunner;
		}

		public void Save(string xmlFilename, ModelRunner modelRunner)
		{
			InputOutputHelper.SerializeAsXML<XmlSerializableModelRunDefinition>(
				new XmlSerializableModelRunDefinition {
					FullyQualifiedModelName = modelRunner.ModelType.AssemblyQualifiedName,
					Inputs = buildInputDefinition(modelRunner, xmlFilename),
					Outputs = buildOutputDefinition(modelRunner),
					Parameterization = buildParameterization(modelRunner.Model),
					StateInitialization = modelRunner.StateInitializer as AbstractXmlSerializableSimulationStateInitialization,
					StartDate = modelRunner.StartDate,
					EndDate = modelRunner.EndDate
				}, xmlFilename);
		}

		public IQueryable<ModelRunner> Query()
		{
			throw new NotImplementedException();
		}

		public IQueryable<ModelRunner> Query(Expression<Func<ModelRunner, bool>> expression)
		{
			throw new NotImplementedException();
		}

		public bool ReadOnly
		{
			get { return false; }
		}

		private AbstractXmlSerializableSimulationOutputsDefinition buildOutputDefinition(ModelRunner modelRunner)
		{
			return new ModelPropertiesOutputRecordingDefinition(modelRunner);
		}

		private AbstractXmlSerializableSimulationInputsDefinition buildInputDefinition(ModelRunner modelRunner, string xmlFilename)
		{
			// Receives the XML file path along with the runner, unlike the output and
			// parameterization definitions, which take only the runner or model.
			return new SingleTimeSeriesFileInputDefinition(modelRunner, xmlFilename);
		}

		private AbstractXmlSerializableSimulationParameterization buildParameterization(IModel iModel)
		{
			return new SimpleParameterization(iModel);
		}
	}
}
