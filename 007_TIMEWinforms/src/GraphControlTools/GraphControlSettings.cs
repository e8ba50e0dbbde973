/*
 * Holds chart display options as plain mutable properties, grouped into regions for the X axis, Y
 * axis, chart title, legend, chart area, plot area and series. Each public property is a get/set
 * pair over its own private field, with no validation, conversion or change notification, so
 * whatever a caller writes is exactly what a later reader gets back. No state is shared between
 * properties and no call order is required. A new instance starts with every bool false, every
 * number 0, every string null and every Color equal to Color.Empty until something assigns them.
 */
using System.Drawing;

namespace TIME.Winforms.GraphControlTools
{
    /// <summary>
    /// No constructor is declared, so the implicit public parameterless one is used and every field
    /// keeps its default. Instances are reference objects: handing one to another form or control
    /// shares the same settings, so an edit through either reference is seen by both, and an
    /// independent copy needs a new instance with each property copied.
    /// </summary>
    public class GraphControlSettings
    {
        #region X Axis Setting

        /// <summary>
        /// Nested enum whose members take the values normal = 0, dates = 1 and log = 2 from their
        /// declaration order, so its default value is normal. No property in this class has this
        /// type. The X and Y value styles are stored as three separate bool flags each, and nothing
        /// here converts between those flags and this enum.
        /// </summary>
        public enum AxisValueStyle
        {
            /// <summary>
            /// Reordering or inserting members shifts these implicit integer values, which matters
            /// wherever the enum is cast to or from int or stored as a number.
            /// </summary>
            normal,
            dates,
            log
        }

        /// <summary>
        /// Defaults to false, so a fresh instance reports XaxisVisible as false until a caller sets
        /// it.
        /// </summary>
        private bool xaxis_visible;

        public bool XaxisVisible
        {
            get { return xaxis_visible; }
            set { xaxis_visible = value; }
        }
        /// <summary>
        /// Stored as given. Negative or very large counts are not rejected here, so any bound a
        /// number format needs must be applied by the code that reads this value. The default is 0.
        /// </summary>
        private int xaxis_decimal_points;

        public int XaxisDecimalPoints
        {
            get { return xaxis_decimal_points; }
            set { xaxis_decimal_points = value; }
        }
        private bool xaxis_magl_visible;

        public bool XaxisMaglVisible
        {
            get { return xaxis_magl_visible; }
            set { xaxis_magl_visible = value; }
        }
        /// <summary>
        /// Independent of every interval property. Setting it true does not clear or recompute
        /// XaxisInterval, XaxisMaglInterval or XaxisMiglInterval, so a reader must decide which
        /// value wins.
        /// </summary>
        private bool xaxis_auto_checked;

        public bool XaxisAutoChecked
        {
            get { return xaxis_auto_checked; }
            set { xaxis_auto_checked = value; }
        }
        /// <summary>
        /// Kept as free text rather than a typed value. It is null by default, so a reader that
        /// parses it must handle both null and unrecognised text itself.
        /// </summary>
        private string xaxis_magl_style;

        public string XaxisMaglStyle
        {
            get { return xaxis_magl_style; }
            set { xaxis_magl_style = value; }
        }
        /// <summary>
        /// Color is a value type, so the getter hands back a copy and the default is Color.Empty. A
        /// reader can test IsEmpty to tell an unset color from one that was assigned.
        /// </summary>
        private Color xaxis_magl_color;

        public Color XaxisMaglColor
        {
            get { return xaxis_magl_color; }
            set { xaxis_magl_color = value; }
        }
        /// <summary>
        /// No lower bound is enforced, so 0 (the default) or a negative width is stored unchanged.
        /// </summary>
        private int xaxis_magl_width;

        public int XaxisMaglWidth
        {
            get { return xaxis_magl_width; }
            set { xaxis_magl_width = value; }
        }
        /// <summary>
        /// Unlike XaxisInterval, which is an int, this interval is a double. A fractional step such
        /// as 0.5 fits here, but an explicit cast into the int property truncates it: (int)0.5
        /// becomes 0.
        /// </summary>
        private double xaxis_magl_interval;

        public double XaxisMaglInterval
        {
            get { return xaxis_magl_interval; }
            set { xaxis_magl_interval = value; }
        }
        /// <summary>
        /// The Migl group mirrors the Magl group field for field (visible, style, color, width,
        /// interval, offset, offset type, type). Each group has its own storage, so setting one
        /// group leaves the other untouched.
        /// </summary>
        private bool xaxis_migl_visible;

