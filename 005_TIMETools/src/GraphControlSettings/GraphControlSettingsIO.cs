/*
 * Writes every property of a GraphControlSettings object as attributes of an XML file and reads
 * such files back into the same kind of object. SaveGraphSettings emits a root element with seven
 * children (X-Axis, Y-Axis, Y-Axis-Secondary, Title, Legend, Background, Series). Loading runs
 * LoadGraphSetting, then FillGraphSettings, then SetValueToGraphSettingsClass for each child, and
 * GetColorFromName turns the text that Color.ToString produced back into a Color. When the file is
 * absent or is not well-formed XML, loading falls back to a default settings document embedded in
 * the assembly. Two reflection helpers turn a Type into a "FullName, Assembly" string and resolve
 * such strings back.
 */
namespace TIME.Tools.GraphControlSettings
{
    using System;
    using System.Xml;
    using System.IO;
    using System.Reflection;
    using System.Drawing;

    /// <summary>
    /// Saves and Loads Graph settings.
    /// </summary>
    public static class GraphControlSettingsIO
    {
        /// <summary>
        /// Overwrites fileName with the full contents of gcs. Only deleting the old file and
        /// creating the writer are guarded. If either fails, an error is logged and the method
        /// returns with nothing written, so callers get neither an exception nor a result that
        /// tells them the save did not happen. Exceptions raised after the writer is open are not
        /// caught here and reach the caller.
        /// </summary>
        public static void SaveGraphSettings(string fileName, GraphControlSettings gcs)
        {
            // Declared outside the try so that the writer created inside the guarded block is
            // still in scope for all the writing that follows it.
            XmlTextWriter xw;

            // Catches any exception from the delete or the constructor, such as a locked or
            // read-only file or a directory that does not exist.
            try
            {
                // Once the delete has run, the earlier settings file is gone, even if creating the
                // writer below then fails.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                // With a null encoding, XmlTextWriter writes UTF-8 and leaves the encoding
                // attribute out of the XML declaration.
                xw = new XmlTextWriter(fileName, null);
            }
            catch
            {
                Management.Log.WriteError(null, "Unable to save Chart settings.");
                return;
            }

            // specify formatting
            xw.Formatting = Formatting.Indented;

            // Passing true writes standalone="yes" into the XML declaration. The comment that
            // follows sits before the root element, at document level.
            xw.WriteStartDocument(true);

            // comments for version
            xw.WriteComment("This file maintains the \"Chart Control Setting Defaults\".");

            // The root's name is never checked when loading, because FillGraphSettings only walks
            // its children. The child element names and attribute names below must match the
            // strings tested in SetValueToGraphSettingsClass exactly.
            xw.WriteStartElement("GraphSettingsList");

            #region X-Axis
            //-----------------------------------------
            // X axis
            xw.WriteStartElement("X-Axis");

            //
            // X-axis
            //
            xw.WriteAttributeString("XaxisVisible", gcs.XaxisVisible.ToString());
            // Numbers, bools and colors go through ToString, so bools appear as True or False,
            // while plain string properties are written as they stand.
            xw.WriteAttributeString("XaxisDecimalPoints", gcs.XaxisDecimalPoints.ToString());

            // Attribute lookups on load are case-sensitive. A renamed attribute here is no longer
            // found, and for an attribute the reader treats as required, that makes the load
            // throw.
            xw.WriteAttributeString("XaxisMaglVisible", gcs.XaxisMaglVisible.ToString());
            xw.WriteAttributeString("XaxisMaglStyle", gcs.XaxisMaglStyle);
            // Color.ToString gives "Color [Red]" for a named color and "Color [A=255, R=10, G=20,
            // B=30]" for one built from ARGB values. GetColorFromName accepts both shapes.
            xw.WriteAttributeString("XaxisMaglColor", gcs.XaxisMaglColor.ToString());
            xw.WriteAttributeString("XaxisMaglWidth", gcs.XaxisMaglWidth.ToString());
            xw.WriteAttributeString("XaxisMaglInterval", gcs.XaxisMaglInterval.ToString());

            xw.WriteAttributeString("XaxisMiglVisible", gcs.XaxisMiglVisible.ToString());
            xw.WriteAttributeString("XaxisMiglStyle", gcs.XaxisMiglStyle);
            xw.WriteAttributeString("XaxisMiglColor", gcs.XaxisMiglColor.ToString());
            xw.WriteAttributeString("XaxisMiglWidth", gcs.XaxisMiglWidth.ToString());
            xw.WriteAttributeString("XaxisMiglInterval", gcs.XaxisMiglInterval.ToString());

            xw.WriteAttributeString("XaxisTitleVisible", gcs.XaxisTitleVisible.ToString());
            // Free text such as titles is passed to WriteAttributeString, which escapes quotes,
            // ampersands and angle brackets, so the text reads back unchanged.
            xw.WriteAttributeString("XaxisTitleText", gcs.XaxisTitleText);
            xw.WriteAttributeString("XaxisTitleFont", gcs.XaxisTitleFont);
            xw.WriteAttributeString("XaxisTitleFontColor", gcs.XaxisTitleFontColor.ToString());
            xw.WriteAttributeString("XaxisTitleFontSize", gcs.XaxisTitleFontSize.ToString());
            xw.WriteAttributeString("XaxisTitleFontItalic", gcs.XaxisTitleFontItalic.ToString());
            xw.WriteAttributeString("XaxisTitleFontBold", gcs.XaxisTitleFontBold.ToString());
            xw.WriteAttributeString("XaxisTitleFontUnderline", gcs.XaxisTitleFontUnderline.ToString());

            xw.WriteAttributeString("XaxisValueDateCheck", gcs.XaxisValueDateCheck.ToString());
            xw.WriteAttributeString("XaxisValueLogCheck", gcs.XaxisValueLogCheck.ToString());
            xw.WriteAttributeString("XaxisValueNormalCheck", gcs.XaxisValueNormalCheck.ToString());

            // The four offset and two type attributes are always written here, but the reader
            // treats them as one optional group that is keyed only on XaxisMaglOffset.
            xw.WriteAttributeString("XaxisMaglOffset", gcs.XaxisMaglOffset.ToString());
            xw.WriteAttributeString("XaxisMiglOffset", gcs.XaxisMiglOffset.ToString());
            xw.WriteAttributeString("XaxisMaglType", gcs.XaxisMaglType);
            xw.WriteAttributeString("XaxisMiglType", gcs.XaxisMiglType);
            xw.WriteAttributeString("XaxisMaglOffsetType", gcs.XaxisMaglOffsetType);
            xw.WriteAttributeString("XaxisMiglOffsetType", gcs.XaxisMiglOffsetType);

            // The reader treats these four attributes as another optional group, keyed on
            // XaxisInterval.
            xw.WriteAttributeString("XaxisInterval", gcs.XaxisInterval.ToString());
            xw.WriteAttributeString("XaxisOffset", gcs.XaxisOffset.ToString());
            xw.WriteAttributeString("XaxisIntervalType", gcs.XaxisIntervalType);
            xw.WriteAttributeString("XaxisOffsetType", gcs.XaxisOffsetType);


            // Read back only when present, so a file without it leaves XaxisAutoChecked at
            // whatever value gcs already held.
            xw.WriteAttributeString("XaxisAutoChecked", gcs.XaxisAutoChecked.ToString());

            // Each section is a single empty element, and all of its data sits in attributes, so
            // the reader never looks at child nodes of a section.
            xw.WriteEndElement();

            //-----------------------------------------
            // Y axis
            xw.WriteStartElement("Y-Axis");

            //
            // Y-axis
            //
            xw.WriteAttributeString("YaxisVisible", gcs.YaxisVisible.ToString());
            // The Y-Axis section has the same core attributes as X-Axis, but it adds a log-base
            // item and explicit Min and Max values in place of the offset attributes.
            xw.WriteAttributeString("YaxisDecimalPoints", gcs.YaxisDecimalPoints.ToString());

            xw.WriteAttributeString("YaxisMaglVisible", gcs.YaxisMaglVisible.ToString());
            xw.WriteAttributeString("YaxisMaglStyle", gcs.YaxisMaglStyle);
            xw.WriteAttributeString("YaxisMaglColor", gcs.YaxisMaglColor.ToString());
            xw.WriteAttributeString("YaxisMaglWidth", gcs.YaxisMaglWidth.ToString());
            xw.WriteAttributeString("YaxisMaglInterval", gcs.YaxisMaglInterval.ToString());

            xw.WriteAttributeString("YaxisMiglVisible", gcs.YaxisMiglVisible.ToString());
            xw.WriteAttributeString("YaxisMiglStyle", gcs.YaxisMiglStyle);
            xw.WriteAttributeString("YaxisMiglColor", gcs.YaxisMiglColor.ToString());
            xw.WriteAttributeString("YaxisMiglWidth", gcs.YaxisMiglWidth.ToString());
            xw.WriteAttributeString("YaxisMiglInterval", gcs.YaxisMiglInterval.ToString());

            xw.WriteAttributeString("YaxisTitleVisible", gcs.YaxisTitleVisible.ToString());
            xw.WriteAttributeString("YaxisTitleText", gcs.YaxisTitleText);
            xw.WriteAttributeString("YaxisTitleFont", gcs.YaxisTitleFont);
            xw.WriteAttributeString("YaxisTitleFontColor", gcs.YaxisTitleFontColor.ToString());
            xw.WriteAttributeString("YaxisTitleFontSize", gcs.YaxisTitleFontSize.ToString());
            xw.WriteAttributeString("YaxisTitleFontItalic", gcs.YaxisTitleFontItalic.ToString());
            xw.WriteAttributeString("YaxisTitleFontBold", gcs.YaxisTitleFontBold.ToString());
            xw.WriteAttributeString("YaxisTitleFontUnderline", gcs.YaxisTitleFontUnderline.ToString());

            xw.WriteAttributeString("YaxisValueDateCheck", gcs.YaxisValueDateCheck.ToString());
            xw.WriteAttributeString("YaxisValueLogCheck", gcs.YaxisValueLogCheck.ToString());
            xw.WriteAttributeString("YaxisValueNormalCheck", gcs.YaxisValueNormalCheck.ToString());
            // Stored and read back as a plain string, with no parsing on either side.
            xw.WriteAttributeString("YaxisLogBaseItem", gcs.YaxisLogBaseItem);

            xw.WriteAttributeString("YaxisInterval", gcs.YaxisInterval.ToString());
            // Doubles are written in the current culture's number format, and Double.Parse on load
            // also uses the current culture. A file therefore reads back correctly only under a
            // culture with the same decimal separator.
            xw.WriteAttributeString("YaxisMin", gcs.YaxisMin.ToString());
            xw.WriteAttributeString("YaxisMax", gcs.YaxisMax.ToString());
            xw.WriteAttributeString("YaxisAutoTicks", gcs.YaxisAutoTicks.ToString());

            xw.WriteEndElement();

            //-----------------------------------------
            // Y-axis-2
            xw.WriteStartElement("Y-Axis-Secondary");

            //
            // Y-axis 2
            //
            xw.WriteAttributeString("Yaxis2Visible", gcs.Yaxis2Visible.ToString());
            // The secondary Y axis repeats the Y-Axis attribute set with a Yaxis2 prefix, under
            // its own element name, so the reader's dispatch on element name keeps the two apart.
            xw.WriteAttributeString("Yaxis2DecimalPoints", gcs.Yaxis2DecimalPoints.ToString());

            xw.WriteAttributeString("Yaxis2MaglVisible", gcs.Yaxis2MaglVisible.ToString());
            xw.WriteAttributeString("Yaxis2MaglStyle", gcs.Yaxis2MaglStyle);
            xw.WriteAttributeString("Yaxis2MaglColor", gcs.Yaxis2MaglColor.ToString());
            xw.WriteAttributeString("Yaxis2MaglWidth", gcs.Yaxis2MaglWidth.ToString());
            xw.WriteAttributeString("Yaxis2MaglInterval", gcs.Yaxis2MaglInterval.ToString());

            xw.WriteAttributeString("Yaxis2MiglVisible", gcs.Yaxis2MiglVisible.ToString());
            xw.WriteAttributeString("Yaxis2MiglStyle", gcs.Yaxis2MiglStyle);
            xw.WriteAttributeString("Yaxis2MiglColor", gcs.Yaxis2MiglColor.ToString());
            xw.WriteAttributeString("Yaxis2MiglWidth", gcs.Yaxis2MiglWidth.ToString());
            xw.WriteAttributeString("Yaxis2MiglInterval", gcs.Yaxis2MiglInterval.ToString());

            xw.WriteAttributeString("Yaxis2TitleVisible", gcs.Yaxis2TitleVisible.ToString());
            xw.WriteAttributeString("Yaxis2TitleText", gcs.Yaxis2TitleText);
            xw.WriteAttributeString("Yaxis2TitleFont", gcs.Yaxis2TitleFont);
            xw.WriteAttributeString("Yaxis2TitleFontColor", gcs.Yaxis2TitleFontColor.ToString());
            xw.WriteAttributeString("Yaxis2TitleFontSize", gcs.Yaxis2TitleFontSize.ToString());
            xw.WriteAttributeString("Yaxis2TitleFontItalic", gcs.Yaxis2TitleFontItalic.ToString());
            xw.WriteAttributeString("Yaxis2TitleFontBold", gcs.Yaxis2TitleFontBold.ToString());
            xw.WriteAttributeString("Yaxis2TitleFontUnderline", gcs.Yaxis2TitleFontUnderline.ToString());

            xw.WriteAttributeString("Yaxis2ValueDateCheck", gcs.Yaxis2ValueDateCheck.ToString());
            xw.WriteAttributeString("Yaxis2ValueLogCheck", gcs.Yaxis2ValueLogCheck.ToString());
            xw.WriteAttributeString("Yaxis2ValueNormalCheck", gcs.Yaxis2ValueNormalCheck.ToString());
            xw.WriteAttributeString("Yaxis2LogBaseItem", gcs.Yaxis2LogBaseItem);

            xw.WriteAttributeString("Yaxis2Interval", gcs.Yaxis2Interval.ToString());
            xw.WriteAttributeString("Yaxis2Min", gcs.Yaxis2Min.ToString());
            xw.WriteAttributeString("Yaxis2Max", gcs.Yaxis2Max.ToString());
            xw.WriteAttributeString("Yaxis2AutoTicks", gcs.Yaxis2AutoTicks.ToString());

            xw.WriteEndElement();
            #endregion

            #region Title, Legend, Background, Series
            //
            // Title
            //
            xw.WriteStartElement("Title");
            // Title holds two titles: the main chart title, and a second one whose attributes
            // carry the Sec infix and add alignment, docking and dock-inside settings.
            xw.WriteAttributeString("ChartTitleVisible", gcs.ChartTitleVisible.ToString());
            xw.WriteAttributeString("ChartTitleText", gcs.ChartTitleText);
            xw.WriteAttributeString("ChartTitleFont", gcs.ChartTitleFont);
            xw.WriteAttributeString("ChartTitleFontColor", gcs.ChartTitleFontColor.ToString());
            xw.WriteAttributeString("ChartTitleFontSize", gcs.ChartTitleFontSize.ToString());
            xw.WriteAttributeString("ChartTitleTooltip", gcs.ChartTitleTooltip);
            xw.WriteAttributeString("ChartTitleBackColor", gcs.ChartTitleBackColor.ToString());
            xw.WriteAttributeString("ChartTitleBorderColor", gcs.ChartTitleBorderColor.ToString());

            xw.WriteAttributeString("ChartTitleSecVisible", gcs.ChartTitleSecVisible.ToString());
            xw.WriteAttributeString("ChartTitleSecText", gcs.ChartTitleSecText);
            xw.WriteAttributeString("ChartTitleSecFont", gcs.ChartTitleSecFont);
            xw.WriteAttributeString("ChartTitleSecFontColor", gcs.ChartTitleSecFontColor.ToString());
            xw.WriteAttributeString("ChartTitleSecFontSize", gcs.ChartTitleSecFontSize.ToString());
            xw.WriteAttributeString("ChartTitleSecAlignment", gcs.ChartTitleSecAlignment);
            xw.WriteAttributeString("ChartTitleSecDocking", gcs.ChartTitleSecDocking);
            xw.WriteAttributeString("ChartTitleSecDockInside", gcs.ChartTitleSecDockInside.ToString());
            xw.WriteEndElement();

            //
            // Legend
            //
            xw.WriteStartElement("Legend");
            // Docking, gradient, hatch and border style are stored as strings, so whatever text
            // those properties hold is written and read back without any check here.
            xw.WriteAttributeString("ChartLegendVisible", gcs.ChartLegendVisible.ToString());
            xw.WriteAttributeString("ChartLegendDocking", gcs.ChartLegendDocking);

            xw.WriteAttributeString("ChartLegendTitleVisible", gcs.ChartLegendTitleVisible.ToString());
            xw.WriteAttributeString("ChartLegendTitleText", gcs.ChartLegendTitleText);
            xw.WriteAttributeString("ChartLegendTitleFont", gcs.ChartLegendTitleFont);
            xw.WriteAttributeString("ChartLegendTitleFontColor", gcs.ChartLegendTitleFontColor.ToString());
            xw.WriteAttributeString("ChartLegendTitleFontSize", gcs.ChartLegendTitleFontSize.ToString());

            xw.WriteAttributeString("ChartLegendBGBackColor", gcs.ChartLegendBGBackColor.ToString());
            xw.WriteAttributeString("ChartLegendBGSecBackColor", gcs.ChartLegendBGSecBackColor.ToString());
            xw.WriteAttributeString("ChartLegendGradient", gcs.ChartLegendGradient);
            xw.WriteAttributeString("ChartLegendHatchStyle", gcs.ChartLegendHatchStyle);
            xw.WriteAttributeString("ChartLegendBGBorderColor", gcs.ChartLegendBGBorderColor.ToString());
            xw.WriteAttributeString("ChartLegendBorderStyle", gcs.ChartLegendBorderStyle);
            xw.WriteAttributeString("ChartLegendBorderSize", gcs.ChartLegendBorderSize.ToString());
            xw.WriteAttributeString("ChartLegendShadowOffset", gcs.ChartLegendShadowOffset.ToString());
            xw.WriteEndElement();

            //
            // Background
            //
            xw.WriteStartElement("Background");
            // Background covers two areas, the outer chart area and the plot area. Each has a back
            // color, a secondary back color, and gradient and hatch strings, and the plot area
            // adds border settings.
            xw.WriteAttributeString("ChartAreaVisible", gcs.ChartAreaVisible.ToString());
            xw.WriteAttributeString("ChartAreaBackColor", gcs.ChartAreaBackColor.ToString());
            xw.WriteAttributeString("ChartAreaSecBackColor", gcs.ChartAreaSecBackColor.ToString());
            xw.WriteAttributeString("ChartAreaGradient", gcs.ChartAreaGradient);
            xw.WriteAttributeString("ChartAreaHatchStyle", gcs.ChartAreaHatchStyle);

            xw.WriteAttributeString("ChartPlotAreaVisible", gcs.ChartPlotAreaVisible.ToString());
            xw.WriteAttributeString("ChartPlotAreaBackColor", gcs.ChartPlotAreaBackColor.ToString());
            xw.WriteAttributeString("ChartPlotAreaSecBackColor", gcs.ChartPlotAreaSecBackColor.ToString());
            xw.WriteAttributeString("ChartPlotAreaGradient", gcs.ChartPlotAreaGradient);
            xw.WriteAttributeString("ChartPlotAreaHatchStyle", gcs.ChartPlotAreaHatchStyle);
            xw.WriteAttributeString("ChartPlotAreaBorderColor", gcs.ChartPlotAreaBorderColor.ToString());
            xw.WriteAttributeString("ChartPlotAreaBorderStyle", gcs.ChartPlotAreaBorderStyle);
            xw.WriteAttributeString("ChartPlotAreaBorderSize", gcs.ChartPlotAreaBorderSize.ToString());
            xw.WriteAttributeString("ChartPlotAreaBorderShadowOffset", gcs.ChartPlotAreaBorderShadowOffset.ToString());

            xw.WriteEndElement();

            //
            // Series
            //
            xw.WriteStartElement("Series");
            // Series holds the shared series look, including seven line colors indexed 0 to 6,
            // plus the marker and secondary-axis options.
            xw.WriteAttributeString("ChartSeriesShowSeries", gcs.ChartSeriesShowSeries.ToString());
            xw.WriteAttributeString("ChartSeriesDisplayType", gcs.ChartSeriesDisplayType);
            xw.WriteAttributeString("ChartSeriesLineColor0", gcs.ChartSeriesLineColor0.ToString());
            xw.WriteAttributeString("ChartSeriesLineColor1", gcs.ChartSeriesLineColor1.ToString());
            xw.WriteAttributeString("ChartSeriesLineColor2", gcs.ChartSeriesLineColor2.ToString());
            xw.WriteAttributeString("ChartSeriesLineColor3", gcs.ChartSeriesLineColor3.ToString());
            xw.WriteAttributeString("ChartSeriesLineColor4", gcs.ChartSeriesLineColor4.ToString());
            xw.WriteAttributeString("ChartSeriesLineColor5", gcs.ChartSeriesLineColor5.ToString());
            xw.WriteAttributeString("ChartSeriesLineColor6", gcs.ChartSeriesLineColor6.ToString());
            xw.WriteAttributeString("ChartSeriesLineStyle", gcs.ChartSeriesLineStyle);
            xw.WriteAttributeString("ChartSeriesLineSize", gcs.ChartSeriesLineSize.ToString());
            xw.WriteAttributeString("ChartSeriesAntiAliasing", gcs.ChartSeriesAntiAliasing.ToString());
            xw.WriteAttributeString("ChartSeriesShowMarkerLabel", gcs.ChartSeriesShowMarkerLabel.ToString());
            xw.WriteAttributeString("ChartSeriesShowmarkerTooltip", gcs.ChartSeriesShowmarkerTooltip.ToString());
            xw.WriteAttributeString("ChartSeriesMarkerShape", gcs.ChartSeriesMarkerShape);
            xw.WriteAttributeString("ChartSeriesMarkerShapeSize", gcs.ChartSeriesMarkerShapeSize.ToString());
            xw.WriteAttributeString("ChartSeriesShapeFillColor", gcs.ChartSeriesShapeFillColor.ToString());
            xw.WriteAttributeString("ChartSeriesShapeBorderColor", gcs.ChartSeriesShapeBorderColor.ToString());
            xw.WriteAttributeString("ChartSeriesMarkerShapeBorderSize", gcs.ChartSeriesMarkerShapeBorderSize.ToString());
            // Every attribute from here to the end of Series is optional on load. Each one either
            // falls back to a fixed default or keeps the value gcs already held.
            xw.WriteAttributeString("ChartSeriesIsTimeSeries", gcs.ChartSeriesIsTimeSeries.ToString());
            xw.WriteAttributeString("ChartSeriesAllowSecondaryAxis", gcs.ChartSeriesAllowSecondaryAxis.ToString());
            xw.WriteAttributeString("ChartSeriesSecXSecondary", gcs.ChartSeriesSecXSecondary.ToString());
            xw.WriteAttributeString("ChartSeriesSecYSecondary", gcs.ChartSeriesSecYSecondary);
            xw.WriteAttributeString("ChartSeriesSecXNumberRadioChk", gcs.ChartSeriesSecXNumberRadioChk.ToString());
            xw.WriteAttributeString("ChartSeriesSecXDateRadioChk", gcs.ChartSeriesSecXDateRadioChk.ToString());
            xw.WriteAttributeString("ChartSeriesSecYNumberRadioChk", gcs.ChartSeriesSecYNumberRadioChk.ToString());
            xw.WriteAttributeString("ChartSeriesSecYLogRadioChk", gcs.ChartSeriesSecYLogRadioChk.ToString());
            xw.WriteAttributeString("ChartSeriesSecYLogBase", gcs.ChartSeriesSecYLogBase.ToString());
            xw.WriteEndElement();
            #endregion

            // Closes the root. WriteEndDocument then closes anything still open and ends the
            // document.
            xw.WriteEndElement();
            xw.WriteEndDocument();
            // Flush pushes the buffered text to the file, and Close releases the file handle, so
            // the next save can delete the file.
            xw.Flush();
            xw.Close();
        }

