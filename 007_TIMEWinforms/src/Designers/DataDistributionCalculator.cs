using System;

namespace TIME.Winforms.Designers
{
    /// <summary>
    /// Works out, on the dialog's worker thread, the distribution of the dialog's data as a
    /// PDFLayer, reporting progress (0 to 100) and the result to the dialog's delegates on the
    /// dialog's own thread. A result ready before the dialog has a window waits for the window.
    /// </summary>
    public class DataDistributionCalculator
    {
        private SelectColorSchemeDialog form;

        public DataDistributionCalculator(SelectColorSchemeDialog form)
        {
            this.form = form;
        }

        public void calculateDistribution()
        {
            double[] values = form.data.noNullValues();
            double min = form.data.Min;
            double max = form.data.Max;
            // one bin per square root of the number of values, up to 100
            double[] frequencies = new double[Math.Max(1, Math.Min(100, (int)Math.Ceiling(Math.Sqrt(values.Length))))];
            for (int i = 0; i < values.Length; i++)
            {
                int bin = max > min ? (int)((values[i] - min) / (max - min) * frequencies.Length) : 0;
                frequencies[Math.Min(bin, frequencies.Length - 1)] += 1.0 / values.Length;
                if (i % 1000 == 0 && form.IsHandleCreated)
                    form.BeginInvoke(form.delegateUpdateProgress, 100.0 * i / values.Length);
            }
            PDFLayer layer = new PDFLayer(min, max, frequencies);
            if (form.IsHandleCreated)
                form.BeginInvoke(form.delegateFinished, layer);
            else
                form.HandleCreated += delegate { form.BeginInvoke(form.delegateFinished, layer); };
        }
    }
}