        public bool XaxisMiglVisible
        {
            get { return xaxis_migl_visible; }
            set { xaxis_migl_visible = value; }
        }
        private string xaxis_migl_style;

        public string XaxisMiglStyle
        {
            get { return xaxis_migl_style; }
            set { xaxis_migl_style = value; }
        }
        private Color xaxis_migl_color;

        public Color XaxisMiglColor
        {
            get { return xaxis_migl_color; }
            set { xaxis_migl_color = value; }
        }
        private int xaxis_migl_width;

        public int XaxisMiglWidth
        {
            get { return xaxis_migl_width; }
            set { xaxis_migl_width = value; }
        }
        /// <summary>
        /// Also a double, independent of XaxisMaglInterval. Nothing checks how the two intervals
        /// relate, so any value can be stored in either.
        /// </summary>
        private double xaxis_migl_interval;

        public double XaxisMiglInterval
        {
            get { return xaxis_migl_interval; }
            set { xaxis_migl_interval = value; }
        }
        /// <summary>
        /// Independent of XaxisTitleText. The flag can be true while the text is still null, so a
        /// reader that shows the title should allow for missing text.
        /// </summary>
        private bool xaxis_title_visible;

        public bool XaxisTitleVisible
        {
            get { return xaxis_title_visible; }
            set { xaxis_title_visible = value; }
        }
        private string xaxis_title_text;

        public string XaxisTitleText
        {
            get { return xaxis_title_text; }
            set { xaxis_title_text = value; }
        }
        /// <summary>
        /// Holds the font only as a string. Its size, italic, bold and underline parts live in
        /// separate properties, so a reader that needs a usable font has to combine all five values
        /// itself.
        /// </summary>
        private string xaxis_title_font;

        public string XaxisTitleFont
        {
            get { return xaxis_title_font; }
            set { xaxis_title_font = value; }
        }
        private Color xaxis_title_font_color;

        public Color XaxisTitleFontColor
        {
            get { return xaxis_title_font_color; }
            set { xaxis_title_font_color = value; }
        }

        /// <summary>
        /// Defaults to 0. A reader that builds a System.Drawing.Font from it must replace that
        /// value first, because the Font constructor rejects sizes of zero or less with an
        /// ArgumentException.
        /// </summary>
        private int xaxis_title_font_size;

        public int XaxisTitleFontSize
        {
            get { return xaxis_title_font_size; }
            set { xaxis_title_font_size = value; }
        }

        /// <summary>
        /// Italic, bold and underline are three independent flags rather than one FontStyle.
        /// Mapping them means OR-ing the matching flags: bold and underline both true give
        /// FontStyle.Bold | FontStyle.Underline, and all three false give Regular.
        /// </summary>
        private bool xaxis_title_font_italic;

        public bool XaxisTitleFontItalic
        {
            get { return xaxis_title_font_italic; }
            set { xaxis_title_font_italic = value; }
        }

        private bool xaxis_title_font_bold;

        public bool XaxisTitleFontBold
        {
            get { return xaxis_title_font_bold; }
            set { xaxis_title_font_bold = value; }
        }
        private bool xaxis_title_font_underline;

        public bool XaxisTitleFontUnderline
        {
            get { return xaxis_title_font_underline; }
            set { xaxis_title_font_underline = value; }
        }
        /// <summary>
        /// The date, normal and log flags are stored separately, and nothing here keeps exactly one
        /// of them true. All three can be true at once, and all three are false on a new instance,
        /// so a reader must choose a precedence and handle the none-set case.
        /// </summary>
        private bool xaxis_value_date_check;

        public bool XaxisValueDateCheck
        {
            get { return xaxis_value_date_check; }
            set { xaxis_value_date_check = value; }
        }
        private bool xaxis_value_normal_check;

        public bool XaxisValueNormalCheck
        {
            get { return xaxis_value_normal_check; }
            set { xaxis_value_normal_check = value; }
        }
        private bool xaxis_value_log_check;

        public bool XaxisValueLogCheck
        {
            get { return xaxis_value_log_check; }
            set { xaxis_value_log_check = value; }
        }
        /// <summary>
        /// The int offset and its string unit in XaxisMaglOffsetType are set independently. A value
        /// such as 5 has no meaning here until the reader pairs it with that type text.
        /// </summary>
        private int xaxis_magl_offset;

        public int XaxisMaglOffset
        {
            get { return xaxis_magl_offset; }
            set { xaxis_magl_offset = value; }
        }
        private int xaxis_migl_offset;

        public int XaxisMiglOffset
        {
            get { return xaxis_migl_offset; }
            set { xaxis_migl_offset = value; }
        }
        /// <summary>
        /// Null by default, like every string here. A reader must handle a Migl offset that has a
        /// number but no type.
        /// </summary>
        private string xaxis_migl_offset_type;

