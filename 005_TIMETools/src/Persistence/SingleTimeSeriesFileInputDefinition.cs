using System;
using System.IO;
using TIME.DataTypes;
using TIME.Tools.Collections;
using TIME.Tools.ModelExecution;

namespace TIME.Tools.Persistence
{
    /// <summary>
    /// An XML-serializable class holding information about input (external forcing) data that must be used during a simulation
    /// In the current implementation, the input data are saved as single (timeSeries) values files (in CSV format), and identified
    /// by their complete model property path
    /// </summary>
    public class SingleTimeSeriesFileInputDefinition : AbstractXmlSerializableSimulationInputsDefinition
    {
        public SingleTimeSeriesFileInputDefinition():base() {
            InputConfiguration = new SerializableDictionary<string, string>();
        }
        
        /// <summary>
        /// Should synchronize written files' names with container xml file name
        /// </summary>
        /// <param name="modelRunner"></param>
        public SingleTimeSeriesFileInputDefinition(ModelRunner modelRunner, string xmlFilename)
            :this()
        {
            string[] varNames = modelRunner.GetPlayedVariableNames();
            TimeSeries[] timeSeries = Array.ConvertAll(varNames, modelRunner.GetPlayed);

            string inputDir = InputOutputHelper.RemoveFileExtension(xmlFilename);
            string[] csvFileNames = new string[timeSeries.Length];
            for (int i = 0; i < csvFileNames.Length; i++) {
                csvFileNames[i] = buildCsvFileName(inputDir, varNames[i]);
            }
            if (!Directory.Exists(inputDir)) {
                Directory.CreateDirectory(inputDir);
            }
            for (int i = 0; i < varNames.Length; i++) {
                string varName = varNames[i];
                string fileName = csvFileNames[i];
                InputOutputHelper.SaveTimeSeries(modelRunner.GetPlayed(varName), fileName);
                InputConfiguration.Add(varName, fileName);
            }
        }

        /// <param name="inputDir">not necessarily expanded path - should combine with local input data dir</param>
        /// <param name="varName">the variable name - could be full given variable path
        ///                       or just the corresponding (memory mapped) data source TimeSeries name
        /// </param>
        private string buildCsvFileName(string inputDir, string varName)
        {
            return InputOutputHelper.BuildCsvFilename(inputDir, varName);
        }

        override public void SetupInputs(ITemporalSimulation simulation) {
            ModelRunner modelRunner = ConcreteTypeHelper.CastToTimeModelRunner(simulation);
            foreach (var inputSetup in this.InputConfiguration) {
                modelRunner.Play(inputSetup.Key, InputOutputHelper.LoadTimeSeries(inputSetup.Value));
            }           
        }

        public SerializableDictionary<string, string> InputConfiguration { get; set; }
    }
}