        /// <summary>
        /// This fills the graph settings.
        /// </summary>
        /// <param name="doc">xml doc obtained from the embedded settings file - or the XML file specified.</param>
        private static void FillGraphSettings(XmlDocument doc, GraphControlSettings gcs)
        {
            // A null document leaves gcs unchanged and logs nothing.
            if (doc == null)
            {
                return;
            }

            // Only direct children of the root are visited. The comment written by
            // SaveGraphSettings sits before the root, so it is not among them. Children are
            // handled in file order, so a later element with the same name overwrites values set
            // by an earlier one.
            XmlNodeList nl = doc.DocumentElement.ChildNodes;
            foreach (XmlNode n in nl)
            {
                // An exception from any child stops the loop and propagates. Properties taken from
                // earlier children, and from earlier attributes of the failing child, stay
                // assigned.
                SetValueToGraphSettingsClass(n, gcs);
            }
        }

        /// <summary>
        /// Turns the text produced by Color.ToString back into a Color. Text containing both "A="
        /// and "R=" is read as ARGB, where each component is the digits between its marker and the
        /// next comma, or the closing bracket for B. For "Color [A=255, R=10, G=20, B=30]", A sits
        /// at index 7, so strA is the three characters from index 9, "255", and the result is
        /// FromArgb(255, 10, 20, 30). Any other text has its part between the first "[" and "]"
        /// passed to Color.FromName, so "Color [Red]" yields Red.
        /// </summary>
        public static Color GetColorFromName(string name)
        {
            // Starts as the default struct value, which both branches below replace.
            Color color = new Color();

            // Both markers must appear after the first character. Text from Color.ToString starts
            // with "Color [", so its markers do.
            if (name.IndexOf("A=") > 0 && name.IndexOf("R=") > 0)
            {
                int indexA = name.IndexOf("A=");
                int indexR = name.IndexOf("R=");
                int indexG = name.IndexOf("G=");
                int indexB = name.IndexOf("B=");

                // The length for A is measured to the first comma in the whole string, so this
                // relies on A being the first component, which is where Color.ToString puts it.
                string strA = name.Substring(indexA + 2, (name.IndexOf(",") - indexA - 2));
                string strR = name.Substring(indexR + 2, (name.IndexOf(",", indexR) - 2 - indexR));
                string strG = name.Substring(indexG + 2, (name.IndexOf(",", indexG) - 2 - indexG));
                // B is the last component, so its digits end at the closing bracket instead of a
                // comma.
                string strB = name.Substring(indexB + 2, (name.IndexOf("]", indexB) - 2 - indexB));

                // int.Parse throws on text that is not an integer, and Color.FromArgb throws for a
                // component outside 0 to 255. Neither exception is caught here, so both reach
                // SetValueToGraphSettingsClass and its callers.
                int intA = int.Parse(strA);
                int intR = int.Parse(strR);
                int intG = int.Parse(strG);
                int intB = int.Parse(strB);

                color = Color.FromArgb(intA, intR, intG, intB);
            }
            else
            {
                // When the text has neither bracket, both IndexOf calls return -1, the computed
                // length is -1, and Substring throws.
                string colorName = name.Substring(name.IndexOf("[") + 1, (name.IndexOf("]") - name.IndexOf("[") - 1));
                // A name FromName does not recognise raises no error here. FromName returns a
                // color whose ARGB components are all zero.
                color = Color.FromName(colorName);
            }
            
            return color;
        }