        public string XaxisMiglOffsetType
        {
            get { return xaxis_migl_offset_type; }
            set { xaxis_migl_offset_type = value; }
        }
        private string xaxis_magl_offset_type;

        public string XaxisMaglOffsetType
        {
            get { return xaxis_magl_offset_type; }
            set { xaxis_magl_offset_type = value; }
        }

        /// <summary>
        /// The two grid-line type strings are separate from the axis-level XaxisIntervalType and
        /// XaxisOffsetType below. Setting one does not update the other.
        /// </summary>
        private string xaxis_migl_type;

        public string XaxisMiglType
        {
            get { return xaxis_migl_type; }
            set { xaxis_migl_type = value; }
        }
        private string xaxis_magl_type;

        public string XaxisMaglType
        {
            get { return xaxis_magl_type; }
            set { xaxis_magl_type = value; }
        }
        /// <summary>
        /// Axis-level offset type, paired by name with XaxisOffset but not tied to it by any code
        /// in this class.
        /// </summary>
        private string xaxis_offset_type;

        public string XaxisOffsetType
        {
            get { return xaxis_offset_type; }
            set { xaxis_offset_type = value; }
        }
        private string xaxis_interval_type;

        public string XaxisIntervalType
        {
            get { return xaxis_interval_type; }
            set { xaxis_interval_type = value; }
        }
        /// <summary>
        /// Axis-level interval stored as an int, separate from the double Magl and Migl intervals.
        /// A value set here is not copied into them.
        /// </summary>
        private int xaxis_interval;

        public int XaxisInterval
        {
            get { return xaxis_interval; }
            set { xaxis_interval = value; }
        }
        /// <summary>
        /// Defaults to 0, and negative offsets are accepted as they are.
        /// </summary>
        private int xaxis_offset;

        public int XaxisOffset
        {
            get { return xaxis_offset; }
            set { xaxis_offset = value; }
        }

        #endregion

	#region Y Axis Setting

        /// <summary>
        /// The Y group mirrors the X group in its visibility, grid-line, title and value-style
        /// properties. It has no auto flag, no offsets and none of the offset, interval or
        /// grid-line type strings, but adds a log base, min, max and auto ticks.
        /// </summary>
        private bool yaxis_visible;

        public bool YaxisVisible
        {
            get { return yaxis_visible; }
            set { yaxis_visible = value; }
        }
        private int yaxis_decimal_points;

        public int YaxisDecimalPoints
        {
            get { return yaxis_decimal_points; }
            set { yaxis_decimal_points = value; }
        }
        private bool yaxis_magl_visible;

        public bool YaxisMaglVisible
        {
            get { return yaxis_magl_visible; }
            set { yaxis_magl_visible = value; }
        }
        private string yaxis_magl_style;

        public string YaxisMaglStyle
        {
            get { return yaxis_magl_style; }
            set { yaxis_magl_style = value; }
        }
        private Color yaxis_magl_color;

        public Color YaxisMaglColor
        {
            get { return yaxis_magl_color; }
            set { yaxis_magl_color = value; }
        }
        private int yaxis_magl_width;

        public int YaxisMaglWidth
        {
            get { return yaxis_magl_width; }
            set { yaxis_magl_width = value; }
        }
        /// <summary>
        /// A double, while YaxisInterval further down is an int. The two are stored separately and
        /// never synchronised.
        /// </summary>
        private double yaxis_magl_interval;

        public double YaxisMaglInterval
        {
            get { return yaxis_magl_interval; }
            set { yaxis_magl_interval = value; }
        }
        private bool yaxis_migl_visible;

        public bool YaxisMiglVisible
        {
            get { return yaxis_migl_visible; }
            set { yaxis_migl_visible = value; }
        }
        private string yaxis_migl_style;

        public string YaxisMiglStyle
        {
            get { return yaxis_migl_style; }
            set { yaxis_migl_style = value; }
        }
        private Color yaxis_migl_color;

        public Color YaxisMiglColor
        {
            get { return yaxis_migl_color; }
            set { yaxis_migl_color = value; }
        }
        private int yaxis_migl_width;

        public int YaxisMiglWidth
        {
            get { return yaxis_migl_width; }
            set { yaxis_migl_width = value; }
        }
        private double yaxis_migl_interval;

        public double YaxisMiglInterval
        {
            get { return yaxis_migl_interval; }
            set { yaxis_migl_interval = value; }
        }
        private bool yaxis_title_visible;

