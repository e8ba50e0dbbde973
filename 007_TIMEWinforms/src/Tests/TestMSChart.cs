/*
 * Exercises the chart control built on System.Windows.Forms.DataVisualization.Charting, its series
 * editor page, the settings editor and their XML storage. The daily helper makes named daily
 * series starting 1 January 2000. chartOf adds each series to the chart and keys a fresh settings
 * container by the returned Series. seriesPage connects a GCSeries page to that chart's local
 * settings, dictionary and chart, assigning the chart last. Several tests open private controls or
 * click handlers through reflection. Where a click may open a modal dialog, a Windows Forms timer
 * closes it so the test can continue.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Winforms.GraphControlTools;

namespace TIME.Winforms.Tests
{
    [TestFixture]
    public class TestMSChart
    {
        /// <summary>
        /// Reads a private instance field by name; a wrong name ends in a NullReferenceException.
        /// </summary>
        private static object field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static TimeSeries daily(string name, params double[] values)
        {
            TimeSeries ts = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, values);
            ts.name = name;
            return ts;
        }

        private static ChartControl chartOf(params TimeSeries[] data)
        {
            ChartControl cc = new ChartControl();
            foreach (TimeSeries ts in data)
                cc.SeriesDictionary.Add(ChartControlCommonLibrary.AddTimeSeriesToChart(ts, cc.GetChart), new GraphControlSeriesDataContainer());
            return cc;
        }

        private static GCSeries seriesPage(ChartControl cc)
        {
            GCSeries page = new GCSeries();
            page.LocalChartSettings = cc.LocalChartSetting;
            page.GraphControlClass = new GraphControlSettings();
            page.SeriesDictionary = cc.SeriesDictionary;
            // Chart is set after the settings and dictionary, the same order used in the
            // axis-title test further down.
            page.Chart = cc.GetChart;
            return page;
        }

        [Test]
        public void ChartControlShowsTimeSeriesAsSeries()
        {
            TimeSeries flow = daily("flow", 2, 4, 9);
            ChartControl cc = chartOf(flow, daily("flow", 1, 1, 1));
            Chart chart = cc.GetChart;
            // Both series are named "flow"; the second gets the suffix " (1)" so the chart's names
            // stay distinct.
            Assert.AreEqual("flow (1)", chart.Series[1].Name);
            Assert.AreSame(flow, cc.TimeSeriesList[0]);
            DataPoint last = chart.Series[0].Points[2];
            // X values are OLE Automation dates; the third daily point falls on 3 January 2000.
            Assert.AreEqual(new DateTime(2000, 1, 3).ToOADate(), last.XValue);
            Assert.AreEqual(9.0, last.YValues[0]);
        }

        [Test]
        public void SeriesPageChangeReachesTheSeries()
        {
            ChartControl cc = chartOf(daily("a", 1, 2), daily("b", 3, 4));
            GCSeries page = seriesPage(cc);
            ((ListBox)field(page, "cbSeries")).SelectedIndex = 1;
            // Selecting the second series fills panelSeries with an editor bound to that series'
            // own container from the dictionary.
            GCSeriesEditor editor = (GCSeriesEditor)((Panel)field(page, "panelSeries")).Controls[0];
            Series b = cc.GetChart.Series[1];
            Assert.AreSame(cc.SeriesDictionary[b], editor.SeriesDataContainer);
            editor.SeriesDataContainer.ChartSeriesLineColor = Color.Magenta;
            // The marker shape is given as text; ApplyToSeries must turn "Circle" into
            // MarkerStyle.Circle.
            editor.SeriesDataContainer.ChartSeriesMarkerShape = "Circle";
            editor.ApplyToSeries();
            Assert.AreEqual(Color.Magenta, b.Color);
            Assert.AreEqual(MarkerStyle.Circle, b.MarkerStyle);
        }

        [Test]
        public void RemovingASeriesDropsItsSettings()
        {
            ChartControl cc = chartOf(daily("a", 1, 2), daily("b", 3, 4));
            GCSeries page = seriesPage(cc);
            ((ListBox)field(page, "cbSeries")).SelectedIndex = 0;
            // Removes the selected first series; afterwards the chart and the dictionary keys must
            // list the same series in the same order.
            typeof(GCSeries).GetMethod("btnRemove_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, EventArgs.Empty });
            Assert.AreEqual("b", cc.GetChart.Series[0].Name);
            CollectionAssert.AreEqual(cc.GetChart.Series, cc.SeriesDictionary.Keys);
        }

        [Test]
        public void AddingASeriesTakesItFromTheImportHandler()
        {
            ChartControl cc = chartOf(daily("a", 1, 2));
            GCSeries page = seriesPage(cc);
            // The add button gets its series from this handler.
            page.ImportTimeSeries += delegate { return new TimeSeries[] { daily("b", 3, 4) }; };
            // Closes a file dialog opened instead, so the test ends.
            Timer closer = new Timer();
            closer.Interval = 1000;
            // Closes the first open form every second; this Windows Forms timer ticks while a
            // modal dialog runs its message loop.
            closer.Tick += delegate { foreach (Form f in Application.OpenForms) { f.Close(); break; } };
            closer.Start();
            typeof(GCSeries).GetMethod("btnAdd_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, EventArgs.Empty });
            closer.Stop();
            // The imported "b" is placed after the existing series, at index 1.
            Assert.AreEqual("b", cc.GetChart.Series[1].Name);
        }

        [Test]
        public void SeriesPageStylesTheAxisTitlesOfAChartWithOneTitle()
        {
            ChartControl cc = chartOf(daily("a", 1, 2));
            ChartControlCommonLibrary.UpdateChartLabels(cc, cc.GetChart, "Flows", "ML/d", "Date");
            GraphControlSettings gcs = new GraphControlSettings();
            GraphControlSettingsIO.LoadGraphSettingDefaults(gcs);
            // Defaults are loaded first, so only the Y-axis title colour differs from them.
            gcs.YaxisTitleFontColor = Color.Magenta;
            GCSeries page = new GCSeries();
            page.LocalChartSettings = cc.LocalChartSetting;
            page.GraphControlClass = gcs;
            page.SeriesDictionary = cc.SeriesDictionary;
            page.Chart = cc.GetChart;
            // The check comes right after Chart is assigned, so the page is expected to apply the
            // settings' Y-title colour to the chart at that point.
            Assert.AreEqual(Color.Magenta, cc.GetChart.ChartAreas["Default"].AxisY.TitleForeColor);
        }

        [Test]
        public void GraphControlEditorShowsItsPages()
        {
            ChartControl cc = chartOf(daily("a", 1, 2));
            GraphControlEditor editor = new GraphControlEditor();
            editor.LocalChartSetting = cc.LocalChartSetting;
            editor.SeriesDictionary = cc.SeriesDictionary;
            editor.chart = cc.GetChart;
            ListBox pages = (ListBox)field(editor, "listBoxOptions");
            GCSeries series = (GCSeries)pages.Items[0];
            // The first entry in listBoxOptions is the series page, shown in panelMain.
            Assert.AreEqual("Series", series.Title);
            Assert.AreSame(series, ((Panel)field(editor, "panelMain")).Controls[0]);
        }

        [Test]
        public void GraphSettingsSavedAsXmlLoadBack()
        {
            GraphControlSettings saved = new GraphControlSettings();
            GraphControlSettingsIO.LoadGraphSettingDefaults(saved);
            saved.ChartTitleFontSize = 17;
            saved.ChartSeriesLineColor3 = Color.FromArgb(10, 20, 30);
            saved.ChartTitleSecDocking = "Bottom";
            saved.XaxisMaglInterval = saved.YaxisMiglInterval = 0.5;
            // The "N" format gives a GUID without hyphens, so each run writes its own file; the
            // finally block deletes it.
            string file = Path.Combine(Path.GetTempPath(), "graph" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                GraphControlSettingsIO.SaveGraphSettings(file, saved);
                GraphControlSettings loaded = new GraphControlSettings();
                GraphControlSettingsIO.LoadGraphSetting(file, loaded);
                Assert.AreEqual(17, loaded.ChartTitleFontSize);
                Assert.AreEqual(Color.FromArgb(10, 20, 30), loaded.ChartSeriesLineColor3);
                Assert.AreEqual("Bottom", loaded.ChartTitleSecDocking);
                // Fractional 0.5 grid intervals must survive the XML round trip unrounded.
                Assert.AreEqual(new[] { 0.5, 0.5 }, new[] { loaded.XaxisMaglInterval, loaded.YaxisMiglInterval }, "fractional grid intervals");
                // A colour left at its default must also load back unchanged.
                Assert.AreEqual(saved.ChartSeriesLineColor0, loaded.ChartSeriesLineColor0);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Test]
        public void ExceedanceCurveSortsTheValues()
        {
            ExceedanceCurve curve = new ExceedanceCurve(daily("rain", 3, 8, 1, 7));
            // Values 3, 8, 1, 7 are expected in ascending order.
            Assert.AreEqual(new double[] { 1, 3, 7, 8 }, curve.YValues);
            // For four values the expected exceedance X values drop from 1.0 in steps of 0.2
            // (1/(n+1) with n = 4), compared within 1e-12.
            Assert.That(curve.XValues, Is.EqualTo(new double[] { 1.0, 0.8, 0.6, 0.4 }).Within(1e-12));
        }

        [Test]
        public void ExceedanceCurveOfAnEmptySeriesIsEmpty()
        {
            // An empty series gives an empty curve, not an exception.
            ExceedanceCurve curve = new ExceedanceCurve(daily("rain"));
            Assert.AreEqual(0, curve.XValues.Length);
        }

        [Test]
        public void ChartTakesASeriesAfterAnEmptyOne()
        {
            // An empty first series must not stop the next one from being plotted with both its
            // points.
            ChartControl cc = chartOf(daily("none"), daily("flow", 2, 4));
            Assert.AreEqual(2, cc.GetChart.Series[1].Points.Count);
        }

        [Test]
        public void IrregularSeriesHintShowsTheDate()
        {
            string file = Path.Combine(Path.GetTempPath(), "irregular" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(file, "Date,mm\n01/03/2001,0.5\n02/03/2001,12\n07/03/2001,3\n");
            TIME.DataTypes.IO.CSVFileIO io = new TIME.DataTypes.IO.CSVFileIO();
            // Loading with TimeStep.Irregular keeps the uneven gap before the third row.
            io.load(file, TimeStep.Irregular);
            File.Delete(file);
            TimeSeries ts = (TimeSeries)io.dataSets[0];
            Assert.AreEqual(TimeStep.Irregular, ts.timeStep);
            // The hint for item 2 shows the file's date text with the time of day appended.
            Assert.AreEqual("07/03/2001 00:00", ChartControlCommonLibrary.GetDateTimeFormattedString(ts, ts.timeForItem(2)));
        }

        [Test]
        public void ChartLabelsGoToTheTitlesAndLocalSettings()
        {
            ChartControl cc = chartOf(daily("a", 1, 2));
            // The same labels go to the chart's title and Y axis and to LocalChartSetting, the
            // only place the X-axis title is checked here.
            ChartControlCommonLibrary.UpdateChartLabels(cc, cc.GetChart, "Flows", "ML/d", "Date");
            Assert.AreEqual("Flows", cc.GetChart.Titles[0].Text);
            Assert.AreEqual("ML/d", cc.GetChart.ChartAreas["Default"].AxisY.Title);
            Assert.AreEqual("Flows", cc.LocalChartSetting.ChartTitle);
            Assert.AreEqual("Date", cc.LocalChartSetting.XAxisTitle);
        }
    }
}