        /// <summary>
        /// Copies the attributes of one section element into gcs, choosing the branch by the
        /// element's local name; a node with any other name is ignored. Attributes read outside an
        /// if-null guard are required: when one is missing, GetNamedItem returns null and the
        /// .Value access throws, and unparsable text makes the Parse call throw. Guarded attributes
        /// with no else branch keep what gcs held before, so the result depends on gcs's prior
        /// state. The Series branch instead supplies fixed defaults.
        /// </summary>
        public static void SetValueToGraphSettingsClass(XmlNode node, GraphControlSettings gcs)
        {
            // One scratch variable holds each parsed color before it is assigned to its property.
            Color defcolor = new Color();

            if (node.LocalName == "X-Axis")
            {
                // bool.Parse accepts True and False in any letter case, so it matches the text the
                // writer's ToString produced.
                gcs.XaxisVisible = bool.Parse(node.Attributes.GetNamedItem("XaxisVisible").Value);
                gcs.XaxisDecimalPoints = int.Parse(node.Attributes.GetNamedItem("XaxisDecimalPoints").Value);

                gcs.XaxisMaglStyle = node.Attributes.GetNamedItem("XaxisMaglStyle").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("XaxisMaglColor").Value);
                gcs.XaxisMaglColor = defcolor;
                gcs.XaxisMaglVisible = bool.Parse(node.Attributes.GetNamedItem("XaxisMaglVisible").Value);
                gcs.XaxisMaglWidth = int.Parse(node.Attributes.GetNamedItem("XaxisMaglWidth").Value);
                gcs.XaxisMaglInterval = int.Parse(node.Attributes.GetNamedItem("XaxisMaglInterval").Value);

                gcs.XaxisMiglVisible = bool.Parse(node.Attributes.GetNamedItem("XaxisMiglVisible").Value);
                gcs.XaxisMiglStyle = node.Attributes.GetNamedItem("XaxisMiglStyle").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("XaxisMiglColor").Value);
                gcs.XaxisMiglColor = defcolor;
                gcs.XaxisMiglWidth = int.Parse(node.Attributes.GetNamedItem("XaxisMiglWidth").Value);
                gcs.XaxisMiglInterval = int.Parse(node.Attributes.GetNamedItem("XaxisMiglInterval").Value);

