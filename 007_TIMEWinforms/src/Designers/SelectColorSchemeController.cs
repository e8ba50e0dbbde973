using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using TIME.Science.Statistics;
using TIME.Visualisation.Colors;

namespace TIME.Winforms.Designers
{
    /// <summary>
    /// The work behind SelectColorSchemeDialog: the colour schemes on offer and the selected one,
    /// classes (DataClass) of the data's values by equal intervals, even samples (quantiles) or
    /// Jenks' natural breaks, and the binned scheme made from the classes.
    /// </summary>
    public class SelectColorSchemeController
    {
        public enum ColorSchemeMode { Gradient, Binned }

        public ColorSchemeMode schemeMode = ColorSchemeMode.Gradient;
        public TIME.Core.Data Data;
        public ColorScheme SelectedColorScheme;
        public ArrayList ColorSchemes = new ArrayList(new ColorScheme[] {
            new ContinuousColorScheme(),
            new ContinuousColorScheme(Color.Blue, Color.Red),
            new ContinuousColorScheme(Color.Yellow, Color.Red),
            new ContinuousColorScheme(Color.AntiqueWhite, Color.SaddleBrown),
            new ContinuousColorScheme(Color.White, Color.Black) });

        public SelectColorSchemeController()
        {
            SelectedColorScheme = (ColorScheme)ColorSchemes[0];
        }

        public IList generateClassesUsingEqualIntervals(int n)
        {
            Interval[] intervals = new EqualIntervalGenerator().createIntervals(Data, n);
            double[] bounds = new double[n + 1];
            bounds[0] = intervals[0].lBound;
            for (int i = 0; i < n; i++)
                bounds[i + 1] = intervals[i].uBound;
            return classesFrom(bounds);
        }

        /// <summary>
        /// n classes holding (about) the same number of values each.
        /// </summary>
        public IList generateClassesUsingEvenSamples(int n)
        {
            double[] marks = new double[n + 1];
            for (int i = 0; i <= n; i++)
                marks[i] = 100.0 * i / n;
            return classesFrom(DataStatistics.percentiles(Data, marks));
        }

        /// <summary>
        /// Jenks' natural breaks: the n classes of the sorted values whose total sum of squared
        /// deviations from their class means is least (Fisher's exact dynamic programme).
        /// </summary>
        public IList generateClassesUsingJenksMethod(int n)
        {
            double[] all = Data.sorted;
            // the search takes time growing with the square of the count: at most 2000 values, evenly sampled
            int step = all.Length / 2000 + 1;
            double[] x = new double[(all.Length + step - 1) / step];
            for (int i = 0; i < x.Length; i++)
                x[i] = all[i * step];
            int m = x.Length;
            double[] s = new double[m + 1], s2 = new double[m + 1];
            for (int i = 0; i < m; i++)
            {
                s[i + 1] = s[i] + x[i];
                s2[i + 1] = s2[i] + x[i] * x[i];
            }
            // cost[k, j]: least total for x[0..j-1] in k classes; start[k, j]: where the last of them starts
            double[,] cost = new double[n + 1, m + 1];
            int[,] start = new int[n + 1, m + 1];
            for (int j = 1; j <= m; j++)
                cost[1, j] = squaredDeviations(s, s2, 0, j);
            for (int k = 2; k <= n; k++)
                for (int j = k; j <= m; j++)
                {
                    cost[k, j] = double.MaxValue;
                    for (int i = k - 1; i < j; i++)
                    {
                        double c = cost[k - 1, i] + squaredDeviations(s, s2, i, j);
                        if (c < cost[k, j])
                        {
                            cost[k, j] = c;
                            start[k, j] = i;
                        }
                    }
                }
            double[] bounds = new double[n + 1];
            bounds[0] = x[0];
            for (int k = n, j = m; k >= 1; j = start[k, j], k--)
                bounds[k] = x[j - 1];
            bounds[n] = all[all.Length - 1];
            return classesFrom(bounds);
        }

        private static double squaredDeviations(double[] s, double[] s2, int from, int to)
        {
            double sum = s[to] - s[from];
            return s2[to] - s2[from] - sum * sum / (to - from);
        }

        private IList classesFrom(double[] bounds)
        {
            ArrayList classes = new ArrayList();
            for (int i = 0; i + 1 < bounds.Length; i++)
            {
                DataClass c = new DataClass();
                c.Data = Data;
                c.Min = bounds[i];
                c.Max = bounds[i + 1];
                classes.Add(c);
            }
            return classes;
        }

        /// <summary>
        /// A scheme of one range per class, in order of upper bound; each class then starts at the
        /// upper bound of the one below it. A range is in the class's colour, or with gradient
        /// runs from the colour of the class below to its own.
        /// </summary>
        public ColorScheme generateColorSchemeFromClasses(IList classes, bool gradient)
        {
            List<DataClass> sorted = new List<DataClass>();
            foreach (DataClass c in classes)
                sorted.Add(c);
            sorted.Sort(delegate(DataClass a, DataClass b) { return a.Max.CompareTo(b.Max); });
            HybridColorScheme scheme = new HybridColorScheme();
            for (int i = 0; i < sorted.Count; i++)
            {
                DataClass c = sorted[i];
                if (i > 0)
                    c.Min = sorted[i - 1].Max;
                Color minColor = gradient && i > 0 ? sorted[i - 1].Color : c.Color;
                scheme.addScheme(new ContinuousColorScheme(minColor, c.Min, c.Color, c.Max));
            }
            return scheme;
        }

        /// <summary>
        /// Draws scheme number index across r, its minimum at the left.
        /// </summary>
        public void renderPreview(int index, Graphics g, Rectangle r)
        {
            ColorScheme cs = (ColorScheme)ColorSchemes[index];
            for (int x = 0; x < r.Width; x++)
                using (Brush b = new SolidBrush(cs.colorFor(x, 0, r.Width - 1)))
                    g.FillRectangle(b, r.X + x, r.Y, 1, r.Height);
            g.DrawRectangle(Pens.Black, r);
        }
    }
}