        public bool YaxisTitleVisible
        {
            get { return yaxis_title_visible; }
            set { yaxis_title_visible = value; }
        }
        private string yaxis_title_text;

        public string YaxisTitleText
        {
            get { return yaxis_title_text; }
            set { yaxis_title_text = value; }
        }
        /// <summary>
        /// A string font name like its X counterpart, with its size and style flags kept in
        /// separate properties. The default size of 0 must be replaced before a System.Drawing.Font
        /// is built from these values.
        /// </summary>
        private string yaxis_title_font;

        public string YaxisTitleFont
        {
            get { return yaxis_title_font; }
            set { yaxis_title_font = value; }
        }
        private Color yaxis_title_font_color;

        public Color YaxisTitleFontColor
        {
            get { return yaxis_title_font_color; }
            set { yaxis_title_font_color = value; }
        }
        private int yaxis_title_font_size;

        public int YaxisTitleFontSize
        {
            get { return yaxis_title_font_size; }
            set { yaxis_title_font_size = value; }
        }
        private bool yaxis_title_font_italic;

        public bool YaxisTitleFontItalic
        {
            get { return yaxis_title_font_italic; }
            set { yaxis_title_font_italic = value; }
        }

        private bool yaxis_title_font_bold;

        public bool YaxisTitleFontBold
        {
            get { return yaxis_title_font_bold; }
            set { yaxis_title_font_bold = value; }
        }
        private bool yaxis_title_font_underline;

        public bool YaxisTitleFontUnderline
        {
            get { return yaxis_title_font_underline; }
            set { yaxis_title_font_underline = value; }
        }
        /// <summary>
        /// As on the X axis, the three value-style flags are independent and may all be false or
        /// several true. Nothing here links them to AxisValueStyle or to YaxisLogBaseItem.
        /// </summary>
        private bool yaxis_value_date_check;

        public bool YaxisValueDateCheck
        {
            get { return yaxis_value_date_check; }
            set { yaxis_value_date_check = value; }
        }
        private bool yaxis_value_normal_check;

        public bool YaxisValueNormalCheck
        {
            get { return yaxis_value_normal_check; }
            set { yaxis_value_normal_check = value; }
        }
        private bool yaxis_value_log_check;

        public bool YaxisValueLogCheck
        {
            get { return yaxis_value_log_check; }
            set { yaxis_value_log_check = value; }
        }
        /// <summary>
        /// The log base is held as text, so a reader that needs a number must parse it and must
        /// cope with null, the default, and with text that is not a number.
        /// </summary>
        private string yaxis_log_base_item;

        public string YaxisLogBaseItem
        {
            get { return yaxis_log_base_item; }
            set { yaxis_log_base_item = value; }
        }
        /// <summary>
        /// Stored independently of YaxisAutoTicks, so a caller can set both and the reader decides
        /// which one applies.
        /// </summary>
        private int yaxis_interval;

        public int YaxisInterval
        {
            get { return yaxis_interval; }
            set { yaxis_interval = value; }
        }
        /// <summary>
        /// YaxisMin and YaxisMax are plain ints with no ordering check. Setting Min 10 and Max 5
        /// stores both unchanged, and because both default to 0, an unset range is zero-width.
        /// </summary>
        private int yaxis_min;

        public int YaxisMin
        {
            get { return yaxis_min; }
            set { yaxis_min = value; }
        }
        private int yaxis_max;

        public int YaxisMax
        {
            get { return yaxis_max; }
            set { yaxis_max = value; }
        }
        /// <summary>
        /// A plain flag. Turning it on leaves YaxisInterval, YaxisMin and YaxisMax as they were.
        /// </summary>
        private bool yaxis_auto_ticks;

        public bool YaxisAutoTicks
        {
            get { return yaxis_auto_ticks; }
            set { yaxis_auto_ticks = value; }
        }

        #endregion

	#region Chart Title Setting

        /// <summary>
        /// The main title group holds its font as a name, a color and a size only. Unlike the axis
        /// titles it has no italic, bold or underline flags.
        /// </summary>
        private bool chart_title_visible;

        public bool ChartTitleVisible
        {
            get { return chart_title_visible; }
            set { chart_title_visible = value; }
        }
        private string chart_title_text;

        public string ChartTitleText
        {
            get { return chart_title_text; }
            set { chart_title_text = value; }
        }
        private string chart_title_font;

        public string ChartTitleFont
        {
            get { return chart_title_font; }
            set { chart_title_font = value; }
        }
        private Color chart_title_font_color;

