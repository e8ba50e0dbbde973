/*
 * Saves chart display settings to XML and loads them back. SaveGraphSettings writes a
 * GraphControlSettings object's properties as attributes of six section elements (X-Axis, Y-Axis,
 * Title, Legend, Background, Series) under a GraphSettingsList root. LoadGraphSetting reads such a
 * file, or an XML resource embedded in the assembly when the file is missing or won't parse, and
 * passes each root child through FillGraphSettings to SetValueToGraphSettingsClass. The object is
 * filled in place, so properties a file does not set keep their earlier values. Colors are stored
 * as Color.ToString() text and rebuilt by GetColorFromName, so the attribute names and color
 * format on both sides must stay in step. Separately, findType and getTypeName build short
 * assembly-qualified type names and resolve them, falling back to a subclass search under a given
 * parent type.
 */
using System;
using System.ComponentModel.Design;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using System.Reflection;

using System.Linq;
using System.Security;
using TIME.Core.Metadata;
using TIME.Management;

namespace TIME.Winforms.GraphControlTools
{
/// <summary>
   /// Save and load Graph Control Settings.
	/// Settings are loaded from and saved to an xml DOM file; the built in default settings are used when no file is found.
   /// </summary>
   /// 
   public static class GraphControlSettingsIO
   {