                gcs.XaxisTitleVisible = bool.Parse(node.Attributes.GetNamedItem("XaxisTitleVisible").Value);
                gcs.XaxisTitleText = node.Attributes.GetNamedItem("XaxisTitleText").Value;
                gcs.XaxisTitleFont = node.Attributes.GetNamedItem("XaxisTitleFont").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("XaxisTitleFontColor").Value);
                gcs.XaxisTitleFontColor = defcolor;
                gcs.XaxisTitleFontSize = int.Parse(node.Attributes.GetNamedItem("XaxisTitleFontSize").Value);
                gcs.XaxisTitleFontItalic = bool.Parse(node.Attributes.GetNamedItem("XaxisTitleFontItalic").Value);
                gcs.XaxisTitleFontBold = bool.Parse(node.Attributes.GetNamedItem("XaxisTitleFontBold").Value);
                gcs.XaxisTitleFontUnderline = bool.Parse(node.Attributes.GetNamedItem("XaxisTitleFontUnderline").Value);

                gcs.XaxisValueDateCheck = bool.Parse(node.Attributes.GetNamedItem("XaxisValueDateCheck").Value);
                gcs.XaxisValueLogCheck = bool.Parse(node.Attributes.GetNamedItem("XaxisValueLogCheck").Value);
                gcs.XaxisValueNormalCheck = bool.Parse(node.Attributes.GetNamedItem("XaxisValueNormalCheck").Value);

