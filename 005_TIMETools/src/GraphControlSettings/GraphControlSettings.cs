/*
 * Holds a chart control's display settings as plain get/set properties, grouped into the X axis,
 * primary Y axis, chart titles, legend, chart area, plot area, series and secondary Y axis. The
 * constructor passes the new instance to GraphControlSettingsIO.LoadGraphSettingDefaults before
 * any caller sees it. The class performs no validation or conversion: colours are
 * System.Drawing.Color values, while fonts, styles and dockings are kept as strings whose meaning
 * is left to the code that reads them.
 */
using System.Drawing;
using TIME.Core.Metadata;

namespace TIME.Tools.GraphControlSettings
{
    /// <summary>
    /// Graph Control Settings
    /// This class maintains persistence in loading/saving the specific
    /// settings relating to the Graph Control.
    /// This class also holds common functionality as well.
    /// e.g. the friendly and meta names for the display types.
    /// </summary>
    public class GraphControlSettings
    {
        /// <summary>
        /// Protected, so derived classes can use it; nothing in this class assigns it, so it stays
        /// 0 unless a derived class sets it.
        /// </summary>
        protected int id;

        /// <summary>
        /// Three display modes for axis values. Each axis also has separate Date, Normal and Log
        /// check flags, and this class does not tie those flags to the enum.
        /// </summary>
        public enum AxisValueStyle
        {
            normal,
            dates,
            log
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public GraphControlSettings()
        {
            // Runs during construction, so every new instance starts from the loader's values;
            // properties the loader does not touch keep their type defaults, such as false, 0,
            // null or Color.Empty.
            GraphControlSettingsIO.LoadGraphSettingDefaults(this);
        }

        /// <summary>
        /// The X Axis settings
        /// </summary>

        public bool XaxisVisible { get; set; }
        /// <summary>
        /// Number of decimal places for axis labels; no range is enforced, so a negative value is
        /// stored as given.
        /// </summary>
        public int XaxisDecimalPoints { get; set; }

        /// <summary>
        /// Visibility flag for the Magl group that follows; the Migl group below has the same shape
        /// of style, colour, width and interval.
        /// </summary>
        public bool XaxisMaglVisible { get; set; }
        public bool XaxisAutoChecked { get; set; }
        /// <summary>
        /// The style is kept as a string, not an enum, so any text is accepted here, and its
        /// meaning is decided where the value is read.
        /// </summary>
        public string XaxisMaglStyle { get; set; }
        /// <summary>
        /// An unset Color is Color.Empty, which does not equal any named or ARGB colour, including
        /// Transparent.
        /// </summary>
        public Color XaxisMaglColor { get; set; }
        public int XaxisMaglWidth { get; set; }
        public double XaxisMaglInterval { get; set; }

        public bool XaxisMiglVisible { get; set; }
        public string XaxisMiglStyle { get; set; }
        public Color XaxisMiglColor { get; set; }
        public int XaxisMiglWidth { get; set; }
        public double XaxisMiglInterval { get; set; }

        /// <summary>
        /// Title settings split the font into a name string plus separate size, colour, italic,
        /// bold and underline properties.
        /// </summary>
        public bool XaxisTitleVisible { get; set; }
        public string XaxisTitleText { get; set; }
        public string XaxisTitleFont { get; set; }
        public Color XaxisTitleFontColor { get; set; }
        public int XaxisTitleFontSize { get; set; }
        public bool XaxisTitleFontItalic { get; set; }
        public bool XaxisTitleFontBold { get; set; }
        public bool XaxisTitleFontUnderline { get; set; }

        /// <summary>
        /// These three flags can all be true or all false at once; nothing here keeps exactly one
        /// of them selected.
        /// </summary>
        public bool XaxisValueDateCheck { get; set; }
        public bool XaxisValueNormalCheck { get; set; }
        public bool XaxisValueLogCheck { get; set; }

        /// <summary>
        /// The integer offsets sit beside string OffsetType and Type properties; the class stores
        /// each one independently and does not relate a number to its type text.
        /// </summary>
        public int XaxisMaglOffset { get; set; }
        public int XaxisMiglOffset { get; set; }
        public string XaxisMiglOffsetType { get; set; }
        public string XaxisMaglOffsetType { get; set; }
        public string XaxisMiglType { get; set; }
        public string XaxisMaglType { get; set; }
        public string XaxisOffsetType { get; set; }
        public string XaxisIntervalType { get; set; }
        public int XaxisInterval { get; set; }
        public int XaxisOffset { get; set; }