		/// <summary>
		/// This saves the xml file for graph settings
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="gcs"></param>
		public static void SaveGraphSettings(string fileName, GraphControlSettings gcs)
		{
			// The writer is declared outside the try so it is still in scope for the writing steps
			// after the try succeeds.
			XmlTextWriter xmltw = null;

			try
			{
				// The old file is removed before the writer is created. A failure in either the
				// delete or the create is caught, logged, and ends the method without writing. If
				// the create fails after a successful delete, neither the old file nor a new one
				// is left.
				if(File.Exists(fileName))
					File.Delete(fileName);

				xmltw = new XmlTextWriter(fileName, null);

			}
			catch
			{
				TIME.Management.Log.WriteError(null, "Unable to save Graph settings.");
				return;
			}

			// Opens the document
			xmltw.Formatting = Formatting.Indented;
			// WriteStartDocument(true) writes the XML declaration with standalone="yes". The
			// comment that follows sits before the root element, so it is a sibling of the root
			// rather than a child, and the loader's loop over the root's children never sees it.
			xmltw.WriteStartDocument(true);

			// Write comments
			xmltw.WriteComment("This file maintains the \"Graph Control Setting Defaults\".");
			// The loader never checks this root name. It only walks the root's child elements,
			// whose names must match the LocalName tests in SetValueToGraphSettingsClass exactly.
			xmltw.WriteStartElement("GraphSettingsList");

			// X-axis list
			xmltw.WriteStartElement("X-Axis");
			// Each attribute name here is the key SetValueToGraphSettingsClass looks up. Booleans
			// write as "True" or "False", which Boolean.Parse accepts. Colors write as
			// Color.ToString() text, either "Color [Red]" for a named color or "Color [A=255,
			// R=10, G=20, B=30]" for one built from components, and GetColorFromName parses both
			// forms back.
			xmltw.WriteAttributeString("XaxisVisible", gcs.XaxisVisible.ToString());
			xmltw.WriteAttributeString("XaxisDecimalPoints", gcs.XaxisDecimalPoints.ToString());
			xmltw.WriteAttributeString("XaxisMaglVisible", gcs.XaxisMaglVisible.ToString());
			xmltw.WriteAttributeString("XaxisMaglStyle", gcs.XaxisMaglStyle);
			xmltw.WriteAttributeString("XaxisMaglColor", gcs.XaxisMaglColor.ToString());
			xmltw.WriteAttributeString("XaxisMaglWidth", gcs.XaxisMaglWidth.ToString());
			xmltw.WriteAttributeString("XaxisMaglInterval", gcs.XaxisMaglInterval.ToString());
			xmltw.WriteAttributeString("XaxisMiglVisible", gcs.XaxisMiglVisible.ToString());
			xmltw.WriteAttributeString("XaxisMiglStyle", gcs.XaxisMiglStyle);
			xmltw.WriteAttributeString("XaxisMiglColor", gcs.XaxisMiglColor.ToString());
			xmltw.WriteAttributeString("XaxisMiglWidth", gcs.XaxisMiglWidth.ToString());
			xmltw.WriteAttributeString("XaxisMiglInterval", gcs.XaxisMiglInterval.ToString());
			xmltw.WriteAttributeString("XaxisTitleVisible", gcs.XaxisTitleVisible.ToString());
			xmltw.WriteAttributeString("XaxisTitleText", gcs.XaxisTitleText);
			xmltw.WriteAttributeString("XaxisTitleFont", gcs.XaxisTitleFont);
			xmltw.WriteAttributeString("XaxisTitleFontColor", gcs.XaxisTitleFontColor.ToString());
			xmltw.WriteAttributeString("XaxisTitleFontSize", gcs.XaxisTitleFontSize.ToString());
			xmltw.WriteAttributeString("XaxisTitleFontItalic", gcs.XaxisTitleFontItalic.ToString());
			xmltw.WriteAttributeString("XaxisTitleFontBold", gcs.XaxisTitleFontBold.ToString());
			xmltw.WriteAttributeString("XaxisTitleFontUnderline", gcs.XaxisTitleFontUnderline.ToString());
			xmltw.WriteAttributeString("XaxisValueDateCheck", gcs.XaxisValueDateCheck.ToString());
			xmltw.WriteAttributeString("XaxisValueLogCheck", gcs.XaxisValueLogCheck.ToString());
			xmltw.WriteAttributeString("XaxisValueNormalCheck", gcs.XaxisValueNormalCheck.ToString());
			// The attributes from here to the end of this element are optional on load. The loader
			// reads them in groups keyed on the presence of XaxisMaglOffset, XaxisInterval and
			// XaxisAutoChecked, so older files without them still load.
			xmltw.WriteAttributeString("XaxisMaglOffset", gcs.XaxisMaglOffset.ToString());
			xmltw.WriteAttributeString("XaxisMiglOffset", gcs.XaxisMiglOffset.ToString());
			xmltw.WriteAttributeString("XaxisMaglType", gcs.XaxisMaglType);
			xmltw.WriteAttributeString("XaxisMiglType", gcs.XaxisMiglType);
			xmltw.WriteAttributeString("XaxisMaglOffsetType", gcs.XaxisMaglOffsetType);
			xmltw.WriteAttributeString("XaxisMiglOffsetType", gcs.XaxisMiglOffsetType);
			xmltw.WriteAttributeString("XaxisInterval", gcs.XaxisInterval.ToString());
			xmltw.WriteAttributeString("XaxisOffset", gcs.XaxisOffset.ToString());
			xmltw.WriteAttributeString("XaxisIntervalType", gcs.XaxisIntervalType);
			xmltw.WriteAttributeString("XaxisOffsetType", gcs.XaxisOffsetType);
			xmltw.WriteAttributeString("XaxisAutoChecked", gcs.XaxisAutoChecked.ToString());

			xmltw.WriteEndElement(); // for X-Axis




			// Y-Axis
			xmltw.WriteStartElement("Y-Axis");
			// The Y-axis section follows the X-axis layout up to YaxisValueNormalCheck. Everything
			// through YaxisLogBaseItem is required on load.
			xmltw.WriteAttributeString("YaxisVisible", gcs.YaxisVisible.ToString());
			xmltw.WriteAttributeString("YaxisDecimalPoints", gcs.YaxisDecimalPoints.ToString());
			xmltw.WriteAttributeString("YaxisMaglVisible", gcs.YaxisMaglVisible.ToString());
			xmltw.WriteAttributeString("YaxisMaglStyle", gcs.YaxisMaglStyle);
			xmltw.WriteAttributeString("YaxisMaglColor", gcs.YaxisMaglColor.ToString());
			xmltw.WriteAttributeString("YaxisMaglWidth", gcs.YaxisMaglWidth.ToString());
			xmltw.WriteAttributeString("YaxisMaglInterval", gcs.YaxisMaglInterval.ToString());
			xmltw.WriteAttributeString("YaxisMiglVisible", gcs.YaxisMiglVisible.ToString());
			xmltw.WriteAttributeString("YaxisMiglStyle", gcs.YaxisMiglStyle);
			xmltw.WriteAttributeString("YaxisMiglColor", gcs.YaxisMiglColor.ToString());
			xmltw.WriteAttributeString("YaxisMiglWidth", gcs.YaxisMiglWidth.ToString());
			xmltw.WriteAttributeString("YaxisMiglInterval", gcs.YaxisMiglInterval.ToString());
			xmltw.WriteAttributeString("YaxisTitleVisible", gcs.YaxisTitleVisible.ToString());
			xmltw.WriteAttributeString("YaxisTitleText", gcs.YaxisTitleText);
			xmltw.WriteAttributeString("YaxisTitleFont", gcs.YaxisTitleFont);
			xmltw.WriteAttributeString("YaxisTitleFontColor", gcs.YaxisTitleFontColor.ToString());
			xmltw.WriteAttributeString("YaxisTitleFontSize", gcs.YaxisTitleFontSize.ToString());
			xmltw.WriteAttributeString("YaxisTitleFontItalic", gcs.YaxisTitleFontItalic.ToString());
			xmltw.WriteAttributeString("YaxisTitleFontBold", gcs.YaxisTitleFontBold.ToString());
			xmltw.WriteAttributeString("YaxisTitleFontUnderline", gcs.YaxisTitleFontUnderline.ToString());
			xmltw.WriteAttributeString("YaxisValueDateCheck", gcs.YaxisValueDateCheck.ToString());
			xmltw.WriteAttributeString("YaxisValueLogCheck", gcs.YaxisValueLogCheck.ToString());
			xmltw.WriteAttributeString("YaxisValueNormalCheck", gcs.YaxisValueNormalCheck.ToString());
			xmltw.WriteAttributeString("YaxisLogBaseItem", gcs.YaxisLogBaseItem);
			// YaxisInterval, the YaxisMin/YaxisMax pair and YaxisAutoTicks are each optional on
			// load. They are read back with Int32.Parse and Boolean.Parse, so their text must be a
			// whole number or a boolean respectively.
			xmltw.WriteAttributeString("YaxisInterval", gcs.YaxisInterval.ToString());
			xmltw.WriteAttributeString("YaxisMin", gcs.YaxisMin.ToString());
			xmltw.WriteAttributeString("YaxisMax", gcs.YaxisMax.ToString());
			xmltw.WriteAttributeString("YaxisAutoTicks", gcs.YaxisAutoTicks.ToString());

			xmltw.WriteEndElement(); // for Y-Axis




			// Chart Title
			xmltw.WriteStartElement("Title");
			// The loader reads every Title attribute unconditionally, so dropping or renaming any
			// of them here makes loading this file throw.
			xmltw.WriteAttributeString("ChartTitleVisible", gcs.ChartTitleVisible.ToString());
			xmltw.WriteAttributeString("ChartTitleText", gcs.ChartTitleText);
			xmltw.WriteAttributeString("ChartTitleFont", gcs.ChartTitleFont);
			xmltw.WriteAttributeString("ChartTitleFontColor", gcs.ChartTitleFontColor.ToString());
			xmltw.WriteAttributeString("ChartTitleFontSize", gcs.ChartTitleFontSize.ToString());
			xmltw.WriteAttributeString("ChartTitleTooltip", gcs.ChartTitleTooltip);
			xmltw.WriteAttributeString("ChartTitleBackColor", gcs.ChartTitleBackColor.ToString());
			xmltw.WriteAttributeString("ChartTitleBorderColor", gcs.ChartTitleBorderColor.ToString());
			xmltw.WriteAttributeString("ChartTitleSecVisible", gcs.ChartTitleSecVisible.ToString());
			xmltw.WriteAttributeString("ChartTitleSecText", gcs.ChartTitleSecText);
			xmltw.WriteAttributeString("ChartTitleSecFont", gcs.ChartTitleSecFont);
			xmltw.WriteAttributeString("ChartTitleSecFontColor", gcs.ChartTitleSecFontColor.ToString());
			xmltw.WriteAttributeString("ChartTitleSecFontSize", gcs.ChartTitleSecFontSize.ToString());
			xmltw.WriteAttributeString("ChartTitleSecAlignment", gcs.ChartTitleSecAlignment);
			xmltw.WriteAttributeString("ChartTitleSecDocking", gcs.ChartTitleSecDocking);
			xmltw.WriteAttributeString("ChartTitleSecDockInside", gcs.ChartTitleSecDockInside.ToString());
			
			xmltw.WriteEndElement(); // for Title



			// Chart Legend
			xmltw.WriteStartElement("Legend");
			// Every Legend attribute is also required on load. Several colors are stored per
			// section, and each one goes through GetColorFromName separately.
			xmltw.WriteAttributeString("ChartLegendVisible", gcs.ChartLegendVisible.ToString());
			xmltw.WriteAttributeString("ChartLegendDocking", gcs.ChartLegendDocking);
			xmltw.WriteAttributeString("ChartLegendTitleVisible", gcs.ChartLegendTitleVisible.ToString());
			xmltw.WriteAttributeString("ChartLegendTitleText", gcs.ChartLegendTitleText);
			xmltw.WriteAttributeString("ChartLegendTitleFont", gcs.ChartLegendTitleFont);
			xmltw.WriteAttributeString("ChartLegendTitleFontColor", gcs.ChartLegendTitleFontColor.ToString());
			xmltw.WriteAttributeString("ChartLegendTitleFontSize", gcs.ChartLegendTitleFontSize.ToString());
			xmltw.WriteAttributeString("ChartLegendBGBackColor", gcs.ChartLegendBGBackColor.ToString());
			xmltw.WriteAttributeString("ChartLegendBGSecBackColor", gcs.ChartLegendBGSecBackColor.ToString());
			xmltw.WriteAttributeString("ChartLegendGradient", gcs.ChartLegendGradient);
			xmltw.WriteAttributeString("ChartLegendHatchStyle", gcs.ChartLegendHatchStyle);
			xmltw.WriteAttributeString("ChartLegendBGBorderColor", gcs.ChartLegendBGBorderColor.ToString());
			xmltw.WriteAttributeString("ChartLegendBorderStyle", gcs.ChartLegendBorderStyle);
			xmltw.WriteAttributeString("ChartLegendBorderSize", gcs.ChartLegendBorderSize.ToString());
			xmltw.WriteAttributeString("ChartLegendShadowOffset", gcs.ChartLegendShadowOffset.ToString());	
			
			xmltw.WriteEndElement(); // for Legend




			// Chart Background
			xmltw.WriteStartElement("Background");
			// All Background attributes are required on load. Area and plot-area settings share
			// this single element.
			xmltw.WriteAttributeString("ChartAreaVisible", gcs.ChartAreaVisible.ToString());
			xmltw.WriteAttributeString("ChartAreaBackColor", gcs.ChartAreaBackColor.ToString());
			xmltw.WriteAttributeString("ChartAreaSecBackColor", gcs.ChartAreaSecBackColor.ToString());
			xmltw.WriteAttributeString("ChartAreaGradient", gcs.ChartAreaGradient);
			xmltw.WriteAttributeString("ChartAreaHatchStyle", gcs.ChartAreaHatchStyle);
			xmltw.WriteAttributeString("ChartPlotAreaVisible", gcs.ChartPlotAreaVisible.ToString());
			xmltw.WriteAttributeString("ChartPlotAreaBackColor", gcs.ChartPlotAreaBackColor.ToString());
			xmltw.WriteAttributeString("ChartPlotAreaSecBackColor", gcs.ChartPlotAreaSecBackColor.ToString());
			xmltw.WriteAttributeString("ChartPlotAreaGradient", gcs.ChartPlotAreaGradient);
			xmltw.WriteAttributeString("ChartPlotAreaHatchStyle", gcs.ChartPlotAreaHatchStyle);			
			xmltw.WriteAttributeString("ChartPlotAreaBorderColor", gcs.ChartPlotAreaBorderColor.ToString());
			xmltw.WriteAttributeString("ChartPlotAreaBorderStyle", gcs.ChartPlotAreaBorderStyle);
			xmltw.WriteAttributeString("ChartPlotAreaBorderSize", gcs.ChartPlotAreaBorderSize.ToString());
			xmltw.WriteAttributeString("ChartPlotAreaBorderShadowOffset", gcs.ChartPlotAreaBorderShadowOffset.ToString());
			
			xmltw.WriteEndElement(); // for Background


			

			// Chart Series
			xmltw.WriteStartElement("Series");
		    // The loader reads this whole element only when ChartSeriesDisplayType is present. If
		    // that attribute is dropped, every series setting in the file is silently ignored.
		    xmltw.WriteAttributeString("ChartSeriesShowSeries", gcs.ChartSeriesShowSeries.ToString());
			xmltw.WriteAttributeString("ChartSeriesDisplayType", gcs.ChartSeriesDisplayType);
			// Seven line colors, indexed 0 to 6, are stored as separate attributes. The loader
			// reads all seven unconditionally once the Series block is entered.
			xmltw.WriteAttributeString("ChartSeriesLineColor0", gcs.ChartSeriesLineColor0.ToString());
			xmltw.WriteAttributeString("ChartSeriesLineColor1", gcs.ChartSeriesLineColor1.ToString());
			xmltw.WriteAttributeString("ChartSeriesLineColor2", gcs.ChartSeriesLineColor2.ToString());
			xmltw.WriteAttributeString("ChartSeriesLineColor3", gcs.ChartSeriesLineColor3.ToString());
			xmltw.WriteAttributeString("ChartSeriesLineColor4", gcs.ChartSeriesLineColor4.ToString());
			xmltw.WriteAttributeString("ChartSeriesLineColor5", gcs.ChartSeriesLineColor5.ToString());
			xmltw.WriteAttributeString("ChartSeriesLineColor6", gcs.ChartSeriesLineColor6.ToString());
			xmltw.WriteAttributeString("ChartSeriesLineStyle", gcs.ChartSeriesLineStyle);
			xmltw.WriteAttributeString("ChartSeriesLineSize", gcs.ChartSeriesLineSize.ToString());
			xmltw.WriteAttributeString("ChartSeriesAntiAliasing", gcs.ChartSeriesAntiAliasing.ToString());
			xmltw.WriteAttributeString("ChartSeriesShowMarkerLabel", gcs.ChartSeriesShowMarkerLabel.ToString());
			xmltw.WriteAttributeString("ChartSeriesShowmarkerTooltip", gcs.ChartSeriesShowmarkerTooltip.ToString());
			xmltw.WriteAttributeString("ChartSeriesMarkerShape", gcs.ChartSeriesMarkerShape);			
			xmltw.WriteAttributeString("ChartSeriesMarkerShapeSize", gcs.ChartSeriesMarkerShapeSize.ToString());
			xmltw.WriteAttributeString("ChartSeriesShapeFillColor", gcs.ChartSeriesShapeFillColor.ToString());
			xmltw.WriteAttributeString("ChartSeriesShapeBorderColor", gcs.ChartSeriesShapeBorderColor.ToString());
			xmltw.WriteAttributeString("ChartSeriesMarkerShapeBorderSize", gcs.ChartSeriesMarkerShapeBorderSize.ToString());
			// The attributes from here down are optional on load. Apart from
			// ChartSeriesIsTimeSeries, each missing one is replaced by a fixed default rather than
			// keeping the object's prior value.
			xmltw.WriteAttributeString("ChartSeriesIsTimeSeries", gcs.ChartSeriesIsTimeSeries.ToString());
			xmltw.WriteAttributeString("ChartSeriesAllowSecondaryAxis", gcs.ChartSeriesAllowSecondaryAxis.ToString());
			xmltw.WriteAttributeString("ChartSeriesSecXSecondary", gcs.ChartSeriesSecXSecondary.ToString());
			xmltw.WriteAttributeString("ChartSeriesSecYSecondary", gcs.ChartSeriesSecYSecondary );
			xmltw.WriteAttributeString("ChartSeriesSecXNumberRadioChk", gcs.ChartSeriesSecXNumberRadioChk.ToString());
			xmltw.WriteAttributeString("ChartSeriesSecXDateRadioChk", gcs.ChartSeriesSecXDateRadioChk.ToString());
			
			xmltw.WriteAttributeString("ChartSeriesSecYNumberRadioChk", gcs.ChartSeriesSecYNumberRadioChk.ToString());
			xmltw.WriteAttributeString("ChartSeriesSecYLogRadioChk", gcs.ChartSeriesSecYLogRadioChk.ToString());
			// The log base is written as text, and the loader assigns the text back without
			// parsing it. Its default when absent is "10".
			xmltw.WriteAttributeString("ChartSeriesSecYLogBase", gcs.ChartSeriesSecYLogBase.ToString());

			xmltw.WriteEndElement(); // for Series


			// End of root element
			xmltw.WriteEndElement();	// for GraphSettingsList

			// End of XML
			xmltw.WriteEndDocument();
			// The document is only complete on disk once Close has run. An exception from any
			// write above would leave the file partly written.
			xmltw.Flush();
			xmltw.Close();
		}


