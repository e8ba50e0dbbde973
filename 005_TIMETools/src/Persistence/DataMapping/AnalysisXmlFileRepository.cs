/*
 * Stores a PointTemporalAnalysis as an XML definition plus CSV files of its time series. Save
 * records each univariate statistic as [assembly-qualified type name, name] and each bivariate one
 * as [type name, CSV path, name], with the CSV files built from the XML path. Load reverses this,
 * recreating each statistic from its type name by reflection and reading each series back from its
 * stored path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using TIME.Core;
using TIME.DataTypes;
using TIME.Science.Statistics;
using TIME.Tools.ModelAnalysis;

namespace TIME.Tools.Persistence.DataMapping
{
	public class AnalysisXmlFileRepository : IRepository<string, PointTemporalAnalysis>
	{
		public PointTemporalAnalysis Load(string xmlFilename)
		{
			var analysisDefinition = InputOutputHelper.DeserialiseFromXML<XmlPointTemporalAnalysisDefinition>(xmlFilename);
			var analysis = new PointTemporalAnalysis();
			foreach(var item in analysisDefinition.BivariateStatistics)
			{
				// Entry order matches what the bivariate convert writes: item[0] is the type name,
				// item[1] the CSV path, item[2] the name string.
				analysis.AddBivariateStatistic(InputOutputHelper.LoadTimeSeries(item[1]), item[2], getBiStatistic(item[0]));
			}
			foreach(var item in analysisDefinition.UnivariateStatistics)
			{
				analysis.AddUnivariateStatistic(item[1], getUniStatistic(item[0]));
			}
			return analysis;
		}

		public void Save(string xmlFilename, PointTemporalAnalysis analysis)
		{
			var analysisDefinition = new XmlPointTemporalAnalysisDefinition();
			// The XML path minus its extension is the base passed to BuildCsvFilename and
			// SaveAllTimeSeries for the series files.
			var rootDirData = InputOutputHelper.RemoveFileExtension(xmlFilename);
			analysisDefinition.StatisticsOrder = analysis.GetStatisticsOrdering();
			analysisDefinition.UnivariateStatistics = convert(analysis.GetUnivariateStatistics());
			analysisDefinition.BivariateStatistics = convert(analysis.GetBivariateStatistics(), rootDirData);
			InputOutputHelper.SerializeAsXML<XmlPointTemporalAnalysisDefinition>(analysisDefinition, xmlFilename);
		}

		private static U createInstance<U>(string fullyQualifiedTypeName)
		{
			// The name must resolve through Type.GetType, hence the assembly-qualified names Save
			// writes, and the type needs a public parameterless constructor; an unresolved name
			// yields null, which Activator.CreateInstance rejects with an exception.
			return (U)Activator.CreateInstance(Type.GetType(fullyQualifiedTypeName));
		}

		private static IUnivariateStatisticCalculation getUniStatistic(string fullyQualifiedTypeName)
		{
			return createInstance<IUnivariateStatisticCalculation>(fullyQualifiedTypeName);
		}

		private IBivariateStatisticCalculation getBiStatistic(string fullyQualifiedTypeName)
		{
			return createInstance<IBivariateStatisticCalculation>(fullyQualifiedTypeName);
		}

		private List<string[]> convert(
			IList<Tuple<string, Data, IBivariateStatisticCalculation>> iList,
			string rootDirData)
		{
			var result = new List<string[]>(iList.Count);
			// All series are written once in bulk here, then each entry's own path comes from
			// saveTimeSeries in the per-tuple convert.
			InputOutputHelper.SaveAllTimeSeries(getData(iList), rootDirData);
			for(int i = 0; i < iList.Count; i++)
			{
				result.Add(convert(iList[i], rootDirData));
			}
			return result;
		}

		private TimeSeries[] getData(IList<Tuple<string, Data, IBivariateStatisticCalculation>> iList)
		{
			var result = new TimeSeries[iList.Count];
			for(int i = 0; i < iList.Count; i++)
			{
				// Each Data must actually be a TimeSeries, otherwise the cast throws
				// InvalidCastException.
				result[i] = (TimeSeries)iList[i].Item2;
			}
			return result;
		}

		private string[] convert(Tuple<string, Data, IBivariateStatisticCalculation> tuple, string rootDirData)
		{
			return new string[] {
                tuple.Item3.GetType().AssemblyQualifiedName,
                saveTimeSeries(tuple.Item2, rootDirData),
                tuple.Item1
            };
		}

		private string saveTimeSeries(Data timeSeries, string rootDirData)
		{
            // Unnamed series get a random file name so each still has its own CSV path to store in
            // the definition.
            string filename = InputOutputHelper.BuildCsvFilename(rootDirData, string.IsNullOrEmpty(timeSeries.name)
                                                                                ? System.IO.Path.GetRandomFileName()
                                                                                : timeSeries.name);
			InputOutputHelper.SaveTimeSeries((TimeSeries)timeSeries, filename);
			return filename;
		}

		private List<string[]> convert(IList<Tuple<string, IUnivariateStatisticCalculation>> iList)
		{
			var result = new List<string[]>(iList.Count);
			for(int i = 0; i < iList.Count; i++)
			{
				result.Add(convert(iList[i]));
			}
			return result;
		}

		private string[] convert(Tuple<string, IUnivariateStatisticCalculation> tuple)
		{
			// Univariate entries carry no data, only the type name and the name passed back to
			// AddUnivariateStatistic on load.
			return new string[]
                    {
                        tuple.Item2.GetType().AssemblyQualifiedName,
                        tuple.Item1
                    };
		}

		public IQueryable<PointTemporalAnalysis> Query()
		{
			throw new NotImplementedException();
		}

		public IQueryable<PointTemporalAnalysis> Query(Expression<Func<PointTemporalAnalysis, bool>> expression)
		{
			throw new NotImplementedException();
		}

		public bool ReadOnly
		{
			get { return false; }
		}

	}
}