        /// <summary>
        /// Y Axis Settings
        /// </summary>
        public bool YaxisVisible { get; set; }
        /// <summary>
        /// Y axis settings mirror the X axis ones, but without the offset and interval-type
        /// strings, and add a log base, a numeric range and an automatic tick flag.
        /// </summary>
        public int YaxisDecimalPoints { get; set; }

        public bool YaxisMaglVisible { get; set; }
        public string YaxisMaglStyle { get; set; }
        public Color YaxisMaglColor { get; set; }
        public int YaxisMaglWidth { get; set; }
        public double YaxisMaglInterval { get; set; }

        public bool YaxisMiglVisible { get; set; }
        public string YaxisMiglStyle { get; set; }
        public Color YaxisMiglColor { get; set; }
        public int YaxisMiglWidth { get; set; }
        public double YaxisMiglInterval { get; set; }

        public bool YaxisTitleVisible { get; set; }
        public string YaxisTitleText { get; set; }
        public string YaxisTitleFont { get; set; }
        public Color YaxisTitleFontColor { get; set; }
        public int YaxisTitleFontSize { get; set; }
        public bool YaxisTitleFontItalic { get; set; }
        public bool YaxisTitleFontBold { get; set; }
        public bool YaxisTitleFontUnderline { get; set; }

        public bool YaxisValueDateCheck { get; set; }
        public bool YaxisValueNormalCheck { get; set; }
        public bool YaxisValueLogCheck { get; set; }
        /// <summary>
        /// The log base is held as text, not a number, so parsing is left to the reader.
        /// </summary>
        public string YaxisLogBaseItem { get; set; }


        public int YaxisInterval { get; set; }
        /// <summary>
        /// No check keeps YaxisMin below YaxisMax; both are doubles, so an inverted or equal pair
        /// is stored unchanged.
        /// </summary>
        public double YaxisMin { get; set; }
        public double YaxisMax { get; set; }


        public bool YaxisAutoTicks { get; set; }


        /// <summary>
        /// The Chart Title
        /// </summary>
        public bool ChartTitleVisible { get; set; }
        public string ChartTitleText { get; set; }
        public string ChartTitleFont { get; set; }
        public Color ChartTitleFontColor { get; set; }
        public int ChartTitleFontSize { get; set; }
        public string ChartTitleTooltip { get; set; }
        public Color ChartTitleBackColor { get; set; }
        public Color ChartTitleBorderColor { get; set; }

        public bool ChartTitleSecVisible { get; set; }
        public string ChartTitleSecText { get; set; }
        public string ChartTitleSecFont { get; set; }
        public Color ChartTitleSecFontColor { get; set; }
        public int ChartTitleSecFontSize { get; set; }
        public string ChartTitleSecAlignment { get; set; }
        public string ChartTitleSecDocking { get; set; }
        public bool ChartTitleSecDockInside { get; set; }

        /// <summary>
        /// The Chart Legend
        /// </summary>
        //legend
        public bool ChartLegendVisible { get; set; }
        public string ChartLegendDocking { get; set; }
        public bool ChartLegendTitleVisible { get; set; }
        public string ChartLegendTitleText { get; set; }
        public string ChartLegendTitleFont { get; set; }
        public Color ChartLegendTitleFontColor { get; set; }
        public int ChartLegendTitleFontSize { get; set; }
        public Color ChartLegendBGBackColor { get; set; }
        public Color ChartLegendBGSecBackColor { get; set; }
        public string ChartLegendGradient { get; set; }
        public string ChartLegendHatchStyle { get; set; }
        public Color ChartLegendBGBorderColor { get; set; }
        public string ChartLegendBorderStyle { get; set; }
        public int ChartLegendBorderSize { get; set; }
        public int ChartLegendShadowOffset { get; set; }

        /// <summary>
        /// The Chart Area
        /// </summary>
        //chartArea
        public bool ChartAreaVisible { get; set; }
        /// <summary>
        /// The chart area and the plot area each carry a back colour, a second back colour, a
        /// gradient and a hatch style; only the plot area adds border settings.
        /// </summary>
        public Color ChartAreaBackColor { get; set; }
        public Color ChartAreaSecBackColor { get; set; }
        public string ChartAreaGradient { get; set; }
        public string ChartAreaHatchStyle { get; set; }

        /// <summary>
        /// The Chart Plot Area
        /// </summary>
        //Chart Plot Area Settings
        public bool ChartPlotAreaVisible { get; set; }
        public Color ChartPlotAreaBackColor { get; set; }
        public Color ChartPlotAreaSecBackColor { get; set; }
        public string ChartPlotAreaGradient { get; set; }
        public string ChartPlotAreaHatchStyle { get; set; }
        public Color ChartPlotAreaBorderColor { get; set; }
        public string ChartPlotAreaBorderStyle { get; set; }
        public int ChartPlotAreaBorderSize { get; set; }
        public int ChartPlotAreaBorderShadowOffset { get; set; }