		/// <summary>
		/// Returns without touching gcs when doc is null. Otherwise it visits the root element's
		/// direct children in document order and hands each one to SetValueToGraphSettingsClass.
		/// Nothing is reset first, so the result is the object's earlier state overlaid with
		/// whatever the file supplies.
		/// </summary>
		private static void FillGraphSettings(XmlDocument doc, GraphControlSettings gcs)
		{
			if(doc == null)
				return;

			// Get the root element
			XmlNodeList nodes = doc.DocumentElement.ChildNodes;
			
			// An exception for one section stops the loop. Sections earlier in the file stay
			// applied and later ones are untouched, and the exception goes on to the caller.
			foreach(XmlNode node in nodes)
			{	
				SetValueToGraphSettingsClass(node, gcs);
			}
		}


		/// <summary>
		/// Getting color from the saved color name
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static Color GetColorFromName(string name)
		{
			Color color = new Color();
			// Components are only written when a color has no name, so finding both "A=" and "R="
			// past position 0 selects the ARGB branch. Text such as "Color [Red]" falls through to
			// the named-color branch.
			if(name.IndexOf("A=") > 0 && name.IndexOf("R=") > 0)
			{
				int startIndexA = name.IndexOf("A=");
				int startIndexR = name.IndexOf("R=");
				int startIndexG = name.IndexOf("G=");
				int startIndexB = name.IndexOf("B=");
				// Each component is the text between its "X=" token and the next delimiter. For
				// "Color [A=255, R=10, G=20, B=30]", A= sits at 7 and the first comma at 12, so
				// colorA = Substring(9, 3) = "255".
				string colorA = name.Substring(startIndexA + 2, name.IndexOf(",") - startIndexA - 2);
				// R, G and B search for their delimiter starting at their own token. Continuing
				// the example, R= at 14 with a comma at 18 gives "10", G= at 20 with a comma at 24
				// gives "20", and B= at 26 ends at "]" at index 30, giving "30".
				string colorR = name.Substring(startIndexR + 2, name.IndexOf(",", startIndexR) - 2 - startIndexR);
				string colorG = name.Substring(startIndexG + 2, name.IndexOf(",", startIndexG) - 2 - startIndexG);
				string colorB = name.Substring(startIndexB + 2, name.IndexOf("]", startIndexB) - 2 - startIndexB);
				// int.Parse throws FormatException if a component is not plain digits, for example
				// when the text is not in the Color.ToString() layout.
				int A = int.Parse(colorA);
				int R = int.Parse(colorR);
				int G = int.Parse(colorG);
				int B = int.Parse(colorB);

				// Color.FromArgb throws ArgumentException when any component is outside 0 to 255.
				color = Color.FromArgb(A, R, G, B);
			}
			else
			{
				// The name is the text between "[" and "]". For "Color [Red]", "[" is at 6 and "]"
				// at 10, so Substring(7, 3) gives "Red". If the text has no "]", the computed
				// length is negative and Substring throws ArgumentOutOfRangeException.
				string colorName = name.Substring(name.IndexOf("[") + 1, name.IndexOf("]") - name.IndexOf("[") - 1);			
				color = Color.FromName(colorName);
			}
			return color;
		}