                // Only this one attribute is checked here, and it is set independently of the two
                // groups below.
                if (node.Attributes.GetNamedItem("XaxisAutoChecked") != null)
                {
                    gcs.XaxisAutoChecked = bool.Parse(node.Attributes.GetNamedItem("XaxisAutoChecked").Value);
                }
                // The presence of XaxisMaglOffset stands for the whole group of six. Once it
                // exists, the other five are read without checks and must also be present.
                if (node.Attributes.GetNamedItem("XaxisMaglOffset") != null)
                {
                    gcs.XaxisMaglOffset = Int32.Parse(node.Attributes.GetNamedItem("XaxisMaglOffset").Value);
                    gcs.XaxisMiglOffset = Int32.Parse(node.Attributes.GetNamedItem("XaxisMiglOffset").Value);
                    gcs.XaxisMaglType = node.Attributes.GetNamedItem("XaxisMaglType").Value;
                    gcs.XaxisMiglType = node.Attributes.GetNamedItem("XaxisMiglType").Value;
                    gcs.XaxisMaglOffsetType = node.Attributes.GetNamedItem("XaxisMaglOffsetType").Value;
                    gcs.XaxisMiglOffsetType = node.Attributes.GetNamedItem("XaxisMiglOffsetType").Value;
                }
                // The interval group works the same way: when XaxisInterval is present,
                // XaxisOffset, XaxisIntervalType and XaxisOffsetType must be present too.
                if (node.Attributes.GetNamedItem("XaxisInterval") != null)
                {
                    gcs.XaxisInterval = Int32.Parse(node.Attributes.GetNamedItem("XaxisInterval").Value);
                    gcs.XaxisOffset = Int32.Parse(node.Attributes.GetNamedItem("XaxisOffset").Value);
                    gcs.XaxisIntervalType = node.Attributes.GetNamedItem("XaxisIntervalType").Value;
                    gcs.XaxisOffsetType = node.Attributes.GetNamedItem("XaxisOffsetType").Value;
                }
            }
            else if (node.LocalName == "Y-Axis")
            {
                // The Y-Axis branch requires the same core attributes as X-Axis, and
                // YaxisLogBaseItem is also required.
                gcs.YaxisVisible = bool.Parse(node.Attributes.GetNamedItem("YaxisVisible").Value);
                gcs.YaxisDecimalPoints = int.Parse(node.Attributes.GetNamedItem("YaxisDecimalPoints").Value);

                gcs.YaxisMaglStyle = node.Attributes.GetNamedItem("YaxisMaglStyle").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("YaxisMaglColor").Value);
                gcs.YaxisMaglColor = defcolor;
                gcs.YaxisMaglVisible = bool.Parse(node.Attributes.GetNamedItem("YaxisMaglVisible").Value);
                gcs.YaxisMaglWidth = int.Parse(node.Attributes.GetNamedItem("YaxisMaglWidth").Value);
                gcs.YaxisMaglInterval = int.Parse(node.Attributes.GetNamedItem("YaxisMaglInterval").Value);

                gcs.YaxisMiglVisible = bool.Parse(node.Attributes.GetNamedItem("YaxisMiglVisible").Value);
                gcs.YaxisMiglStyle = node.Attributes.GetNamedItem("YaxisMiglStyle").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("YaxisMiglColor").Value);
                gcs.YaxisMiglColor = defcolor;
                gcs.YaxisMiglWidth = int.Parse(node.Attributes.GetNamedItem("YaxisMiglWidth").Value);
                gcs.YaxisMiglInterval = int.Parse(node.Attributes.GetNamedItem("YaxisMiglInterval").Value);

                gcs.YaxisTitleVisible = bool.Parse(node.Attributes.GetNamedItem("YaxisTitleVisible").Value);
                gcs.YaxisTitleText = node.Attributes.GetNamedItem("YaxisTitleText").Value;
                gcs.YaxisTitleFont = node.Attributes.GetNamedItem("YaxisTitleFont").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("YaxisTitleFontColor").Value);
                gcs.YaxisTitleFontColor = defcolor;
                gcs.YaxisTitleFontSize = int.Parse(node.Attributes.GetNamedItem("YaxisTitleFontSize").Value);
                gcs.YaxisTitleFontItalic = bool.Parse(node.Attributes.GetNamedItem("YaxisTitleFontItalic").Value);
                gcs.YaxisTitleFontBold = bool.Parse(node.Attributes.GetNamedItem("YaxisTitleFontBold").Value);
                gcs.YaxisTitleFontUnderline = bool.Parse(node.Attributes.GetNamedItem("YaxisTitleFontUnderline").Value);

                gcs.YaxisValueDateCheck = bool.Parse(node.Attributes.GetNamedItem("YaxisValueDateCheck").Value);
                gcs.YaxisValueLogCheck = bool.Parse(node.Attributes.GetNamedItem("YaxisValueLogCheck").Value);
                gcs.YaxisValueNormalCheck = bool.Parse(node.Attributes.GetNamedItem("YaxisValueNormalCheck").Value);
                gcs.YaxisLogBaseItem = node.Attributes.GetNamedItem("YaxisLogBaseItem").Value;

                // The three optional Y-axis groups are checked separately, so a file may carry any
                // combination of them.
                if (node.Attributes.GetNamedItem("YaxisInterval") != null)
                {
                    gcs.YaxisInterval = int.Parse(node.Attributes.GetNamedItem("YaxisInterval").Value);
                }
                // YaxisMin guards both bounds, so when it is present, YaxisMax must be present as
                // well.
                if (node.Attributes.GetNamedItem("YaxisMin") != null)
                {
                    gcs.YaxisMin = Double.Parse(node.Attributes.GetNamedItem("YaxisMin").Value);
                    gcs.YaxisMax = Double.Parse(node.Attributes.GetNamedItem("YaxisMax").Value);
                }
                if (node.Attributes.GetNamedItem("YaxisAutoTicks") != null)
                {
                    gcs.YaxisAutoTicks = bool.Parse(node.Attributes.GetNamedItem("YaxisAutoTicks").Value);
                }
            }
            else if (node.LocalName == "Y-Axis-Secondary")
            {
                // The secondary axis follows the Y-Axis rules, using the Yaxis2 attribute names.
                gcs.Yaxis2Visible = bool.Parse(node.Attributes.GetNamedItem("Yaxis2Visible").Value);
                gcs.Yaxis2DecimalPoints = int.Parse(node.Attributes.GetNamedItem("Yaxis2DecimalPoints").Value);

                gcs.Yaxis2MaglStyle = node.Attributes.GetNamedItem("Yaxis2MaglStyle").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("Yaxis2MaglColor").Value);
                gcs.Yaxis2MaglColor = defcolor;
                gcs.Yaxis2MaglVisible = bool.Parse(node.Attributes.GetNamedItem("Yaxis2MaglVisible").Value);
                gcs.Yaxis2MaglWidth = int.Parse(node.Attributes.GetNamedItem("Yaxis2MaglWidth").Value);
                gcs.Yaxis2MaglInterval = Double.Parse(node.Attributes.GetNamedItem("Yaxis2MaglInterval").Value);

                gcs.Yaxis2MiglVisible = bool.Parse(node.Attributes.GetNamedItem("Yaxis2MiglVisible").Value);
                gcs.Yaxis2MiglStyle = node.Attributes.GetNamedItem("Yaxis2MiglStyle").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("Yaxis2MiglColor").Value);
                gcs.Yaxis2MiglColor = defcolor;
                gcs.Yaxis2MiglWidth = int.Parse(node.Attributes.GetNamedItem("Yaxis2MiglWidth").Value);
                gcs.Yaxis2MiglInterval = int.Parse(node.Attributes.GetNamedItem("Yaxis2MiglInterval").Value);

                gcs.Yaxis2TitleVisible = bool.Parse(node.Attributes.GetNamedItem("Yaxis2TitleVisible").Value);
                gcs.Yaxis2TitleText = node.Attributes.GetNamedItem("Yaxis2TitleText").Value;
                gcs.Yaxis2TitleFont = node.Attributes.GetNamedItem("Yaxis2TitleFont").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("Yaxis2TitleFontColor").Value);
                gcs.Yaxis2TitleFontColor = defcolor;
                gcs.Yaxis2TitleFontSize = int.Parse(node.Attributes.GetNamedItem("Yaxis2TitleFontSize").Value);
                gcs.Yaxis2TitleFontItalic = bool.Parse(node.Attributes.GetNamedItem("Yaxis2TitleFontItalic").Value);
                gcs.Yaxis2TitleFontBold = bool.Parse(node.Attributes.GetNamedItem("Yaxis2TitleFontBold").Value);
                gcs.Yaxis2TitleFontUnderline = bool.Parse(node.Attributes.GetNamedItem("Yaxis2TitleFontUnderline").Value);

                gcs.Yaxis2ValueDateCheck = bool.Parse(node.Attributes.GetNamedItem("Yaxis2ValueDateCheck").Value);
                gcs.Yaxis2ValueLogCheck = bool.Parse(node.Attributes.GetNamedItem("Yaxis2ValueLogCheck").Value);
                gcs.Yaxis2ValueNormalCheck = bool.Parse(node.Attributes.GetNamedItem("Yaxis2ValueNormalCheck").Value);
                gcs.Yaxis2LogBaseItem = node.Attributes.GetNamedItem("Yaxis2LogBaseItem").Value;

                if (node.Attributes.GetNamedItem("Yaxis2Interval") != null)
                {
                    gcs.Yaxis2Interval = int.Parse(node.Attributes.GetNamedItem("Yaxis2Interval").Value);
                }
                // Yaxis2Min guards Yaxis2Max as well.
                if (node.Attributes.GetNamedItem("Yaxis2Min") != null)
                {
                    gcs.Yaxis2Min = Double.Parse(node.Attributes.GetNamedItem("Yaxis2Min").Value);
                    gcs.Yaxis2Max = Double.Parse(node.Attributes.GetNamedItem("Yaxis2Max").Value);
                }
                if (node.Attributes.GetNamedItem("Yaxis2AutoTicks") != null)
                {
                    gcs.Yaxis2AutoTicks = bool.Parse(node.Attributes.GetNamedItem("Yaxis2AutoTicks").Value);
                }
            }
            else if (node.LocalName == "Title")
            {
                // In the Title branch every attribute is required, including the three colors and
                // the secondary-title alignment and docking fields.
                gcs.ChartTitleVisible = bool.Parse(node.Attributes.GetNamedItem("ChartTitleVisible").Value);
                gcs.ChartTitleText = node.Attributes.GetNamedItem("ChartTitleText").Value;
                gcs.ChartTitleFont = node.Attributes.GetNamedItem("ChartTitleFont").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartTitleFontColor").Value);
                gcs.ChartTitleFontColor = defcolor;
                gcs.ChartTitleFontSize = int.Parse(node.Attributes.GetNamedItem("ChartTitleFontSize").Value);
                gcs.ChartTitleTooltip = node.Attributes.GetNamedItem("ChartTitleTooltip").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartTitleBackColor").Value);
                gcs.ChartTitleBackColor = defcolor;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartTitleBorderColor").Value);
                gcs.ChartTitleBorderColor = defcolor;

                gcs.ChartTitleSecVisible = bool.Parse(node.Attributes.GetNamedItem("ChartTitleSecVisible").Value);
                gcs.ChartTitleSecText = node.Attributes.GetNamedItem("ChartTitleSecText").Value;
                gcs.ChartTitleSecFont = node.Attributes.GetNamedItem("ChartTitleSecFont").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartTitleSecFontColor").Value);
                gcs.ChartTitleSecFontColor = defcolor;
                gcs.ChartTitleSecFontSize = int.Parse(node.Attributes.GetNamedItem("ChartTitleSecFontSize").Value);
                gcs.ChartTitleSecAlignment = node.Attributes.GetNamedItem("ChartTitleSecAlignment").Value;
                gcs.ChartTitleSecDocking = node.Attributes.GetNamedItem("ChartTitleSecDocking").Value;
                gcs.ChartTitleSecDockInside = bool.Parse(node.Attributes.GetNamedItem("ChartTitleSecDockInside").Value);
            }
            else if (node.LocalName == "Legend")
            {
                // In the Legend branch every attribute is required, and none has a default.
                gcs.ChartLegendVisible = bool.Parse(node.Attributes.GetNamedItem("ChartLegendVisible").Value);
                gcs.ChartLegendDocking = node.Attributes.GetNamedItem("ChartLegendDocking").Value;

                gcs.ChartLegendTitleVisible = bool.Parse(node.Attributes.GetNamedItem("ChartLegendTitleVisible").Value);
                gcs.ChartLegendTitleText = node.Attributes.GetNamedItem("ChartLegendTitleText").Value;
                gcs.ChartLegendTitleFont = node.Attributes.GetNamedItem("ChartLegendTitleFont").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartLegendTitleFontColor").Value);
                gcs.ChartLegendTitleFontColor = defcolor;
                gcs.ChartLegendTitleFontSize = int.Parse(node.Attributes.GetNamedItem("ChartLegendTitleFontSize").Value);

                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartLegendBGBackColor").Value);
                gcs.ChartLegendBGBackColor = defcolor;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartLegendBGSecBackColor").Value);
                gcs.ChartLegendBGSecBackColor = defcolor;
                gcs.ChartLegendGradient = node.Attributes.GetNamedItem("ChartLegendGradient").Value;
                gcs.ChartLegendHatchStyle = node.Attributes.GetNamedItem("ChartLegendHatchStyle").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartLegendBGBorderColor").Value);
                gcs.ChartLegendBGBorderColor = defcolor;
                gcs.ChartLegendBorderStyle = node.Attributes.GetNamedItem("ChartLegendBorderStyle").Value;
                gcs.ChartLegendBorderSize = int.Parse(node.Attributes.GetNamedItem("ChartLegendBorderSize").Value);
                gcs.ChartLegendShadowOffset = int.Parse(node.Attributes.GetNamedItem("ChartLegendShadowOffset").Value);
            }
            else if (node.LocalName == "Background")
            {
                // In the Background branch every attribute is required, with the chart area read
                // first and then the plot area.
                gcs.ChartAreaVisible = bool.Parse(node.Attributes.GetNamedItem("ChartAreaVisible").Value);
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartAreaBackColor").Value);
                gcs.ChartAreaBackColor = defcolor;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartAreaSecBackColor").Value);
                gcs.ChartAreaSecBackColor = defcolor;
                gcs.ChartAreaGradient = node.Attributes.GetNamedItem("ChartAreaGradient").Value;
                gcs.ChartAreaHatchStyle = node.Attributes.GetNamedItem("ChartAreaHatchStyle").Value;

                gcs.ChartPlotAreaVisible = bool.Parse(node.Attributes.GetNamedItem("ChartPlotAreaVisible").Value);
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartPlotAreaBackColor").Value);
                gcs.ChartPlotAreaBackColor = defcolor;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartPlotAreaSecBackColor").Value);
                gcs.ChartPlotAreaSecBackColor = defcolor;
                gcs.ChartPlotAreaGradient = node.Attributes.GetNamedItem("ChartPlotAreaGradient").Value;
                gcs.ChartPlotAreaHatchStyle = node.Attributes.GetNamedItem("ChartPlotAreaHatchStyle").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartPlotAreaBorderColor").Value);
                gcs.ChartPlotAreaBorderColor = defcolor;
                gcs.ChartPlotAreaBorderStyle = node.Attributes.GetNamedItem("ChartPlotAreaBorderStyle").Value;
                gcs.ChartPlotAreaBorderSize = int.Parse(node.Attributes.GetNamedItem("ChartPlotAreaBorderSize").Value);
                gcs.ChartPlotAreaBorderShadowOffset = int.Parse(node.Attributes.GetNamedItem("ChartPlotAreaBorderShadowOffset").Value);
            }
            else if (node.LocalName == "Series" && node.Attributes.GetNamedItem("ChartSeriesDisplayType") != null)
            {
                // A Series element without ChartSeriesDisplayType fails the branch condition and
                // is skipped as a whole, leaving every series property unchanged. When it is
                // present, each attribute up to ChartSeriesMarkerShapeBorderSize is required.
                gcs.ChartSeriesShowSeries = bool.Parse(node.Attributes.GetNamedItem("ChartSeriesShowSeries").Value);
                gcs.ChartSeriesDisplayType = node.Attributes.GetNamedItem("ChartSeriesDisplayType").Value;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor1").Value);
                gcs.ChartSeriesLineColor1 = defcolor;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor2").Value);
                gcs.ChartSeriesLineColor2 = defcolor;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor3").Value);
                gcs.ChartSeriesLineColor3 = defcolor;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor4").Value);
                gcs.ChartSeriesLineColor4 = defcolor;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor5").Value);
                gcs.ChartSeriesLineColor5 = defcolor;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor6").Value);
                gcs.ChartSeriesLineColor6 = defcolor;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor0").Value);
                gcs.ChartSeriesLineColor0 = defcolor;
                gcs.ChartSeriesLineStyle = node.Attributes.GetNamedItem("ChartSeriesLineStyle").Value;
                gcs.ChartSeriesLineSize = int.Parse(node.Attributes.GetNamedItem("ChartSeriesLineSize").Value);
                gcs.ChartSeriesAntiAliasing = bool.Parse(node.Attributes.GetNamedItem("ChartSeriesAntiAliasing").Value);

                gcs.ChartSeriesShowMarkerLabel = bool.Parse(node.Attributes.GetNamedItem("ChartSeriesShowMarkerLabel").Value);
                gcs.ChartSeriesShowmarkerTooltip = bool.Parse(node.Attributes.GetNamedItem("ChartSeriesShowmarkerTooltip").Value);
                gcs.ChartSeriesMarkerShape = node.Attributes.GetNamedItem("ChartSeriesMarkerShape").Value;
                gcs.ChartSeriesMarkerShapeSize = int.Parse(node.Attributes.GetNamedItem("ChartSeriesMarkerShapeSize").Value);
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesShapeFillColor").Value);
                gcs.ChartSeriesShapeFillColor = defcolor;
                defcolor = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesShapeBorderColor").Value);
                gcs.ChartSeriesShapeBorderColor = defcolor;
                gcs.ChartSeriesMarkerShapeBorderSize = int.Parse(node.Attributes.GetNamedItem("ChartSeriesMarkerShapeBorderSize").Value);
                // When this attribute is missing, ChartSeriesIsTimeSeries keeps its earlier value,
                // unlike the attributes below, which fall back to fixed values.
                if (node.Attributes.GetNamedItem("ChartSeriesIsTimeSeries") != null)
                {
                    gcs.ChartSeriesIsTimeSeries = bool.Parse(node.Attributes.GetNamedItem("ChartSeriesIsTimeSeries").Value);
                }
                // From here on, each missing attribute gets a fixed value: AllowSecondaryAxis
                // false, SecXNumberRadioChk false, SecXDateRadioChk true, SecYNumberRadioChk true,
                // SecYLogRadioChk false, both SecXSecondary and SecYSecondary "Primary", and
                // SecYLogBase "10".
                if (node.Attributes.GetNamedItem("ChartSeriesAllowSecondaryAxis") != null)
                {
                    gcs.ChartSeriesAllowSecondaryAxis = bool.Parse(node.Attributes.GetNamedItem("ChartSeriesAllowSecondaryAxis").Value);
                }
                else
                {
                    gcs.ChartSeriesAllowSecondaryAxis = false;
                }
                if (node.Attributes.GetNamedItem("ChartSeriesSecXNumberRadioChk") != null)
                {
                    gcs.ChartSeriesSecXNumberRadioChk = bool.Parse(node.Attributes.GetNamedItem("ChartSeriesSecXNumberRadioChk").Value);
                }
                else
                {
                    gcs.ChartSeriesSecXNumberRadioChk = false;
                }
                if (node.Attributes.GetNamedItem("ChartSeriesSecXDateRadioChk") != null)
                {
                    gcs.ChartSeriesSecXDateRadioChk = bool.Parse(node.Attributes.GetNamedItem("ChartSeriesSecXDateRadioChk").Value);
                }
                else
                {
                    gcs.ChartSeriesSecXDateRadioChk = true;
                }
                if (node.Attributes.GetNamedItem("ChartSeriesSecYNumberRadioChk") != null)
                {
                    gcs.ChartSeriesSecYNumberRadioChk = bool.Parse(node.Attributes.GetNamedItem("ChartSeriesSecYNumberRadioChk").Value);
                }
                else
                {
                    gcs.ChartSeriesSecYNumberRadioChk = true;
                }
                if (node.Attributes.GetNamedItem("ChartSeriesSecYLogRadioChk") != null)
                {
                    gcs.ChartSeriesSecYLogRadioChk = bool.Parse(node.Attributes.GetNamedItem("ChartSeriesSecYLogRadioChk").Value);
                }
                else
                {
                    gcs.ChartSeriesSecYLogRadioChk = false;
                }
                if (node.Attributes.GetNamedItem("ChartSeriesSecXSecondary") != null)
                {
                    gcs.ChartSeriesSecXSecondary = node.Attributes.GetNamedItem("ChartSeriesSecXSecondary").Value;
                }
                else
                {
                    gcs.ChartSeriesSecXSecondary = "Primary";
                }
                if (node.Attributes.GetNamedItem("ChartSeriesSecYSecondary") != null)
                {
                    gcs.ChartSeriesSecYSecondary = node.Attributes.GetNamedItem("ChartSeriesSecYSecondary").Value;
                }
                else
                {
                    gcs.ChartSeriesSecYSecondary = "Primary";
                }
                if (node.Attributes.GetNamedItem("ChartSeriesSecYLogBase") != null)
                {
                    gcs.ChartSeriesSecYLogBase = node.Attributes.GetNamedItem("ChartSeriesSecYLogBase").Value;
                }
                else
                {
                    gcs.ChartSeriesSecYLogBase = "10";
                }
            }
        }

        /// <summary>
        /// Load all of the defaults for the Graph objects in the ChartSettings file
        /// </summary>
        public static void LoadGraphSettingDefaults(GraphControlSettings gcs)
        {
            // Get the embedded default settings resource from this assembly as a stream
            Stream s =
                Assembly.GetAssembly(typeof(GraphControlSettings)).GetManifestResourceStream(
                "TIME.Tools.GraphControlSettings.GraphSettingsDefault.xml");

            // GetManifestResourceStream returns null when no embedded resource has exactly this
            // dotted name. In that case the error is logged and gcs is left unchanged.
            if (s == null)
            {
                Management.Log.WriteError(null, "Could not find Graph Setting Default resource.");
                return;
            }

            XmlDocument doc = new XmlDocument();

            try
            {
                // Reads and parses the whole stream into the document before any setting is
                // applied.
                doc.Load(s);
            }
            catch
            {
                // A default resource that is not well-formed XML is logged, and gcs keeps its
                // current values.
                Management.Log.WriteError(null, "Unable to load Graph Control Settings.");
                return;
            }
            finally
            {
                // The finally block runs on both paths, including after the return in the catch,
                // so the stream is closed before the method ends.
                s.Close();
            }

            // Exceptions from missing or unparsable attribute values are not caught here and reach
            // the caller.
            FillGraphSettings(doc, gcs);
        }

        /// <summary>
        /// Loads fileName into gcs, falling back to the embedded defaults when the file is missing
        /// or cannot be loaded as XML. The fallback applies only at the document level. A file that
        /// loads but holds a missing or unparsable required attribute throws from FillGraphSettings
        /// instead of falling back. The defaults are not loaded first, so values the file does not
        /// set keep their prior state.
        /// </summary>
        public static void LoadGraphSetting(string fileName, GraphControlSettings gcs)
        {
            // File.Exists also returns false for an empty or invalid path and for a path the
            // caller may not access, so those cases take the defaults path too.
            if (!File.Exists(fileName))
            {
                // Logged as information rather than as an error, and then handled the same way as
                // a load failure.
                Management.Log.WriteInfo(null, "No Chart Settings file found. Using system defaults.");
                LoadGraphSettingDefaults(gcs);
                return;
            }
            // Each call uses a fresh document, so nothing from an earlier load carries over. Only
            // gcs carries state between calls.
            XmlDocument doc = new XmlDocument();

            try
            {
                // XmlDocument.Load throws both for I/O problems and for text that is not
                // well-formed XML, and the catch below handles both.
                doc.Load(fileName);
            }
            catch
            {
                Management.Log.WriteError(null, "Unable to load GraphSettings. Using system defaults.");
                LoadGraphSettingDefaults(gcs);
                return;
            }

            FillGraphSettings(doc, gcs);
        }

        #region Type Loading
        /// <summary>
        /// Finds the type. This uses reflection to look for a type of form typeName that is a 
        /// subclass of the type parentType.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="parentType">Type of the parent.</param>
        /// <returns></returns>
        public static Type findType(string typeName, Type parentType)
        {
            // Type.GetType is tried first, with throwOnError false, so a type it cannot find gives
            // null rather than an exception and the search continues below.
            Type modelType = Type.GetType(typeName, false);
            if (modelType != null)
            {
                return modelType;
            }

            // The name is cut at the first space or comma, which drops any assembly part.
            // "Foo.Bar, Models" splits into "Foo.Bar", "" and "Models", so name becomes "Foo.Bar",
            // the part that getTypeName writes before the comma.
            string[] nameParts = typeName.Split(new char[] {' ', ','});
            string name = nameParts[0];

            // The Finder is built for parentType and asked for a type with this name. If it
            // returns none, PreviousNamesAttribute.FindType gets the same name together with the
            // finder's type list.
            Management.Finder finder = new Management.Finder(parentType);
            modelType = finder.getSubclassByName(name);
            if (modelType == null)
            {
                modelType = Core.Metadata.PreviousNamesAttribute.FindType(name, finder.types());
            }
            
            // The exception is thrown only after all three lookups have failed, so the method
            // never returns null.
            if (modelType == null)
            {
                // The assembly shown in the message is the text after the first comma, up to the
                // next comma, trimmed. "Foo.Bar, Models, Culture=neutral" yields "Models", and a
                // name with no comma yields an empty string.
                throw new Exception(
                    "Couldn't find valid Type for type:" + name + " in assembly: " + (typeName.IndexOf(',') >= 0 ? typeName.Substring(typeName.IndexOf(',') + 1).Split(',')[0].Trim() : "") + "."
                    + " Assemblies (e.g. DLL files) may be invalid or not loaded, or the type is deprecated.");
            }

            return modelType;
        }

        /// <summary>
        /// Gets the name of the type. In the form [typename,AssemblyName], e.g. [Tims.Core.TypeOne,Core]. 
        /// </summary>
        /// <param name="t">The type.</param>
        /// <returns></returns>
        public static string getTypeName(Type t)
        {
            // For types whose assembly's simple name is "System", the full assembly-qualified name
            // is returned. Other types get the short "FullName, AssemblyName" form, for example
            // "Foo.Bar, Models", which findType splits back to "Foo.Bar". The test is on the
            // assembly's name, not the namespace, so a type in a System namespace that lives in
            // another assembly takes the short form.
            if (t.Assembly.GetName().Name == "System")
            {
                // quoting AssemblyQualifiedName for system.x types messes up, need to leave it as is.
                return t.AssemblyQualifiedName;
            }
            else
            {
                // With no version, culture or key token, the string identifies the assembly by its
                // simple name only.
                return (t.FullName + ", " + t.Assembly.GetName().Name);
            }
        }
        #endregion

    }
}
