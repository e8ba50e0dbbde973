using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;

namespace TIME.Winforms.GraphControlTools
{
    /// <summary>
    /// Class represents a Time Series. Or a list of them
    /// </summary>
    public class DragDropObjectClass
    {
        /// <summary>
        /// The list of series this class represents
        /// </summary>
        public List<Series> SeriesList
        {
            get
            {
                return series;
            }
            set
            {
                series = value;
            }
        }

        List<Series> series = new List<Series>();
    }
}