		/// <summary>
		/// Dispatches on the element's local name, and elements with any other name are ignored.
		/// Required attributes are read directly: a missing one makes GetNamedItem return null and
		/// the .Value access throw NullReferenceException. Malformed text makes Boolean.Parse,
		/// Int32.Parse or Double.Parse throw FormatException. Neither exception is caught here.
		/// </summary>
		public static void SetValueToGraphSettingsClass(XmlNode node, GraphControlSettings gcs)
		{
			// A scratch variable reused for every color read in this method. Each value is
			// assigned to its property straight after parsing, so reuse carries nothing between
			// fields.
			Color color = new Color();
			if(node.LocalName == "X-Axis")
			{
				// Every attribute from here through XaxisValueNormalCheck is required. The three
				// value-type flags are stored exactly as read; nothing here enforces that only one
				// of them is true.
				gcs.XaxisVisible = Boolean.Parse(node.Attributes.GetNamedItem("XaxisVisible").Value);
				gcs.XaxisDecimalPoints = Int32.Parse(node.Attributes.GetNamedItem("XaxisDecimalPoints").Value);
				gcs.XaxisMaglStyle = node.Attributes.GetNamedItem("XaxisMaglStyle").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("XaxisMaglColor").Value);
				gcs.XaxisMaglColor = color;
				gcs.XaxisMaglVisible = Boolean.Parse(node.Attributes.GetNamedItem("XaxisMaglVisible").Value);
				gcs.XaxisMaglWidth = Int32.Parse(node.Attributes.GetNamedItem("XaxisMaglWidth").Value);			
				gcs.XaxisMaglInterval = Double.Parse(node.Attributes.GetNamedItem("XaxisMaglInterval").Value);
				gcs.XaxisMiglVisible = Boolean.Parse(node.Attributes.GetNamedItem("XaxisMiglVisible").Value);
				gcs.XaxisMiglStyle = node.Attributes.GetNamedItem("XaxisMiglStyle").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("XaxisMiglColor").Value);
				gcs.XaxisMiglColor = color;
				gcs.XaxisMiglWidth = Int32.Parse(node.Attributes.GetNamedItem("XaxisMiglWidth").Value);
				gcs.XaxisMiglInterval = Double.Parse(node.Attributes.GetNamedItem("XaxisMiglInterval").Value);
				gcs.XaxisTitleVisible = Boolean.Parse(node.Attributes.GetNamedItem("XaxisTitleVisible").Value);
				gcs.XaxisTitleText = node.Attributes.GetNamedItem("XaxisTitleText").Value;
				gcs.XaxisTitleFont = node.Attributes.GetNamedItem("XaxisTitleFont").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("XaxisTitleFontColor").Value);
				gcs.XaxisTitleFontColor = color;
				gcs.XaxisTitleFontSize = Int32.Parse(node.Attributes.GetNamedItem("XaxisTitleFontSize").Value);
				gcs.XaxisTitleFontItalic = Boolean.Parse(node.Attributes.GetNamedItem("XaxisTitleFontItalic").Value);
				gcs.XaxisTitleFontBold = Boolean.Parse(node.Attributes.GetNamedItem("XaxisTitleFontBold").Value);
				gcs.XaxisTitleFontUnderline = Boolean.Parse(node.Attributes.GetNamedItem("XaxisTitleFontUnderline").Value);
				gcs.XaxisValueDateCheck = Boolean.Parse(node.Attributes.GetNamedItem("XaxisValueDateCheck").Value);
				gcs.XaxisValueLogCheck = Boolean.Parse(node.Attributes.GetNamedItem("XaxisValueLogCheck").Value);
				gcs.XaxisValueNormalCheck = Boolean.Parse(node.Attributes.GetNamedItem("XaxisValueNormalCheck").Value);

