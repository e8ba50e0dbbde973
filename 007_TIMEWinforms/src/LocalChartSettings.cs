/*
 * Holds the chart title, secondary title and axis titles that local editors share through
 * GraphControlEditor.
 */
namespace TIME.Winforms
{
    public class LocalChartSettings
    {
        string _ChartTitle;
        string _ChartSectitle;
        string _XaxisTitle;
        string _YaxisTitle;

        /// <summary>
        /// Starts with placeholder titles so a new chart shows text before any are edited.
        /// </summary>
        public LocalChartSettings()
        {
            this.ChartTitle = "Chart";
            this.ChartSecTitle = "Secondary Title";
            this.XAxisTitle = "Date / Time";
            this.YAxisTitle = "Y - Axis";
        }

        public string ChartTitle
        {
            get { return _ChartTitle; }
            set { _ChartTitle = value; }
        }

        public string ChartSecTitle
        {
            get { return _ChartSectitle; }
            set { _ChartSectitle = value; }
        }

        public string XAxisTitle
        {
            get { return _XaxisTitle; }
            set { _XaxisTitle = value; }
        }

        public string YAxisTitle
        {
            get { return _YaxisTitle; }
            set { _YaxisTitle = value; }
        }
        
    }
}