        public Color ChartTitleFontColor
        {
            get { return chart_title_font_color; }
            set { chart_title_font_color = value; }
        }
        /// <summary>
        /// Defaults to 0. The same rule holds as for axis title sizes: a positive value is needed
        /// before this size can go into a System.Drawing.Font.
        /// </summary>
        private int chart_title_font_size;

        public int ChartTitleFontSize
        {
            get { return chart_title_font_size; }
            set { chart_title_font_size = value; }
        }
        /// <summary>
        /// Free text, null until assigned.
        /// </summary>
        private string chart_title_tooltip;

        public string ChartTitleTooltip
        {
            get { return chart_title_tooltip; }
            set { chart_title_tooltip = value; }
        }
        /// <summary>
        /// Both back and border colors start as Color.Empty, which a reader can detect with IsEmpty
        /// and treat as unset.
        /// </summary>
        private Color chart_title_back_color;

        public Color ChartTitleBackColor
        {
            get { return chart_title_back_color; }
            set { chart_title_back_color = value; }
        }
        private Color chart_title_border_color;

        public Color ChartTitleBorderColor
        {
            get { return chart_title_border_color; }
            set { chart_title_border_color = value; }
        }
        /// <summary>
        /// The Sec title group has its own visibility flag, independent of ChartTitleVisible.
        /// Nothing here makes one depend on the other, so either title can be on while the other is
        /// off.
        /// </summary>
        private bool chart_title_sec_visible;

        public bool ChartTitleSecVisible
        {
            get { return chart_title_sec_visible; }
            set { chart_title_sec_visible = value; }
        }
        private string chart_title_sec_text;

        public string ChartTitleSecText
        {
            get { return chart_title_sec_text; }
            set { chart_title_sec_text = value; }
        }
        private string chart_title_sec_font;

        public string ChartTitleSecFont
        {
            get { return chart_title_sec_font; }
            set { chart_title_sec_font = value; }
        }
        private Color chart_title_sec_font_color;

        public Color ChartTitleSecFontColor
        {
            get { return chart_title_sec_font_color; }
            set { chart_title_sec_font_color = value; }
        }
        private int chart_title_sec_font_size;

        public int ChartTitleSecFontSize
        {
            get { return chart_title_sec_font_size; }
            set { chart_title_sec_font_size = value; }
        }
        /// <summary>
        /// Alignment and docking are strings. A reader that maps them onto an enum with Enum.Parse
        /// gets ArgumentNullException for the default null and ArgumentException for text that
        /// matches no member.
        /// </summary>
        private string chart_title_sec_alignment;

        public string ChartTitleSecAlignment
        {
            get { return chart_title_sec_alignment; }
            set { chart_title_sec_alignment = value; }
        }
        private string chart_title_sec_docking;

        public string ChartTitleSecDocking
        {
            get { return chart_title_sec_docking; }
            set { chart_title_sec_docking = value; }
        }

        /// <summary>
        /// Plain flag beside the docking text, and not checked against it.
        /// </summary>
        private bool chart_title_sec_dock_inside;

        public bool ChartTitleSecDockInside
        {
            get { return chart_title_sec_dock_inside; }
            set { chart_title_sec_dock_inside = value; }
        }

        #endregion

	#region Chart Legend Setting

        /// <summary>
        /// Legend visibility is separate from ChartLegendTitleVisible, so the legend title flag can
        /// be true while the legend itself is off.
        /// </summary>
        private bool chart_legend_visible;

        public bool ChartLegendVisible
        {
            get { return chart_legend_visible; }
            set { chart_legend_visible = value; }
        }

        /// <summary>
        /// Docking as free text, null by default, with the same parsing concerns as the Sec title
        /// docking.
        /// </summary>
        private string chart_legend_docking;

        public string ChartLegendDocking
        {
            get { return chart_legend_docking; }
            set { chart_legend_docking = value; }
        }
        private bool chart_legend_title_visible;

        public bool ChartLegendTitleVisible
        {
            get { return chart_legend_title_visible; }
            set { chart_legend_title_visible = value; }
        }

        private string chart_legend_title_text;

        public string ChartLegendTitleText
        {
            get { return chart_legend_title_text; }
            set { chart_legend_title_text = value; }
        }
        /// <summary>
        /// Legend title font name, color and size are separate values, and the size starts at 0.
        /// </summary>
        private string chart_legend_title_font;

        public string ChartLegendTitleFont
        {
            get { return chart_legend_title_font; }
            set { chart_legend_title_font = value; }
        }
        private Color chart_legend_title_font_color;

        public Color ChartLegendTitleFontColor
        {
            get { return chart_legend_title_font_color; }
            set { chart_legend_title_font_color = value; }
        }
        private int chart_legend_title_font_size;