				if(node.Attributes.GetNamedItem("XaxisAutoChecked") != null)
				{
					// Absent in older files. When missing, XaxisAutoChecked keeps the value gcs
					// already held.
					gcs.XaxisAutoChecked = Boolean.Parse(node.Attributes.GetNamedItem("XaxisAutoChecked").Value);
				}

				// These are for the save and load settings on grids
				if(node.Attributes.GetNamedItem("XaxisMaglOffset") != null)
				{
					// Only XaxisMaglOffset is tested, so its presence is taken to mean the other
					// five grid attributes are present too. A file that has it but lacks any of
					// the others throws NullReferenceException.
					gcs.XaxisMaglOffset = Int32.Parse(node.Attributes.GetNamedItem("XaxisMaglOffset").Value);
					gcs.XaxisMiglOffset = Int32.Parse(node.Attributes.GetNamedItem("XaxisMiglOffset").Value);
					gcs.XaxisMaglType = node.Attributes.GetNamedItem("XaxisMaglType").Value;
					gcs.XaxisMiglType = node.Attributes.GetNamedItem("XaxisMiglType").Value;
					gcs.XaxisMaglOffsetType = node.Attributes.GetNamedItem("XaxisMaglOffsetType").Value;
					gcs.XaxisMiglOffsetType = node.Attributes.GetNamedItem("XaxisMiglOffsetType").Value;
				}

