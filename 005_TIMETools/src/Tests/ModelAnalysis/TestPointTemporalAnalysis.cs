/*
 * Runs StepModel with factor 2 over three daily inputs, records its output, and checks that
 * PointTemporalAnalysis computes one bivariate and one univariate statistic on that recorded
 * output. The statistics come back in the order they were added.
 */
using System;
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;
using TIME.Tools.ModelAnalysis;
using TIME.Tools.Tests.ModelExecution;

namespace TIME.Tools.Tests.ModelAnalysis
{
    [TestFixture]
    public class TestPointTemporalAnalysis
    {
        class Total : IUnivariateStatisticCalculation
        {
            public double Calculate(Data data)
            {
                double sum = 0;
                // Sums every item; for the outputs 2, 4, 6 this gives 12.
                for (int i = 0; i < data.itemCount(); i++) sum += data[i];
                return sum;
            }
        }

        class LargestError : IBivariateStatisticCalculation
        {
            public double Calculate(Data reference, Data data)
            {
                double max = 0;
                // Reads reference at the same index as data, so reference needs at least as many
                // items; max starts at 0, so the result is never negative.
                for (int i = 0; i < data.itemCount(); i++) max = Math.Max(max, Math.Abs(reference[i] - data[i]));
                return max;
            }
        }

        [Test]
        public void appliesStatisticsToRecordedOutputsInOrder()
        {
            ModelRunner runner = new ModelRunner(typeof (StepModel));
            ((StepModel) runner.Model).factor = 2;
            // With factor 2 set above, inputs 1, 2, 3 give outputs 2, 4, 6.
            DateTime start = new DateTime(2001, 1, 1);
            runner.play("input", new TimeSeries(start, TimeStep.Daily, new double[] {1, 2, 3}));
            runner.Record("output");
            runner.execute();

            PointTemporalAnalysis analysis = new PointTemporalAnalysis();
            analysis.AddBivariateStatistic(new TimeSeries(start, TimeStep.Daily, new double[] {2, 4, 5}), "output", new LargestError());
            analysis.AddUnivariateStatistic("output", new Total());
            IStatistic[] stats = analysis.GetStatistics(runner);

            Assert.AreEqual(2, stats.Length);
            // Against the reference 2, 4, 5, the largest gap is |5 - 6| = 1.
            Assert.AreEqual(1.0, stats[0].Value);
            Assert.AreEqual(12.0, stats[1].Value);
        }
    }
}