        public int ChartLegendTitleFontSize
        {
            get { return chart_legend_title_font_size; }
            set { chart_legend_title_font_size = value; }
        }
        /// <summary>
        /// Two background colors plus gradient and hatch strings describe the legend fill. Nothing
        /// here requires the second color to be set when a gradient is named, and the second color
        /// stays Color.Empty unless assigned.
        /// </summary>
        private Color chart_legend_bg_back_color;

        public Color ChartLegendBGBackColor
        {
            get { return chart_legend_bg_back_color; }
            set { chart_legend_bg_back_color = value; }
        }
        private Color chart_legend_bg_sec_back_color;

        public Color ChartLegendBGSecBackColor
        {
            get { return chart_legend_bg_sec_back_color; }
            set { chart_legend_bg_sec_back_color = value; }
        }
        /// <summary>
        /// Gradient and hatch style are both strings and both may be set at once. Which one takes
        /// effect is left to the reader.
        /// </summary>
        private string chart_legend_gradient;

        public string ChartLegendGradient
        {
            get { return chart_legend_gradient; }
            set { chart_legend_gradient = value; }
        }
        private string chart_legend_hatch_style;

        public string ChartLegendHatchStyle
        {
            get { return chart_legend_hatch_style; }
            set { chart_legend_hatch_style = value; }
        }
        private Color chart_legend_bg_border_color;

        public Color ChartLegendBGBorderColor
        {
            get { return chart_legend_bg_border_color; }
            set { chart_legend_bg_border_color = value; }
        }
        /// <summary>
        /// Border style, size and shadow offset are stored without bounds. A size or offset of 0,
        /// the default, or a negative one is kept as given.
        /// </summary>
        private string chart_legend_border_style;

        public string ChartLegendBorderStyle
        {
            get { return chart_legend_border_style; }
            set { chart_legend_border_style = value; }
        }
        private int chart_legend_border_size;

        public int ChartLegendBorderSize
        {
            get { return chart_legend_border_size; }
            set { chart_legend_border_size = value; }
        }
        private int chart_legend_shadow_offset;

        public int ChartLegendShadowOffset
        {
            get { return chart_legend_shadow_offset; }
            set { chart_legend_shadow_offset = value; }
        }

        #endregion

	#region Chart Area Setting

        /// <summary>
        /// The chart area group has five properties: visibility, two back colors, gradient and
        /// hatch. It has no border properties, unlike the plot area group below.
        /// </summary>
        private bool chart_area_visible;

        public bool ChartAreaVisible
        {
            get { return chart_area_visible; }
            set { chart_area_visible = value; }
        }
        private Color chart_area_back_color;

        public Color ChartAreaBackColor
        {
            get { return chart_area_back_color; }
            set { chart_area_back_color = value; }
        }
        private Color chart_area_sec_back_color;

        public Color ChartAreaSecBackColor
        {
            get { return chart_area_sec_back_color; }
            set { chart_area_sec_back_color = value; }
        }
        /// <summary>
        /// Text is stored unvalidated, null by default, and used alongside ChartAreaSecBackColor
        /// only by whatever code reads it.
        /// </summary>
        private string chart_area_gradient;

        public string ChartAreaGradient
        {
            get { return chart_area_gradient; }
            set { chart_area_gradient = value; }
        }
        private string chart_area_hatch_style;

        public string ChartAreaHatchStyle
        {
            get { return chart_area_hatch_style; }
            set { chart_area_hatch_style = value; }
        }

        #endregion 

        #region Chart Plot Area Setting

        /// <summary>
        /// The plot area repeats the chart area's visibility, fill colors, gradient and hatch
        /// fields with its own storage, then adds border color, style, size and shadow offset.
        /// </summary>
        private bool chart_plot_area_visible;

        public bool ChartPlotAreaVisible
        {
            get { return chart_plot_area_visible; }
            set { chart_plot_area_visible = value; }
        }
        private Color chart_plot_area_back_color;

        public Color ChartPlotAreaBackColor
        {
            get { return chart_plot_area_back_color; }
            set { chart_plot_area_back_color = value; }
        }
        private Color chart_plot_area_sec_back_color;

        public Color ChartPlotAreaSecBackColor
        {
            get { return chart_plot_area_sec_back_color; }
            set { chart_plot_area_sec_back_color = value; }
        }
        private string chart_plot_area_gradient;

        public string ChartPlotAreaGradient
        {
            get { return chart_plot_area_gradient; }
            set { chart_plot_area_gradient = value; }
        }
        private string chart_plot_area_hatch_style;

