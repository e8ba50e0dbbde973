/*
 * Builds a ModelRunner around DummyModel with set parameters, a played daily series, a recorded
 * variable, a run period and an initial state. It saves the runner with
 * SimulationXmlFilesRepository to a temporary file, loads it back, and checks each piece survived.
 * Cleanup sits in finally, so the file and its companion directory are removed even when an
 * assertion fails.
 */
using System;
using System.IO;
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;
using TIME.Tools.Persistence;
using TIME.Tools.Persistence.DataMapping;

namespace TIME.Tools.Tests.Persistence
{
	[TestFixture]
	public class TestXmlPersistence
	{
		[Test]
		public void TestSaving ()
		{
			string testModelIdllingVariableName = "Rainfall";
			string testModelRecordableVariable = "Output";
			// A simple model with some intersting parameters for testing saving and loading.
			DummyModel m = new DummyModel ();
			ModelRunner r = new ModelRunner (m);
			
			m.DefaultParameter = 0.7;
			m.ConstrainingParam = 0.6;
			m.ConstrainedParam = 0.4;
			
			DateTime t1 = TestCaseHelper.FIRST_JAN_2000;
			
			double[] doubleArray = new double[]{1, 2, 3, 4, 5};
			TimeSeries ts = new TimeSeries (t1, TimeStep.Daily, doubleArray);
			
			r.Play (testModelIdllingVariableName, ts);
			r.Record (testModelRecordableVariable);
			
			// Runs one day in from each end of the five-day series, leaving the middle three days.
			r.SetPeriod (ts.Start.AddDays (1), ts.End.AddDays (-1));
			SimpleStateForcingInitialization initialState = new SimpleStateForcingInitialization ();
			initialState.InitialStates ["PositiveParameter"] = 3;
			r.UseStateInitializer (initialState);
			
			string fileName = Path.GetTempFileName ();
			SimulationXmlFilesRepository repository = new SimulationXmlFilesRepository ();
			
			// The repository is expected to create a directory beside the file, named after the
			// file without its extension; it is removed together with the file.
			string fileDir = Path.Combine (Path.GetDirectoryName (fileName), Path.GetFileNameWithoutExtension (fileName));
			try {
			repository.Save (fileName, r);
			
			Assert.IsTrue (Directory.Exists (fileDir));
			
			// Load the simulation from the disk
			r = null;
			r = repository.Load (fileName);

			// getPlayedVariableNames
			string[] names = r.GetPlayedVariableNames ();
			Assert.AreEqual (1, names.Length);
			Assert.AreEqual (testModelIdllingVariableName, names [0]);
			
			TestCaseHelper.AssertDataNumericallyEqual ("Input data correctly serialised/deserialised", ts, r.GetPlayed (testModelIdllingVariableName), 1e-14);
			// The loaded series must hold the same values within 1e-14 yet be a distinct object.
			Assert.AreNotSame (ts, r.GetPlayed (testModelIdllingVariableName));
			
			// Test recorded variables - only the name is checked
			string[] recVarNames = r.GetRecordedVariableNames ();
			Assert.AreEqual (1, recVarNames.Length);
			Assert.AreEqual (testModelRecordableVariable, recVarNames [0]);
			
			// check model parameters were loaded
			Assert.AreEqual (0.6, ((DummyModel)r.Model).ConstrainingParam);
			Assert.AreEqual (0.4, ((DummyModel)r.Model).ConstrainedParam);
			Assert.AreEqual (0.7, ((DummyModel)r.Model).DefaultParameter);
			
			// the initial state is set again when the loaded simulation runs
			r.execute ();
			Assert.AreEqual (3, ((DummyModel)r.Model).PositiveParameter);
			} finally {
				delete (fileName, fileDir);
			}
		}
		
		private static void delete (params string[] directoriesOrFiles)
		{
			foreach (string pathItem in directoriesOrFiles) {
				deletePath (pathItem);
			}
		}
		
		/// <summary>
		/// Checks for a file first, then deletes a directory recursively; a path that exists as
		/// neither is ignored.
		/// </summary>
		private static void deletePath (string path)
		{
			if (File.Exists (path)) {
				File.Delete (path);
			} else if (Directory.Exists (path)) {
				Directory.Delete (path, true);
			}
		}

	}
}
