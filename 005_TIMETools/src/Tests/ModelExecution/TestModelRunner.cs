/*
 * Checks that the model runner and Player feed time series into model members step by step. The
 * checks cover a temporal offset, an array element, flows resampled to a longer or shorter step,
 * and re-running when a played series raises a notification. SumModel adds its inputs into total
 * and reports a one-day offset for ahead only.
 */
using System;
using System.Reflection;
using NUnit.Framework;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Tools.ModelExecution;
using TIME.Tools.Reflection;

namespace TIME.Tools.Tests.ModelExecution
{
    [TestFixture]
    public class TestModelRunner
    {
        static readonly DateTime Jan1 = new DateTime(1901, 1, 1);

        static TimeSeries daily(params double[] values)
        {
            return new TimeSeries(Jan1, TimeStep.Daily, values);
        }

        [Test]
        public void playsStepsAndRecords()
        {
            // The same checks run for both values of the factory's flag.
            foreach (bool fast in new[] {false, true})
            {
                ModelRunner runner = (ModelRunner) new DefaultModelRunnerFactory(fast).CreateModelRunner(typeof (SumModel));
                runner.play("rain", daily(1, 2, 3));
                runner.play("ahead", daily(10, 20, 30));
                runner.Play("step", daily(0, 0, 0));
                TimeSeries total = runner.Record("total");
                // Each day's total is rain + ahead + inflows[1] + step, with inflows[1] never
                // played and so 0: 1+20, 2+30, 3+0.
                runner.execute();
                // ahead is read one day early (temporal offset); its last day is padded with 0
                Assert.AreEqual(new[] {21.0, 32.0, 3.0}, total.ToArray());
                Assert.AreEqual(new DateTime(1901, 1, 3), runner.EndDate);
                // Names come back in play order, and both play and Play register them.
                Assert.AreEqual(new[] {"rain", "ahead", "step"}, runner.GetPlayedVariableNames());
            }
        }

        [Test]
        public void playsIntoArrayAndSplitsFlowOfLongerStep()
        {
            SumModel model = new SumModel();
            Player player = new Player();
            // The last argument targets element 1 of the inflows array.
            player.play(daily(5, 6), typeof (SumModel).GetField("inflows"), model, 1);
            TimeSeries monthly = new TimeSeries(Jan1, TimeStep.Monthly, new double[] {310});
            monthly.units = Unit.PredefinedUnit(CommonUnits.m3d);
            player.play(monthly, "rain", model);
            // The step is one day, 86400 seconds, starting on January 2, so inflows[1] takes that
            // day's value, 6.
            player.setInputs(new DateTime(1901, 1, 2), 86400);
            Assert.AreEqual(6.0, model.inflows[1]);
            // The single monthly value 310 spread over January's 31 days gives 10 per day.
            Assert.AreEqual(10.0, model.rain);
        }

        [Test]
        public void playsSumOfShorterStepsUpToTheSeriesEnd()
        {
            SumModel model = new SumModel();
            Player player = new Player();
            TimeSeries flow = daily(1, 2, 3);
            flow.units = Unit.PredefinedUnit(CommonUnits.m3d);
            player.play(flow, "rain", model);
            player.setInputs(new DateTime(1901, 1, 2), 3 * 86400);
            // Three days from January 2 would cover January 2 to 4, but the series ends on January
            // 3, so rain gets 2 + 3 = 5.
            Assert.AreEqual(5.0, model.rain);
        }

        [Test]
        public void dynamicRunnerRerunsWhenPlayedSeriesChanges()
        {
            DynamicModelRunner dynamic = new DynamicModelRunner(typeof (SumModel));
            TimeSeries rain = daily(1, 2);
            dynamic.play("rain", rain);
            TimeSeries total = dynamic.record("total");
            dynamic.runOnNotification = true;
            rain[1] = 7;
            rain.notify();
            // Changing rain and notifying reran the model; ahead and step stay 0, so total equals
            // rain.
            Assert.AreEqual(new[] {1.0, 7.0}, total.ToArray());
            // The runner keeps the series it was given rather than a copy.
            Assert.AreSame(rain, dynamic.played("rain"));
        }
    }

    public class SumModel : Model, ITemporalOffset
    {
        [Input] public double rain;
        [Input] public double ahead;
        [Input] public double step;
        /// <summary>
        /// Two elements are needed because runTimeStep reads index 1.
        /// </summary>
        [Input] public double[] inflows = new double[2];
        [Output] public double total;

        public override void runTimeStep()
        {
            total = rain + ahead + inflows[1] + step;
        }

        public TimeSpan GetTemporalOffset(MemberInfo member)
        {
            return member.Name == "ahead" ? TimeSpan.FromDays(1) : TimeSpan.Zero;
        }
    }
}