        public string ChartPlotAreaHatchStyle
        {
            get { return chart_plot_area_hatch_style; }
            set { chart_plot_area_hatch_style = value; }
        }
        private Color chart_plot_area_border_color;

        public Color ChartPlotAreaBorderColor
        {
            get { return chart_plot_area_border_color; }
            set { chart_plot_area_border_color = value; }
        }
        private string chart_plot_area_border_style;

        public string ChartPlotAreaBorderStyle
        {
            get { return chart_plot_area_border_style; }
            set { chart_plot_area_border_style = value; }
        }
        /// <summary>
        /// Int border size with no range check. The default is 0.
        /// </summary>
        private int chart_plot_area_border_size;

        public int ChartPlotAreaBorderSize
        {
            get { return chart_plot_area_border_size; }
            set { chart_plot_area_border_size = value; }
        }
        /// <summary>
        /// Shadow offset is an int with no range check. Negative values are stored as they are.
        /// </summary>
        private int chart_plot_area_border_shadow_offset;

        public int ChartPlotAreaBorderShadowOffset
        {
            get { return chart_plot_area_border_shadow_offset; }
            set { chart_plot_area_border_shadow_offset = value; }
        }

        #endregion

	#region Chart Series Setting

        /// <summary>
        /// Separate from the X axis date flag. Setting this true does not set XaxisValueDateCheck,
        /// and nothing checks that the two agree.
        /// </summary>
        private bool chart_series_is_time_series;

        public bool ChartSeriesIsTimeSeries
        {
            get { return chart_series_is_time_series; }
            set { chart_series_is_time_series = value; }
        }
        private bool chart_series_show_series;

        public bool ChartSeriesShowSeries
        {
            get { return chart_series_show_series; }
            set { chart_series_show_series = value; }
        }
        /// <summary>
        /// Display type as free text. Null on a new instance, so a reader needs a fallback.
        /// </summary>
        private string chart_series_display_type;

        public string ChartSeriesDisplayType
        {
            get { return chart_series_display_type; }
            set { chart_series_display_type = value; }
        }
        /// <summary>
        /// The series colors are seven separate properties, numbered 0 to 6, with no array or
        /// indexer. A reader picking a color by series number must switch on it, for example 3
        /// selects ChartSeriesLineColor3, and no property exists past 6. Each one defaults to
        /// Color.Empty.
        /// </summary>
        private Color chart_series_line_color1;

        public Color ChartSeriesLineColor1
        {
            get { return chart_series_line_color1; }
            set { chart_series_line_color1 = value; }
        }
        private Color chart_series_line_color2;

        public Color ChartSeriesLineColor2
        {
            get { return chart_series_line_color2; }
            set { chart_series_line_color2 = value; }
        }
        private Color chart_series_line_color3;

        public Color ChartSeriesLineColor3
        {
            get { return chart_series_line_color3; }
            set { chart_series_line_color3 = value; }
        }
        private Color chart_series_line_color4;

        public Color ChartSeriesLineColor4
        {
            get { return chart_series_line_color4; }
            set { chart_series_line_color4 = value; }
        }
        private Color chart_series_line_color5;

        public Color ChartSeriesLineColor5
        {
            get { return chart_series_line_color5; }
            set { chart_series_line_color5 = value; }
        }
        private Color chart_series_line_color6;

        public Color ChartSeriesLineColor6
        {
            get { return chart_series_line_color6; }
            set { chart_series_line_color6 = value; }
        }

        /// <summary>
        /// Declared after color 6, which changes nothing for direct property access. Color 0 is an
        /// ordinary property like the other six.
        /// </summary>
        private Color chart_series_line_color0;

        public Color ChartSeriesLineColor0
        {
            get { return chart_series_line_color0; }
            set { chart_series_line_color0 = value; }
        }
        /// <summary>
        /// A single line style and size apply to the whole series group, not one per color.
        /// </summary>
        private string chart_series_line_style;

        public string ChartSeriesLineStyle
        {
            get { return chart_series_line_style; }
            set { chart_series_line_style = value; }
        }
        /// <summary>
        /// Stored as an int with no bounds. The default is 0.
        /// </summary>
        private int chart_series_line_size;

        public int ChartSeriesLineSize
        {
            get { return chart_series_line_size; }
            set { chart_series_line_size = value; }
        }
        private bool chart_series_anti_aliasing;

        public bool ChartSeriesAntiAliasing
        {
            get { return chart_series_anti_aliasing; }
            set { chart_series_anti_aliasing = value; }
        }
        /// <summary>
        /// Marker label and marker tooltip are independent flags, and either can be on without the
        /// other.
        /// </summary>
        private bool chart_series_show_marker_label;