				if(node.Attributes.GetNamedItem("XaxisInterval") != null)
				{
					// Likewise, XaxisInterval guards all four interval and offset attributes. When
					// it is absent, those properties keep their current values.
					gcs.XaxisInterval = Int32.Parse(node.Attributes.GetNamedItem("XaxisInterval").Value);
					gcs.XaxisOffset = Int32.Parse(node.Attributes.GetNamedItem("XaxisOffset").Value);
					gcs.XaxisIntervalType = node.Attributes.GetNamedItem("XaxisIntervalType").Value;
					gcs.XaxisOffsetType = node.Attributes.GetNamedItem("XaxisOffsetType").Value;
				}

			}		
			else if(node.LocalName == "Y-Axis")
			{
				// The Y-axis attributes through YaxisLogBaseItem are required in the same way as
				// the X-axis ones.
				gcs.YaxisVisible = Boolean.Parse(node.Attributes.GetNamedItem("YaxisVisible").Value);
				gcs.YaxisDecimalPoints = Int32.Parse(node.Attributes.GetNamedItem("YaxisDecimalPoints").Value);
				gcs.YaxisMaglStyle = node.Attributes.GetNamedItem("YaxisMaglStyle").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("YaxisMaglColor").Value);
				gcs.YaxisMaglColor = color;
				gcs.YaxisMaglVisible = Boolean.Parse(node.Attributes.GetNamedItem("YaxisMaglVisible").Value);
				gcs.YaxisMaglWidth = Int32.Parse(node.Attributes.GetNamedItem("YaxisMaglWidth").Value);			
				gcs.YaxisMaglInterval = Double.Parse(node.Attributes.GetNamedItem("YaxisMaglInterval").Value);
				gcs.YaxisMiglVisible = Boolean.Parse(node.Attributes.GetNamedItem("YaxisMiglVisible").Value);
				gcs.YaxisMiglStyle = node.Attributes.GetNamedItem("YaxisMiglStyle").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("YaxisMiglColor").Value);
				gcs.YaxisMiglColor = color;
				gcs.YaxisMiglWidth = Int32.Parse(node.Attributes.GetNamedItem("YaxisMiglWidth").Value);
				gcs.YaxisMiglInterval = Double.Parse(node.Attributes.GetNamedItem("YaxisMiglInterval").Value);
				gcs.YaxisTitleVisible = Boolean.Parse(node.Attributes.GetNamedItem("YaxisTitleVisible").Value);
				gcs.YaxisTitleText = node.Attributes.GetNamedItem("YaxisTitleText").Value;
				gcs.YaxisTitleFont = node.Attributes.GetNamedItem("YaxisTitleFont").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("YaxisTitleFontColor").Value);
				gcs.YaxisTitleFontColor = color;
				gcs.YaxisTitleFontSize = Int32.Parse(node.Attributes.GetNamedItem("YaxisTitleFontSize").Value);
				gcs.YaxisTitleFontItalic = Boolean.Parse(node.Attributes.GetNamedItem("YaxisTitleFontItalic").Value);
				gcs.YaxisTitleFontBold = Boolean.Parse(node.Attributes.GetNamedItem("YaxisTitleFontBold").Value);
				gcs.YaxisTitleFontUnderline = Boolean.Parse(node.Attributes.GetNamedItem("YaxisTitleFontUnderline").Value);
				gcs.YaxisValueDateCheck = Boolean.Parse(node.Attributes.GetNamedItem("YaxisValueDateCheck").Value);
				gcs.YaxisValueLogCheck = Boolean.Parse(node.Attributes.GetNamedItem("YaxisValueLogCheck").Value);
				gcs.YaxisValueNormalCheck = Boolean.Parse(node.Attributes.GetNamedItem("YaxisValueNormalCheck").Value);
				gcs.YaxisLogBaseItem = node.Attributes.GetNamedItem("YaxisLogBaseItem").Value;

				// These are for the save and load settings on grids
				if(node.Attributes.GetNamedItem("YaxisInterval") != null)
				{
					// When YaxisInterval is absent, the existing interval is kept.
					gcs.YaxisInterval = Int32.Parse(node.Attributes.GetNamedItem("YaxisInterval").Value);
				}

				// These are for updated axis settings, vs grid settings
				if(node.Attributes.GetNamedItem("YaxisMin") != null)
				{
					// YaxisMin guards YaxisMax as well, so a file with only YaxisMin throws. Both
					// values go through Int32.Parse, which rejects text with a fractional part
					// such as "2.5".
					gcs.YaxisMin = Int32.Parse(node.Attributes.GetNamedItem("YaxisMin").Value);
					gcs.YaxisMax = Int32.Parse(node.Attributes.GetNamedItem("YaxisMax").Value);
				}

				if(node.Attributes.GetNamedItem("YaxisAutoTicks") != null)
				{
					// When YaxisAutoTicks is absent, the current setting is kept.
					gcs.YaxisAutoTicks = Boolean.Parse(node.Attributes.GetNamedItem("YaxisAutoTicks").Value);
				}


			}
			else if(node.LocalName == "Title")
			{		
				// The Title section has no optional attributes, so every one written by
				// SaveGraphSettings must be present.
				gcs.ChartTitleVisible = Boolean.Parse(node.Attributes.GetNamedItem("ChartTitleVisible").Value);
				gcs.ChartTitleText = node.Attributes.GetNamedItem("ChartTitleText").Value;
				gcs.ChartTitleFont = node.Attributes.GetNamedItem("ChartTitleFont").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartTitleFontColor").Value);
				gcs.ChartTitleFontColor = color;
				gcs.ChartTitleFontSize = Int32.Parse(node.Attributes.GetNamedItem("ChartTitleFontSize").Value);
				gcs.ChartTitleTooltip = node.Attributes.GetNamedItem("ChartTitleTooltip").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartTitleBackColor").Value); 
				gcs.ChartTitleBackColor = color;
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartTitleBorderColor").Value); 
				gcs.ChartTitleBorderColor = color;
				gcs.ChartTitleSecVisible = Boolean.Parse(node.Attributes.GetNamedItem("ChartTitleSecVisible").Value);
				gcs.ChartTitleSecText = node.Attributes.GetNamedItem("ChartTitleSecText").Value;
				gcs.ChartTitleSecFont = node.Attributes.GetNamedItem("ChartTitleSecFont").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartTitleSecFontColor").Value);
				gcs.ChartTitleSecFontColor = color;
				gcs.ChartTitleSecFontSize = Int32.Parse(node.Attributes.GetNamedItem("ChartTitleSecFontSize").Value);
				gcs.ChartTitleSecAlignment = node.Attributes.GetNamedItem("ChartTitleSecAlignment").Value;
				gcs.ChartTitleSecDocking = node.Attributes.GetNamedItem("ChartTitleSecDocking").Value;
				gcs.ChartTitleSecDockInside = Boolean.Parse(node.Attributes.GetNamedItem("ChartTitleSecDockInside").Value);
			}
			else if(node.LocalName == "Legend")
			{
				// The Legend section has no optional attributes either. Border size and shadow
				// offset must be whole numbers.
				gcs.ChartLegendVisible = Boolean.Parse(node.Attributes.GetNamedItem("ChartLegendVisible").Value);
				gcs.ChartLegendDocking = node.Attributes.GetNamedItem("ChartLegendDocking").Value;
				gcs.ChartLegendTitleVisible = Boolean.Parse(node.Attributes.GetNamedItem("ChartLegendTitleVisible").Value);
				gcs.ChartLegendTitleText = node.Attributes.GetNamedItem("ChartLegendTitleText").Value;
				gcs.ChartLegendTitleFont = node.Attributes.GetNamedItem("ChartLegendTitleFont").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartLegendTitleFontColor").Value);
				gcs.ChartLegendTitleFontColor = color;
				gcs.ChartLegendTitleFontSize = Int32.Parse(node.Attributes.GetNamedItem("ChartLegendTitleFontSize").Value);
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartLegendBGBackColor").Value); 
				gcs.ChartLegendBGBackColor = color;
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartLegendBGSecBackColor").Value); 
				gcs.ChartLegendBGSecBackColor = color;
				gcs.ChartLegendGradient = node.Attributes.GetNamedItem("ChartLegendGradient").Value;
				gcs.ChartLegendHatchStyle = node.Attributes.GetNamedItem("ChartLegendHatchStyle").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartLegendBGBorderColor").Value); 
				gcs.ChartLegendBGBorderColor = color;
				gcs.ChartLegendBorderStyle = node.Attributes.GetNamedItem("ChartLegendBorderStyle").Value;
				gcs.ChartLegendBorderSize = Int32.Parse(node.Attributes.GetNamedItem("ChartLegendBorderSize").Value);
				gcs.ChartLegendShadowOffset = Int32.Parse(node.Attributes.GetNamedItem("ChartLegendShadowOffset").Value);
			}
			else if(node.LocalName == "Background")
			{				
				// The Background section is read the same way: every attribute is required, and
				// colors go through GetColorFromName.
				gcs.ChartAreaVisible = Boolean.Parse(node.Attributes.GetNamedItem("ChartAreaVisible").Value);	
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartAreaBackColor").Value);
				gcs.ChartAreaBackColor = color;
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartAreaSecBackColor").Value);
				gcs.ChartAreaSecBackColor = color;			
				gcs.ChartAreaGradient = node.Attributes.GetNamedItem("ChartAreaGradient").Value;
				gcs.ChartAreaHatchStyle = node.Attributes.GetNamedItem("ChartAreaHatchStyle").Value;
				gcs.ChartPlotAreaVisible = Boolean.Parse(node.Attributes.GetNamedItem("ChartPlotAreaVisible").Value);
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartPlotAreaBackColor").Value);
				gcs.ChartPlotAreaBackColor = color;
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartPlotAreaSecBackColor").Value); 
				gcs.ChartPlotAreaSecBackColor = color;
				gcs.ChartPlotAreaGradient = node.Attributes.GetNamedItem("ChartPlotAreaGradient").Value;
				gcs.ChartPlotAreaHatchStyle = node.Attributes.GetNamedItem("ChartPlotAreaHatchStyle").Value;
				color = GetColorFromName(node.Attributes.GetNamedItem("ChartPlotAreaBorderColor").Value); 
				gcs.ChartPlotAreaBorderColor = color;
				gcs.ChartPlotAreaBorderStyle = node.Attributes.GetNamedItem("ChartPlotAreaBorderStyle").Value;
				gcs.ChartPlotAreaBorderSize = Int32.Parse(node.Attributes.GetNamedItem("ChartPlotAreaBorderSize").Value);
				gcs.ChartPlotAreaBorderShadowOffset = Int32.Parse(node.Attributes.GetNamedItem("ChartPlotAreaBorderShadowOffset").Value);
			}
			else if(node.LocalName == "Series")
			{
				// ChartSeriesDisplayType gates the whole Series block. Without it, every series
				// property, including ChartSeriesShowSeries, keeps its prior value, even though
				// the other attributes may be present.
				if(node.Attributes.GetNamedItem("ChartSeriesDisplayType") != null)
				{
					gcs.ChartSeriesShowSeries = Boolean.Parse(node.Attributes.GetNamedItem("ChartSeriesShowSeries").Value);
					gcs.ChartSeriesDisplayType = node.Attributes.GetNamedItem("ChartSeriesDisplayType").Value;
					// The colors are read in the order 1 to 6, then 0. Each is an independent
					// assignment, so the order does not change the result.
					color = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor1").Value);
					gcs.ChartSeriesLineColor1 = color;
					color = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor2").Value);
					gcs.ChartSeriesLineColor2 = color;
					color = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor3").Value);
					gcs.ChartSeriesLineColor3 = color;
					color = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor4").Value);
					gcs.ChartSeriesLineColor4 = color;
					color = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor5").Value);
					gcs.ChartSeriesLineColor5 = color;
					color = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor6").Value);
					gcs.ChartSeriesLineColor6 = color;
					color = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesLineColor0").Value);
					gcs.ChartSeriesLineColor0 = color;
				
					gcs.ChartSeriesLineStyle = node.Attributes.GetNamedItem("ChartSeriesLineStyle").Value;
					gcs.ChartSeriesLineSize = Int32.Parse(node.Attributes.GetNamedItem("ChartSeriesLineSize").Value);
					gcs.ChartSeriesAntiAliasing = Boolean.Parse(node.Attributes.GetNamedItem("ChartSeriesAntiAliasing").Value);
					gcs.ChartSeriesShowMarkerLabel = Boolean.Parse(node.Attributes.GetNamedItem("ChartSeriesShowMarkerLabel").Value);
					gcs.ChartSeriesShowmarkerTooltip = Boolean.Parse(node.Attributes.GetNamedItem("ChartSeriesShowmarkerTooltip").Value);
					gcs.ChartSeriesMarkerShape = node.Attributes.GetNamedItem("ChartSeriesMarkerShape").Value;
					gcs.ChartSeriesMarkerShapeSize = Int32.Parse(node.Attributes.GetNamedItem("ChartSeriesMarkerShapeSize").Value);
					color = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesShapeFillColor").Value); 
					gcs.ChartSeriesShapeFillColor = color;
					color = GetColorFromName(node.Attributes.GetNamedItem("ChartSeriesShapeBorderColor").Value); 
					gcs.ChartSeriesShapeBorderColor = color;
					gcs.ChartSeriesMarkerShapeBorderSize = Int32.Parse(node.Attributes.GetNamedItem("ChartSeriesMarkerShapeBorderSize").Value);

					// A missing ChartSeriesIsTimeSeries leaves the current value in place. The
					// attributes after it are handled differently.
					if(node.Attributes.GetNamedItem("ChartSeriesIsTimeSeries") != null)
						gcs.ChartSeriesIsTimeSeries = Boolean.Parse(node.Attributes.GetNamedItem("ChartSeriesIsTimeSeries").Value);

					// Each of these falls back to a fixed value when missing. The defaults are:
					// secondary axis off, X date radio on with X number radio off, Y number radio
					// on with Y log radio off, both axes "Primary", and log base "10". A file
					// lacking them always ends up in that configuration, whatever gcs held before.
					if(node.Attributes.GetNamedItem("ChartSeriesAllowSecondaryAxis") != null)
						gcs.ChartSeriesAllowSecondaryAxis = Boolean.Parse(node.Attributes.GetNamedItem("ChartSeriesAllowSecondaryAxis").Value);
					else
						gcs.ChartSeriesAllowSecondaryAxis = false;

					if(node.Attributes.GetNamedItem("ChartSeriesSecXNumberRadioChk") != null)
						gcs.ChartSeriesSecXNumberRadioChk = Boolean.Parse(node.Attributes.GetNamedItem("ChartSeriesSecXNumberRadioChk").Value);
					else
						gcs.ChartSeriesSecXNumberRadioChk = false;

					if(node.Attributes.GetNamedItem("ChartSeriesSecXDateRadioChk") != null)
						gcs.ChartSeriesSecXDateRadioChk = Boolean.Parse(node.Attributes.GetNamedItem("ChartSeriesSecXDateRadioChk").Value);
					else
						gcs.ChartSeriesSecXDateRadioChk = true;

					if(node.Attributes.GetNamedItem("ChartSeriesSecYNumberRadioChk") != null)
						gcs.ChartSeriesSecYNumberRadioChk = Boolean.Parse(node.Attributes.GetNamedItem("ChartSeriesSecYNumberRadioChk").Value);
					else
						gcs.ChartSeriesSecYNumberRadioChk = true;

					if(node.Attributes.GetNamedItem("ChartSeriesSecYLogRadioChk") != null)
						gcs.ChartSeriesSecYLogRadioChk = Boolean.Parse(node.Attributes.GetNamedItem("ChartSeriesSecYLogRadioChk").Value);
					else
						gcs.ChartSeriesSecYLogRadioChk = false;

					if(node.Attributes.GetNamedItem("ChartSeriesSecXSecondary") != null)
						gcs.ChartSeriesSecXSecondary = node.Attributes.GetNamedItem("ChartSeriesSecXSecondary").Value;
					else
						gcs.ChartSeriesSecXSecondary = ("Primary");

					if(node.Attributes.GetNamedItem("ChartSeriesSecYSecondary") != null)
						gcs.ChartSeriesSecYSecondary = node.Attributes.GetNamedItem("ChartSeriesSecYSecondary").Value;
					else
						gcs.ChartSeriesSecYSecondary = "Primary";

					if(node.Attributes.GetNamedItem("ChartSeriesSecYLogBase") != null)
						gcs.ChartSeriesSecYLogBase = node.Attributes.GetNamedItem("ChartSeriesSecYLogBase").Value;
					else
						gcs.ChartSeriesSecYLogBase = "10";
				}
			}
		}




		/// <summary>
		/// Load the default setting stored in the application's assembly
		/// </summary>
		/// <param name="gcs"></param>
		public static void LoadGraphSettingDefaults(GraphControlSettings gcs)
		{				
			// The resource name must match the embedded file's full manifest name.
			// GetManifestResourceStream returns null when no resource has that name, which is
			// handled next.
			Stream stream=Assembly.GetExecutingAssembly().GetManifestResourceStream("TIME.Winforms.GraphControlTools.GraphSettingsDefault.xml");
			if(stream == null)
			{
				TIME.Management.Log.WriteError(null, "Could not find Graph Setting Default resource.");
				return;
			}

			// If the embedded XML fails to parse, the error is logged and gcs is left unchanged.
			// The finally block closes the stream on both the success and failure paths.
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.Load(stream);
			}
			catch
			{
				TIME.Management.Log.WriteError(null, "Unable to load Graph Control Settings.");
				return;
			}
			finally
			{
				stream.Close();
			}
	
			// This call is outside the try, so a missing or malformed attribute in the embedded
			// defaults throws to the caller.
			FillGraphSettings(doc, gcs);			
		}

		/// <summary>
		/// Load the graph settings from the file fileName, or from the default assembly resource if the file is not found
		/// </summary>
		/// <param name="fileName">The graph settings xml file</param>
		/// <param name="gcs"></param>
		public static void LoadGraphSetting(string fileName, GraphControlSettings gcs)
		{
			// Three outcomes are possible. A missing file logs at info level and loads the
			// embedded defaults. A file that fails to parse logs an error and loads the defaults.
			// A parsed file is applied over the current values.
			if (!File.Exists(fileName))
			{
				TIME.Management.Log.WriteInfo(null, "No Graph Settings file found. Using system defaults.");
				LoadGraphSettingDefaults(gcs);
				return;
			}
			
				
				XmlDocument doc = new XmlDocument();
				try
				{
					// Only reading and parsing the XML are guarded here. If the XML parses but an
					// attribute is missing or malformed, FillGraphSettings below throws to the
					// caller, and the defaults are not loaded in that case.
					doc.Load(fileName);
				}
				catch
				{
					TIME.Management.Log.WriteError(null, "Unable to load GraphSettings. Using system defaults.");
					LoadGraphSettingDefaults(gcs);
					return;
				}
	
				FillGraphSettings(doc, gcs);			
		}



		/// <summary>
		/// Finds the type, given a string naming a type (may contain version etc info too), even if the assembly (dll) is not loaded,
		/// by searching the subclasses of parentType.
		/// </summary>
		/// <param name="typeName"></param>
		/// <param name="parentType"></param>
		/// <returns></returns>
		public static Type findType(string typeName,  Type parentType)
		{
			// Type.GetType with throwOnError false returns null rather than throwing when the name
			// cannot be resolved, which is what lets the fallbacks below run.
			Type result=Type.GetType(typeName,false);
			if (result!=null) {return result;}
			// else we need to parse and filter out version etc info, and find it in the other dll
			string typeNameNoVersion=typeName.Split(new char[]{' ',','})[0];

			// The name was cut at the first space or comma. For "My.Ns.Foo, MyAsm,
			// Culture=neutral" only "My.Ns.Foo" is searched for among what Finder gathers for
			// parentType, so the assembly part plays no part in this lookup.
			Finder f=new Finder(parentType);
			result= f.getSubclassByName(typeNameNoVersion);

			if (result == null)
			{
				// Tried only when the subclass lookup returns null. It searches the same type
				// collection from f.types() through PreviousNamesAttribute.FindType.
				result = TIME.Core.Metadata.PreviousNamesAttribute.FindType(typeNameNoVersion, f.types());
			}

			// For the error text, the assembly name is the first comma-separated part after the
			// type name, trimmed. "My.Ns.Foo, MyAsm, Culture=neutral" gives "MyAsm"; a name with
			// no comma gives an empty string.
			if (result==null) {throw new Exception("Couldn't find valid Type for type:"+typeNameNoVersion+" in assembly: "+(typeName.IndexOf(',') >= 0 ? typeName.Substring(typeName.IndexOf(',') + 1).Split(',')[0].Trim() : "")+". Assemblies (e.g. DLL files) may be invalid or not loaded, or the type is deprecated.");}
			return result;	
		}


		/// <summary>
		/// Gets the type name in the form used by findType()
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		public static string getTypeName(Type t)
		{
			// Only types whose assembly is named exactly "System" keep the full assembly-qualified
			// name, including version, culture and key token. A type with a System namespace that
			// lives in a differently named assembly gets the short form below.
			if (t.Assembly.GetName().Name == "System") // return full name (class with namespace)
				return t.AssemblyQualifiedName;
			// Returns the type's full name and assembly simple name. For My.Ns.Foo in MyAsm this
			// gives "My.Ns.Foo, MyAsm", which Type.GetType can try directly and which findType's
			// split reduces to "My.Ns.Foo".
			return t.FullName + ", " + t.Assembly.GetName().Name; // drop version, token etc
		}

	}


}
