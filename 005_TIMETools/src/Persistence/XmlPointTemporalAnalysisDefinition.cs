/*
 * Three public lists serialized as XML: string arrays for bivariate and univariate statistics,
 * plus integer arrays giving statistics order.
 */
using System.Collections.Generic;
using TIME.Tools.ModelExecution;
using TIME.Tools.Collections;

namespace TIME.Tools.Persistence
{
    public class XmlPointTemporalAnalysisDefinition
    {
        public List<string[]> BivariateStatistics = new List<string[]>();
        public List<string[]> UnivariateStatistics = new List<string[]>();
        public List<int[]> StatisticsOrder = new List<int[]>();
    }
}