        public bool ChartSeriesShowMarkerLabel
        {
            get { return chart_series_show_marker_label; }
            set { chart_series_show_marker_label = value; }
        }
        private bool chart_series_showmarker_tooltip;

        public bool ChartSeriesShowmarkerTooltip
        {
            get { return chart_series_showmarker_tooltip; }
            set { chart_series_showmarker_tooltip = value; }
        }
        /// <summary>
        /// The marker shape is text and its size an int. The default of null text with size 0 means
        /// both must be set before a reader has a usable marker description.
        /// </summary>
        private string chart_series_marker_shape;

        public string ChartSeriesMarkerShape
        {
            get { return chart_series_marker_shape; }
            set { chart_series_marker_shape = value; }
        }
        private int chart_series_marker_shape_size;

        public int ChartSeriesMarkerShapeSize
        {
            get { return chart_series_marker_shape_size; }
            set { chart_series_marker_shape_size = value; }
        }
        /// <summary>
        /// The fill and border colors both start as Color.Empty, and the border size is a separate
        /// int with no bounds.
        /// </summary>
        private Color chart_series_shape_fill_color;

        public Color ChartSeriesShapeFillColor
        {
            get { return chart_series_shape_fill_color; }
            set { chart_series_shape_fill_color = value; }
        }
        private Color chart_series_shape_border_color;

        public Color ChartSeriesShapeBorderColor
        {
            get { return chart_series_shape_border_color; }
            set { chart_series_shape_border_color = value; }
        }
        private int chart_series_marker_shape_border_size;

        public int ChartSeriesMarkerShapeBorderSize
        {
            get { return chart_series_marker_shape_border_size; }
            set { chart_series_marker_shape_border_size = value; }
        }
        /// <summary>
        /// This flag is stored apart from the Sec axis strings and radio flags that follow. Turning
        /// it off does not clear them, so they keep their last values.
        /// </summary>
        private bool chart_series_allow_secondary_axis;

        public bool ChartSeriesAllowSecondaryAxis
        {
            get { return chart_series_allow_secondary_axis; }
            set { chart_series_allow_secondary_axis = value; }
        }
        /// <summary>
        /// The X and Y Sec strings are free text, independent of each other and of the radio flags.
        /// Both are null on a new instance.
        /// </summary>
        private string chart_series_sec_x_secondary;

        public string ChartSeriesSecXSecondary
        {
            get { return chart_series_sec_x_secondary; }
            set { chart_series_sec_x_secondary = value; }
        }

        private string chart_series_sec_y_secondary;

        public string ChartSeriesSecYSecondary
        {
            get { return chart_series_sec_y_secondary; }
            set { chart_series_sec_y_secondary = value; }
        }
        /// <summary>
        /// Each pair of radio-named flags (X number and date, Y number and log) is two plain bools.
        /// Nothing keeps them mutually exclusive, so both of a pair can be true, or both false as
        /// on a new instance.
        /// </summary>
        private bool chart_series_sec_x_number_radio_chk;

        public bool ChartSeriesSecXNumberRadioChk
        {
            get { return chart_series_sec_x_number_radio_chk; }
            set { chart_series_sec_x_number_radio_chk = value; }
        }
        private bool chart_series_sec_x_date_radio_chk;

        public bool ChartSeriesSecXDateRadioChk
        {
            get { return chart_series_sec_x_date_radio_chk; }
            set { chart_series_sec_x_date_radio_chk = value; }
        }
        private bool chart_series_sec_y_number_radio_chk;

        public bool ChartSeriesSecYNumberRadioChk
        {
            get { return chart_series_sec_y_number_radio_chk; }
            set { chart_series_sec_y_number_radio_chk = value; }
        }
        /// <summary>
        /// Independent of YaxisValueLogCheck. The Sec Y log choice and the main Y axis log choice
        /// are stored separately.
        /// </summary>
        private bool chart_series_sec_y_log_radio_chk;

        public bool ChartSeriesSecYLogRadioChk
        {
            get { return chart_series_sec_y_log_radio_chk; }
            set { chart_series_sec_y_log_radio_chk = value; }
        }
        /// <summary>
        /// A second log base string, separate from YaxisLogBaseItem. A reader needing a number must
        /// parse it and handle null, and setting one base does not change the other.
        /// </summary>
        private string chart_series_sec_y_log_base;

        public string ChartSeriesSecYLogBase
        {
            get { return chart_series_sec_y_log_base; }
            set { chart_series_sec_y_log_base = value; }
        }

        #endregion
    }
}
