/*
 * Helpers for a Windows Forms chart that turn TimeSeries data or paired number arrays into chart
 * series, then sort, name, colour, label and measure them. Series built from a TimeSeries carry it
 * in their Tag, so GetFirstTimeSeries can later recover the data behind what is drawn, and
 * GenerateUniqueName keeps each added series name distinct from those already on the chart. The
 * routines that configure axes or areas expect a chart area named "Default". Points are kept in
 * ascending X order by an in-place quicksort, which the X min/max lookups also run, so calling
 * them reorders each series' points. Further helpers pick date label formats by time step, map
 * colour indexes to settings, and save the chart as an image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TIME.DataTypes;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization;

namespace TIME.Winforms.GraphControlTools
{
    using AxisType = System.Windows.Forms.DataVisualization.Charting.AxisType;
    /// <summary>
    /// Holds no state; every member is static and acts only on the arguments passed in.
    /// </summary>
    public static class ChartControlCommonLibrary
    {
        
        /// <summary>
        /// Builds one FastLine series from the TimeSeries, adds it to the chart and returns it. If
        /// the chart's largest primary X value then passes the decimal limit, the caller instead
        /// gets a new, empty series, while the built one stays on the chart.
        /// </summary>
        public static Series AddTimeSeriesToChart(TimeSeries timeSeries, Chart chart)
        {
            
            Series series = new Series(GenerateUniqueName(chart, timeSeries.name));
            // The Tag links the drawn series back to its source data so GetFirstTimeSeries can
            // find it.
            series.Tag = timeSeries;

            // Only the first 2209929 items are plotted; larger series are cut off after a warning.
            const int MaxLimit = 2209929;
            int count = timeSeries.count();
            
            if(count > MaxLimit)
            {
                MessageBox.Show("Data exceeds Maximum allowable points, auto-cutoff applies", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                count = MaxLimit;
            }

            for (int i = 0; i < count; i++)
            {
                // Items equal to the series' NullValue become NaN points rather than being plotted
                // at the null value; the EmptyPointStyle settings below draw these with no border
                // or marker.
                if (timeSeries[i] != timeSeries.NullValue)
                    series.Points.AddXY(timeSeries.timeForItem(i), timeSeries[i]);
                else
                    series.Points.AddXY(timeSeries.timeForItem(i), double.NaN);
            }
            
            series.EmptyPointStyle.BorderWidth = 0;
            series.EmptyPointStyle.MarkerStyle = MarkerStyle.None;
            // EmptyPointValue is a chart custom property; Average is the setting applied to these
            // NaN gaps.
            series["EmptyPointValue"] = "Average";
            series.XValueType = ChartValueType.DateTime;
            series.YValueType = ChartValueType.Auto;
            series.ChartType = SeriesChartType.FastLine;
            series.ChartArea = "Default";
            series.Legend = "Default";
            series.Color = Color.Blue;
            // Sorting is needed because the X lookups take the first and last points as the
            // extremes.
            SortSeriesXValueAscending(series);
            // The X axis label format follows the time step, e.g. yyyy for annual data;
            // GetFormattedString always yields an empty label format.
            chart.ChartAreas["Default"].AxisX.LabelStyle.Format = GetDateTimeFormattedString(timeSeries);
            
            series.LabelFormat = GetFormattedString(timeSeries);
            
            chart.BeginInit();          
            chart.Series.Add(series);
            chart.EndInit();
            // This measures all series on the primary X axis, not only the new one, and sorts each
            // of them as a side effect; DateTime X values are held as doubles, so the result is
            // compared as a number.
            double max = GetMaxXValueFromSeries(chart, AxisType.Primary);          
            
            // The series was already added above, so this path leaves it on the chart and returns
            // an unattached empty series with a freshly generated name.
            if (max > 7.922816251426434E+28)
            {
                MessageBox.Show("Data exceeds Maximum decimal values", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return new Series(GenerateUniqueName(chart, timeSeries.name));

            }
                
            else if (max > 2447099)
            {
                // Past 2447099 the X axis falls back to the automatic interval type and the user
                // is told; the series is still returned normally.
                chart.ChartAreas["Default"].AxisX.IntervalType = DateTimeIntervalType.Auto;
                MessageBox.Show("TimeSeries Max year exceeds the maximum tick capacity, auto-tick mode applies.");
            }
                
            return series;
        }

        /// <summary>
        /// Plots y against x as a series tagged with ts and named after it, using only as many
        /// pairs as the shorter array holds, e.g. 5 x values and 3 y values give 3 points. Any
        /// value above the decimal limit shows a warning and returns with nothing added to the
        /// chart.
        /// </summary>
        public static void AddNumbers(Chart chart, double[] x, double[] y, TimeSeries ts, bool usingFastLine)
        {
            if (chart == null)
                return;
            Series series = new Series(GenerateUniqueName(chart, ts.name));
            series.Color = Color.Blue;
            
            series.Tag = ts;

            if (x.Length >= y.Length)
            {
                for (int i = 0; i < y.Length; i++)
                {
                    // Only values above the limit are rejected; large negative values and NaN pass
                    // this test.
                    if (x[i] > 7.922816251426434E+28 || y[i] > 7.922816251426434E+28)  
                    {
                        MessageBox.Show("Data exceeds Maximum decimal values", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;          
                    }
                        
                    series.Points.AddXY(x[i], y[i]);
                }
            }
            else
            {
                for (int i = 0; i < x.Length; i++)
                {
                    if (x[i] > 7.922816251426434E+28 || y[i] > 7.922816251426434E+28)
                    {
                        MessageBox.Show("Data exceeds Maximum decimal values", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                   
                    series.Points.AddXY(x[i], y[i]);
                }
            }
            SortSeriesXValueAscending(series);
            series.ChartType = (usingFastLine) ? SeriesChartType.FastLine : SeriesChartType.Line;

            chart.BeginInit();
            // Both label formats are cleared so a date format set for an earlier time series no
            // longer applies to the numeric X axis.
            series.LabelFormat = "";
            chart.ChartAreas["Default"].AxisX.LabelStyle.Format = "";
            chart.Series.Add(series);
            chart.EndInit();

        }

        /// <summary>
        /// Uses the same pairing and limit check as the other AddNumbers overload, but the series
        /// is untagged, coloured by the caller and always drawn as Line, and the chart's label
        /// formats are left as they are.
        /// </summary>
        public static void AddNumbers(Chart chart, double[] x, double[] y,  string xName, string yName, Color seriesColor)
        {
            if (chart == null)
                return;
            // Named xName-yName and made unique; with an empty yName the name becomes just xName,
            // made unique separately.
            Series series = new Series(GenerateUniqueName(chart, xName + "-" + yName));

            if (yName == "")
                series.Name = GenerateUniqueName(chart, xName);


            if (x.Length >= y.Length)
            {
                for (int i = 0; i < y.Length; i++)
                {
                    if(x[i] > 7.922816251426434E+28 || y[i] > 7.922816251426434E+28)
                    {
                        MessageBox.Show("Data exceeds Maximum decimal values", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    series.Points.AddXY(x[i], y[i]);
                }
            }
            else
            {
                for (int i = 0; i < x.Length; i++)
                {
                    if (x[i] > 7.922816251426434E+28 || y[i] > 7.922816251426434E+28)
                    {
                        MessageBox.Show("Data exceeds Maximum decimal values", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    series.Points.AddXY(x[i], y[i]);
                }
            }
            SortSeriesXValueAscending(series);
            series.ChartType = SeriesChartType.Line;
            series.Color = seriesColor;

            chart.BeginInit();
            chart.Series.Add(series);
            chart.EndInit();
        }

        /// <summary>
        /// Replaces any existing titles with the single given title and sets both axis titles on
        /// the chart. The same three strings are then stored in chartControl's LocalChartSetting, a
        /// step skipped when chartControl is null.
        /// </summary>
        public static void UpdateChartLabels(ChartControl chartControl, Chart chart, string chartTitle, string YAxisLabel, string XAxisLabel)
        {
            
            chart.Titles.Clear();
            chart.Titles.Add(chartTitle);
            chart.ChartAreas["Default"].AxisX.Title = XAxisLabel;
            chart.ChartAreas["Default"].AxisY.Title = YAxisLabel;
            if (chartControl == null)
                return;
            chartControl.LocalChartSetting.ChartTitle = chartTitle;
            chartControl.LocalChartSetting.XAxisTitle = XAxisLabel;
            chartControl.LocalChartSetting.YAxisTitle = YAxisLabel;
        }

        /// <summary>
        /// Sets both the chart background and the Default area's background so the plot area
        /// matches its surround.
        /// </summary>
        public static void SetChartBackColor(Chart chart, Color BackColor)
        {
            chart.BackColor = BackColor;
            chart.ChartAreas["Default"].BackColor = BackColor;
            
        }

        /// <summary>
        /// Recalculates axis scales first, then turns off the secondary X and Y axes and every
        /// major and minor grid, and sets variable-count automatic intervals on both X axes. The
        /// interval type is Days for time series and Number otherwise, matching whether X holds
        /// dates.
        /// </summary>
        public static void ApplyDefaultChartSettings(Chart chart, bool isTimeSeries)
        {
            chart.ChartAreas["Default"].RecalculateAxesScale();
            chart.ChartAreas["Default"].AxisX2.Enabled = AxisEnabled.False;
            chart.ChartAreas["Default"].AxisY2.Enabled = AxisEnabled.False;            
            chart.ChartAreas["Default"].AxisX2.MajorGrid.Enabled = false;
            chart.ChartAreas["Default"].AxisX2.MinorGrid.Enabled = false;
            chart.ChartAreas["Default"].AxisY2.MajorGrid.Enabled = false;
            chart.ChartAreas["Default"].AxisY2.MinorGrid.Enabled = false;
           
            chart.ChartAreas["Default"].AxisX2.IntervalAutoMode = IntervalAutoMode.VariableCount;
            chart.ChartAreas["Default"].AxisX2.IntervalType = (!isTimeSeries) ? DateTimeIntervalType.Number : DateTimeIntervalType.Days;

            chart.ChartAreas["Default"].AxisX.MajorGrid.Enabled = false;
            chart.ChartAreas["Default"].AxisX.MinorGrid.Enabled = false;
            chart.ChartAreas["Default"].AxisY.MajorGrid.Enabled = false;
            chart.ChartAreas["Default"].AxisY.MinorGrid.Enabled = false;
           
            chart.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
            chart.ChartAreas["Default"].AxisX.IntervalType = (!isTimeSeries) ? DateTimeIntervalType.Number : DateTimeIntervalType.Days;
           
            chart.AntiAliasing = AntiAliasingStyles.All;
        }

        /// <summary>
        /// Returns name unchanged if no chart series uses it, otherwise appends the lowest free
        /// counter in parentheses. For example, with Flow and Flow (1) present, the first pass
        /// gives Flow (1), which is taken, so the next pass strips " (1)" and tries Flow (2), which
        /// is returned. The strip always removes exactly the suffix just added, so the base name is
        /// never trimmed.
        /// </summary>
        public static string GenerateUniqueName(Chart chart, string name)
        {
            List<string> seriesNames = new List<string>();
            foreach (Series series in chart.Series)
                seriesNames.Add(series.Name);

            string newName = name;
            int counter = 0;
            while (seriesNames.Contains(newName))
            {
                if (counter == 0)
                {
                    counter++;
                    newName = newName + " (" + counter + ")";
                    continue;
                }
                else
                {
                    string s = " (" + counter + ")";
                    newName = newName.Substring(0, newName.Length - s.Length);
                    counter++;
                    newName = newName + " (" + counter + ")";
                }
                
            }

            return newName;
        }

        /// <summary>
        /// Returns the largest first Y value among series on the given Y axis that have points,
        /// found with the chart's FindMaxByValue; returns -9999 when chart is null, has no series,
        /// or no series qualifies.
        /// </summary>
        public static double GetMaxYValueFromSeries(Chart chart, AxisType axisType)
        {
            if (chart == null || chart.Series.Count <= 0)
                return -9999;
            double max = double.NaN;
            foreach (Series series in chart.Series)
            {
                if (series.YAxisType == axisType && series.Points.Count > 0)
                {
                    DataPoint point = series.Points.FindMaxByValue();
                    if (double.IsNaN(max) || point.YValues[0] > max)
                    {
                        max = point.YValues[0];
                    }
                }
            }
            return double.IsNaN(max) ? -9999 : max;
        }

        /// <summary>
        /// Mirrors GetMaxYValueFromSeries using FindMinByValue, with the same -9999 result when
        /// nothing qualifies.
        /// </summary>
        public static double GetMinYValueFromSeries(Chart chart, AxisType axisType)
        {
            if (chart == null || chart.Series.Count <= 0)
                return -9999;
            double min = double.NaN;
            foreach (Series series in chart.Series)
            {
                if (series.YAxisType == axisType && series.Points.Count > 0)
                {
                    DataPoint point = series.Points.FindMinByValue();
                    if (double.IsNaN(min) || point.YValues[0] < min)
                    {
                        min = point.YValues[0];
                    }
                }
            }
            return double.IsNaN(min) ? -9999 : min;
        }

        /// <summary>
        /// Returns the largest X among series on the given X axis, read from each series' last
        /// point after sorting, or NaN when there is nothing to measure. Every series is sorted,
        /// including those on other axes, so this call reorders points chart-wide.
        /// </summary>
        public static double GetMaxXValueFromSeries(Chart chart, AxisType axisType)
        {
            if (chart == null || chart.Series.Count <= 0)
                return double.NaN;
            double max = double.NaN;
            foreach (Series series in chart.Series)
            {
                SortSeriesXValueAscending(series);
                if (series.XAxisType == axisType && series.Points.Count > 0)
                {
                    if (double.IsNaN(max) || series.Points[series.Points.Count - 1].XValue > max)
                    {
                        max = series.Points[series.Points.Count - 1].XValue;
                    }
                }

            }
            return max;
        }

        /// <summary>
        /// Returns the smallest X from each qualifying series' first point after sorting, with the
        /// same NaN result and chart-wide sorting as GetMaxXValueFromSeries.
        /// </summary>
        public static double GetMinXValueFromSeries(Chart chart, AxisType axisType)
        {
            if (chart == null || chart.Series.Count <= 0)
                return double.NaN;
            double min = double.NaN;
            foreach (Series series in chart.Series)
            {
                SortSeriesXValueAscending(series);
                if (series.XAxisType == axisType && series.Points.Count > 0)
                {
                    if (double.IsNaN(min) || series.Points[0].XValue < min)
                    {
                        min = series.Points[0].XValue;
                    }
                }
            }
            return min;
        }

        // sorting function
        public static void SortSeriesXValueAscending(Series series)
        {
            // Empty series return early because QuickSort always reads a pivot point from the
            // collection.
            if (series.Points.Count == 0) return;
            QuickSort(series, 0, series.Points.Count-1);
        }

        /// <summary>
        /// Hoare-style quicksort on X with the middle point as pivot, swapping whole DataPoints
        /// inside the collection. Scans stop at points equal to the pivot, so equal X values get
        /// swapped and their order is not kept. For example, on X values [3,1,2] the pivot is 1 and
        /// positions 0 and 1 swap to give [1,3,2]; then the right part [3,2], with pivot 3, swaps
        /// to give [1,2,3].
        /// </summary>
        private static void QuickSort(Series series, int left, int right)
        {
            int i = left, j = right;
            double pivot = series.Points[(left + right) / 2].XValue;

            while (i <= j)
            {
                while (series.Points[i].XValue < pivot)
                {
                    i++;
                }

                while (pivot < series.Points[j].XValue)
                {
                    j--;
                }

                // i and j step past the swapped pair so the outer loop ends once they cross; the
                // halves left..j and i..right are then sorted recursively.
                if (i <= j)
                {
                    DataPoint tmp = series.Points[i];
                   
                    series.Points[i++] = series.Points[j];
                    series.Points[j--] = tmp;
                }
            }

            if (left < j)
            {
                QuickSort(series, left, j);
            }

            if (i < right)
            {
                QuickSort(series, i, right);
            }
        }

        /// <summary>
        /// Maps indexes 0 to 6 to the seven configured line colours; any other index, negative or
        /// above 6, returns colour 0.
        /// </summary>
        public static Color GetColorFromGCS(int index, GraphControlSettings gcs)
        {
            switch (index)
            {
                case 0:
                    return gcs.ChartSeriesLineColor0;
                case 1:
                    return gcs.ChartSeriesLineColor1;
                case 2:
                    return gcs.ChartSeriesLineColor2;
                case 3:
                    return gcs.ChartSeriesLineColor3;
                case 4:
                    return gcs.ChartSeriesLineColor4;
                case 5:
                    return gcs.ChartSeriesLineColor5;
                case 6:
                    return gcs.ChartSeriesLineColor6;
                default:
                    return gcs.ChartSeriesLineColor0;
            }
        }

        public static void SetSeriesColor(Series series, int colorIndex, GraphControlSettings gcs)
        {
            // Indexes above 6 wrap modulo 7, e.g. 9 picks colour 2, so series cycle through the
            // seven colours; negative indexes fall to colour 0.
            if (colorIndex > 6)
                colorIndex = colorIndex % 7;
            switch (colorIndex)
            {
                case 0:
                    series.Color = gcs.ChartSeriesLineColor0;
                    break;
                case 1:
                    series.Color = gcs.ChartSeriesLineColor1;
                    break;
                case 2:
                    series.Color = gcs.ChartSeriesLineColor2;
                    break;
                case 3:
                    series.Color = gcs.ChartSeriesLineColor3;
                    break;
                case 4:
                    series.Color = gcs.ChartSeriesLineColor4;
                    break;
                case 5:
                    series.Color = gcs.ChartSeriesLineColor5;
                    break;
                case 6:
                    series.Color = gcs.ChartSeriesLineColor6;
                    break;
                default:
                    series.Color = gcs.ChartSeriesLineColor0;
                    break;
            }
        }

        /// <summary>
        /// Keeps the text after the last backslash, then drops everything from the last dot. For
        /// example, C:\data\flow.csv gives flow and a.b.c gives a.b, while a name whose only dot
        /// comes first, such as .cfg, is returned whole. Forward slashes are not treated as
        /// separators.
        /// </summary>
        public static string GetFileName(string name)
        {
            int lastIndex = name.LastIndexOf("\\");
            if (lastIndex < 0)
                lastIndex = -1;
            string finalName = name.Substring(lastIndex + 1);

            // remove the file extension
            int temp = finalName.LastIndexOf(".");
            if (temp < 0 || temp == 0)
                return finalName;
            else
                return finalName.Substring(0, temp);
        }

        // check to see if the path is valid
        public static bool IsValidPath(string path)
        {
            // Accepts a drive letter with a colon, or a leading backslash, followed either by a
            // single backslash or by segments that each start with a backslash and a non-backslash
            // character, with none of / : * ? < > " | after that. So C:\ and C:\temp\x.txt match,
            // while C: alone and a relative name such as temp do not.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$");
            return reg.IsMatch(path);
        }

        /// <summary>
        /// Asks the user for a file name and saves the chart image there; nothing happens if chart
        /// is null or the dialog is cancelled.
        /// </summary>
        public static void SaveAsImage(Chart chart)
        {
            if (chart == null)
                return;
            SaveFileDialog sdlg = new SaveFileDialog();
            sdlg.OverwritePrompt = true;

            // default the name of the file to the first series, otherwise to the default legend name
            if (chart.Series.Count > 0)
                sdlg.FileName = GetFileName(chart.Series[0].Name);
            else
                sdlg.FileName = chart.Legends["Default"].Name;

            // The default name comes from a series or legend name, which may hold characters a
            // file name cannot, so such names fall back to chartImage.
            if (sdlg.FileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                sdlg.FileName = "chartImage"; //replace invalid file name with a default one

            sdlg.Filter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|EMF-Plus (*.emf)|*.emf|EMF-Dual (*.emf)|*.emf|EMF (*.emf)|*.emf|PNG (*.png)|*.png|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";
            // Filter indexes are 1-based, so 2 preselects JPEG.
            sdlg.FilterIndex = 2;
            sdlg.RestoreDirectory = true;

            if (sdlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The format follows the chosen file's extension. The three EMF entries share
                // .emf, so FilterIndex 3 and 4 pick EmfPlus and EmfDual, and any other .emf choice
                // gives plain Emf. An extension matching none of these keeps Bmp.
                ChartImageFormat format = ChartImageFormat.Bmp;
                if (sdlg.FileName.EndsWith("bmp", StringComparison.OrdinalIgnoreCase))
                {
                    format = ChartImageFormat.Bmp;
                }
                else if (sdlg.FileName.EndsWith("jpg", StringComparison.OrdinalIgnoreCase))
                {
                    format = ChartImageFormat.Jpeg;
                }
                else if (sdlg.FileName.EndsWith("emf", StringComparison.OrdinalIgnoreCase) && sdlg.FilterIndex == 3)
                {
                    format = ChartImageFormat.EmfPlus;
                }
                else if (sdlg.FileName.EndsWith("emf", StringComparison.OrdinalIgnoreCase) && sdlg.FilterIndex == 4)
                {
                    format = ChartImageFormat.EmfDual;
                }
                else if (sdlg.FileName.EndsWith("emf", StringComparison.OrdinalIgnoreCase))
                {
                    format = ChartImageFormat.Emf;                  
                }
                else if (sdlg.FileName.EndsWith("gif", StringComparison.OrdinalIgnoreCase))
                {
                    format = ChartImageFormat.Gif;
                }
                else if (sdlg.FileName.EndsWith("png", StringComparison.OrdinalIgnoreCase))
                {
                    format = ChartImageFormat.Png;  
                }
                else if (sdlg.FileName.EndsWith("tif", StringComparison.OrdinalIgnoreCase))
                {
                    format = ChartImageFormat.Tiff;
                }
                chart.SaveImage(sdlg.FileName, format);
                
            }
        }

        /// <summary>
        /// Sorts the TimeSeries values ascending in place between left and right, using the same
        /// partition scheme as the series QuickSort. Only values move, so each value leaves its
        /// original time slot, and items equal to NullValue are sorted like any other value.
        /// ExceedanceCurve calls it only when the series has items.
        /// </summary>
        public static void QuickSort(TimeSeries ts, int left, int right)
        {
            int i = left, j = right;
            double pivot = ts[(left + right) / 2];

            while (i <= j)
            {
                while (ts[i] < pivot)
                {
                    i++;
                }

                while (pivot < ts[j])
                {
                    j--;
                }

                if (i <= j)
                {
                    double tmp = ts[i];

                    ts[i++] = ts[j];
                    ts[j--] = tmp;
                }
            }

            if (left < j)
            {
                QuickSort(ts, left, j);
            }

            if (i < right)
            {
                QuickSort(ts, i, right);
            }
        }

        /// <summary>
        /// Every time step, and the fallback, yields an empty string, so callers always get an
        /// empty label format.
        /// </summary>
        public static string GetFormattedString(TimeSeries timeseries)
        {
            if (timeseries.timeStep == TimeStep.Annual)
                return "";
            if (timeseries.timeStep == TimeStep.Daily)
                return "";
            if (timeseries.timeStep == TimeStep.FifteenMinutes)
                return "";
            if (timeseries.timeStep == TimeStep.HalfHourly)
                return "";
            if (timeseries.timeStep == TimeStep.Hourly)
                return "";
            if (timeseries.timeStep == TimeStep.Irregular)
                return "";
            if (timeseries.timeStep == TimeStep.Monthly)
                return "";
            if (timeseries.timeStep == TimeStep.SixHourly)
                return "";
            if (timeseries.timeStep == TimeStep.SixMinutes)
                return "";
            if (timeseries.timeStep == TimeStep.ThreeHourly)
                return "";
            if (timeseries.timeStep == TimeStep.TwoHourly)
                return "";
            if (timeseries.timeStep == TimeStep.Weekly)
                return "";
            return "";
        }

        /// <summary>
        /// Picks a .NET custom DateTime format for axis labels by time step. A newline splits date
        /// and time onto two lines; hh with tt is a 12-hour clock with AM/PM, while HH is 24-hour.
        /// Irregular and any unlisted step use dd/MM/yyyy HH:mm.
        /// </summary>
        public static string GetDateTimeFormattedString(TimeSeries timeseries)
        {
            if (timeseries.timeStep == TimeStep.Annual)
                return "yyyy";
            if (timeseries.timeStep == TimeStep.Daily)
                return "dd/MM/yyyy";            
            if (timeseries.timeStep == TimeStep.FifteenMinutes)
                return "dd/MM/yyyy\nhh:mm tt";
            if (timeseries.timeStep == TimeStep.HalfHourly)
                return "dd/MM/yyyy\nhh:mm tt";
            if (timeseries.timeStep == TimeStep.Hourly)
                return "dd/MM/yyyy\nh tt";
            if (timeseries.timeStep == TimeStep.Irregular)
                return "dd/MM/yyyy HH:mm";
            if (timeseries.timeStep == TimeStep.Monthly)
                return "MM/yyyy";
            if (timeseries.timeStep == TimeStep.SixHourly)
                return "dd/MM/yyyy\nh tt";
            if (timeseries.timeStep == TimeStep.SixMinutes)
                return "dd/MM/yyyy\nhh:mm tt";
            if (timeseries.timeStep == TimeStep.ThreeHourly)
                return "dd/MM/yyyy\nh tt";
            if (timeseries.timeStep == TimeStep.TwoHourly)
                return "dd/MM/yyyy\nh tt";
            if (timeseries.timeStep == TimeStep.Weekly)
                return "dd/MM/yyyy";
            return "dd/MM/yyyy HH:mm";
        }

        /// <summary>
        /// Formats one DateTime with the same per-step patterns as the other overload; the two
        /// lists must be changed together to keep axis labels and these strings alike.
        /// </summary>
        public static string GetDateTimeFormattedString(TimeSeries timeseries, DateTime dateTime)
        {
            if (timeseries.timeStep == TimeStep.Annual)
                return dateTime.ToString("yyyy");
            if (timeseries.timeStep == TimeStep.Daily)
                return dateTime.ToString("dd/MM/yyyy");
            if (timeseries.timeStep == TimeStep.FifteenMinutes)
                return dateTime.ToString("dd/MM/yyyy\nhh:mm tt");
            if (timeseries.timeStep == TimeStep.HalfHourly)
                return dateTime.ToString("dd/MM/yyyy\nhh:mm tt");
            if (timeseries.timeStep == TimeStep.Hourly)
                return dateTime.ToString("dd/MM/yyyy\nh tt");
            if (timeseries.timeStep == TimeStep.Irregular)
                return dateTime.ToString("dd/MM/yyyy HH:mm");
            if (timeseries.timeStep == TimeStep.Monthly)
                return dateTime.ToString("MM/yyyy");
            if (timeseries.timeStep == TimeStep.SixHourly)
                return dateTime.ToString("dd/MM/yyyy\nh tt");
            if (timeseries.timeStep == TimeStep.SixMinutes)
                return dateTime.ToString("dd/MM/yyyy\nhh:mm tt");
            if (timeseries.timeStep == TimeStep.ThreeHourly)
                return dateTime.ToString("dd/MM/yyyy\nh tt");
            if (timeseries.timeStep == TimeStep.TwoHourly)
                return dateTime.ToString("dd/MM/yyyy\nh tt");
            if (timeseries.timeStep == TimeStep.Weekly)
                return dateTime.ToString("dd/MM/yyyy");
            return dateTime.ToString("dd/MM/yyyy HH:mm");
        }

        /// <summary>
        /// Returns the TimeSeries tagged on the first enabled series whose Y axis is the given one,
        /// or null if none; disabled series and series without a TimeSeries tag are skipped.
        /// </summary>
        public static TimeSeries GetFirstTimeSeries(Chart chart, AxisType axis)
        {
            TimeSeries returnV = null;
            foreach (Series series in chart.Series)
            {
                if (!series.Enabled) continue;
                if (series.YAxisType == axis && series.Tag is TimeSeries)
                {
                    returnV = (TimeSeries)series.Tag;
                    break;
                }
            }
            return returnV;
        }

        /// <summary>
        /// Uses an exact, case-sensitive name match and returns null if no series has that name.
        /// </summary>
        public static Series GetSeriesFromName(Chart chart, string name)
        {
            foreach (Series s in chart.Series)
            {
                if (s.Name == name) return s;
            }
            return null;
        }

        /// <summary>
        /// Counts series whose Enabled flag is set; disabled series are not counted.
        /// </summary>
        public static int GetEnabledSeriesNumber(Chart chart)
        {
            int returnV = 0;
            foreach (Series series in chart.Series)
            {
                if (series.Enabled)
                    returnV++;
            }
            return returnV;
        }

        /// <summary>
        /// Rebuilds the chart from tsList with each value replaced by its logarithm in newBase,
        /// e.g. 1000 becomes 3 in base 10. All existing series are removed first, so an empty list
        /// leaves the chart empty. Values of zero or below have no logarithm and become NaN gaps.
        /// </summary>
        public static void ReloadLogSeries(Chart chart, double newBase, List<TimeSeries> tsList)
        {
            
            List<TimeSeries> ts = tsList;
            chart.Series.Clear();
            if (ts.Count == 0)
                return;
            for (int i = 0; i < ts.Count; i++)
            {
                TimeSeries temp = ts[i];
                Series series = new Series(GenerateUniqueName(chart, temp.name));
                series.Tag = temp;
                for (int j = 0; j < temp.count(); j++)
                {
                    DateTime dt = temp.timeForItem(j);
                    if (temp[j] > 0)
                    series.Points.AddXY(dt, Math.Log(temp[j],newBase));
                    else
                        series.Points.AddXY(dt, double.NaN);
                }
                // These NaN gaps are styled as in AddTimeSeriesToChart; points stay in item order
                // and are not sorted here, and no chart type or colour is set.
                series.EmptyPointStyle.BorderWidth = 0;
                series.EmptyPointStyle.MarkerStyle = MarkerStyle.None;
                series["EmptyPointValue"] = "Average";
                chart.Series.Add(series);

            }
        }       
     }
}