        /// <summary>
        /// The Chart Series Settings
        /// </summary>
        public bool ChartSeriesIsTimeSeries { get; set; }
        public bool ChartSeriesShowSeries { get; set; }
        /// <summary>
        /// The display type is held as a string, and the class does not check it against any list.
        /// </summary>
        public string ChartSeriesDisplayType { get; set; }
        /// <summary>
        /// Seven line colours numbered 0 to 6; number 0 is declared last, after 6, but is an
        /// ordinary property like the rest.
        /// </summary>
        public Color ChartSeriesLineColor1 { get; set; }
        public Color ChartSeriesLineColor2 { get; set; }
        public Color ChartSeriesLineColor3 { get; set; }
        public Color ChartSeriesLineColor4 { get; set; }
        public Color ChartSeriesLineColor5 { get; set; }
        public Color ChartSeriesLineColor6 { get; set; }
        public Color ChartSeriesLineColor0 { get; set; }
        public string ChartSeriesLineStyle { get; set; }
        public int ChartSeriesLineSize { get; set; }
        public bool ChartSeriesAntiAliasing { get; set; }

        //Marker Details
        public bool ChartSeriesShowMarkerLabel { get; set; }
        public bool ChartSeriesShowmarkerTooltip { get; set; }
        /// <summary>
        /// The marker shape name is stored as text, with its size, fill colour, border colour and
        /// border width in the properties that follow.
        /// </summary>
        public string ChartSeriesMarkerShape { get; set; }
        public int ChartSeriesMarkerShapeSize { get; set; }
        public Color ChartSeriesShapeFillColor { get; set; }
        public Color ChartSeriesShapeBorderColor { get; set; }
        public int ChartSeriesMarkerShapeBorderSize { get; set; }

        //Change Axis
        public bool ChartSeriesAllowSecondaryAxis { get; set; }
        /// <summary>
        /// A series' secondary axis choices are strings, with radio-button state flags below; the
        /// flags are independent booleans, so nothing stops two of them being true at once.
        /// </summary>
        public string ChartSeriesSecXSecondary { get; set; }
        public string ChartSeriesSecYSecondary { get; set; }
        public bool ChartSeriesSecXNumberRadioChk { get; set; }
        public bool ChartSeriesSecXDateRadioChk { get; set; }
        public bool ChartSeriesSecYNumberRadioChk { get; set; }
        public bool ChartSeriesSecYLogRadioChk { get; set; }
        public string ChartSeriesSecYLogBase { get; set; }



        /// <summary>
        /// Secondary Y Axis Settings
        /// </summary>
        public int Yaxis2DecimalPoints { get; set; }

        /// <summary>
        /// The secondary Y axis mirrors the primary Y axis property for property, with the Yaxis2
        /// prefix.
        /// </summary>
        public bool Yaxis2Visible { get; set; }
        public bool Yaxis2MaglVisible { get; set; }
        public string Yaxis2MaglStyle { get; set; }
        public Color Yaxis2MaglColor { get; set; }
        public int Yaxis2MaglWidth { get; set; }
        public double Yaxis2MaglInterval { get; set; }

        public bool Yaxis2MiglVisible { get; set; }
        public string Yaxis2MiglStyle { get; set; }
        public Color Yaxis2MiglColor { get; set; }
        public int Yaxis2MiglWidth { get; set; }
        public double Yaxis2MiglInterval { get; set; }

        public bool Yaxis2TitleVisible { get; set; }
        public string Yaxis2TitleText { get; set; }
        public string Yaxis2TitleFont { get; set; }
        public Color Yaxis2TitleFontColor { get; set; }
        public int Yaxis2TitleFontSize { get; set; }
        public bool Yaxis2TitleFontItalic { get; set; }
        public bool Yaxis2TitleFontBold { get; set; }
        public bool Yaxis2TitleFontUnderline { get; set; }

        public bool Yaxis2ValueDateCheck { get; set; }
        public bool Yaxis2ValueNormalCheck { get; set; }
        public bool Yaxis2ValueLogCheck { get; set; }
        public string Yaxis2LogBaseItem { get; set; }

        public int Yaxis2Interval { get; set; }
        /// <summary>
        /// Yaxis2Min and Yaxis2Max are not checked against each other or against the primary Y
        /// range.
        /// </summary>
        public double Yaxis2Min { get; set; }
        public double Yaxis2Max { get; set; }


        public bool Yaxis2AutoTicks { get; set; }

    }//end of class GraphControlSettings
}
