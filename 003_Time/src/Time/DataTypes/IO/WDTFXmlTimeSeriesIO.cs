/*
 * Reads WDTF XML time-series files into TIME time series, one series per observation member. This
 * format can only be loaded, not saved. load walks the document from the HydroCollection root down
 * to each observationMember and passes that node to loadObservationMemberTimeSeries. That method
 * gathers dates and values from the member's timeValuePair elements and builds the series through
 * makeTimeSeries. getUnit resolves the file's unit strings by checking a lazily built lookup table
 * before falling back to parsing, and every load replaces the result list in the inherited data
 * field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using TIME.Core;


namespace TIME.DataTypes.IO
{
    public class WDTFXmlTimeSeriesIO : MultiTimeSeriesIO
    {
        //these are units i couldn't work out how to parse out of the WDTF
        private Dictionary<string, Unit> wdtfToTIMEUnits;
        public Dictionary<string, Unit> WdtfToTIMEUnits
        {
            get
            {
                // The table is built on the first get and reused on every later get.
                if (wdtfToTIMEUnits == null)
                {
                    generateUnitDictionary();
                }
                return wdtfToTIMEUnits;
            }
        }

        private void generateUnitDictionary()
        {
            // Each call starts a fresh dictionary. All the keys are distinct, so none of the Add
            // calls throws on a duplicate.
            wdtfToTIMEUnits = new Dictionary<string, Unit>();
            wdtfToTIMEUnits.Add("%", Unit.PredefinedUnit(CommonUnits.percent));
            wdtfToTIMEUnits.Add("Cel", Unit.PredefinedUnit(DerivedQuantity.celsius));
            // Composite units are built by dividing predefined units, here energy per square
            // metre.
            wdtfToTIMEUnits.Add("J/m2", Unit.PredefinedUnit(DerivedQuantity.energy) / Unit.PredefinedUnit(CommonUnits.squareMetres));
            wdtfToTIMEUnits.Add("km", Unit.PredefinedUnit(CommonUnits.kilometres));
            wdtfToTIMEUnits.Add("kPa", Unit.parse("kPa"));
            wdtfToTIMEUnits.Add("m", Unit.PredefinedUnit(CommonUnits.metres));
            wdtfToTIMEUnits.Add("m/s", Unit.PredefinedUnit(CommonUnits.metresPerSecond));
            wdtfToTIMEUnits.Add("m2", Unit.PredefinedUnit(CommonUnits.squareMetres));
            wdtfToTIMEUnits.Add("m3/s", Unit.PredefinedUnit(CommonUnits.cubicMetresPerSecond));
            wdtfToTIMEUnits.Add("mg/L", Unit.PredefinedUnit(CommonUnits.mgPerL));
            wdtfToTIMEUnits.Add("ML", Unit.PredefinedUnit(CommonUnits.megaLitre));
            wdtfToTIMEUnits.Add("ML/d", Unit.PredefinedUnit(CommonUnits.MLPerDay));
            wdtfToTIMEUnits.Add("ML/wk", Unit.PredefinedUnit(CommonUnits.MLPerWeek));
            wdtfToTIMEUnits.Add("mm", Unit.PredefinedUnit(CommonUnits.millimetres));
            wdtfToTIMEUnits.Add("s", Unit.PredefinedUnit(CommonUnits.second));
            wdtfToTIMEUnits.Add("uS/cm", Unit.parse("uS") / Unit.PredefinedUnit(CommonUnits.centimetres));
            wdtfToTIMEUnits.Add("V", Unit.PredefinedUnit(DerivedQuantity.electricPotentialDifference));
            wdtfToTIMEUnits.Add("W/m2", Unit.PredefinedUnit(DerivedQuantity.power) / Unit.PredefinedUnit(CommonUnits.squareMetres));
            wdtfToTIMEUnits.Add("L/s", Unit.PredefinedUnit(CommonUnits.LPerSecond));
        }



        public override string description()
        {
            return "WDTF v1.0 XML Time Series format";
        }

        public override string filter()
        {
            return ".xml";
        }

        public override void load(FileReader reader)
        {
            // Each load starts a new list, discarding the series from any earlier load.
            data = new ArrayList();

            XmlDocument responseDoc = new XmlDocument();
            responseDoc.Load(reader.fileStream());

            foreach (XmlNode rootNode in responseDoc.ChildNodes)
            {
                // Names are compared with their prefix, so only elements written with exactly the
                // wdtf prefix are recognised. All other top-level nodes are skipped.
                if (rootNode.Name == "wdtf:HydroCollection")//the root node for a WDTF xml file                 
                {
                    //wdtf:observationMember - node in the WDTF standard  

                    foreach (XmlNode node in rootNode.ChildNodes)
                    {
                        if (node.Name == "wdtf:observationMember")
                        {
                            //each observationMember has a piece of metadata, and a set of timestamps and values
                            //one member = one timeSeries in TIMe

                            data.Add(loadObservationMemberTimeSeries(node));
                        }
                    }
                }
            }
        }

            /// <summary>
            /// Flattens one observationMember into parallel date and value lists by descending
            /// through TimeSeriesObservation, result and TimeSeries. Every matching element at each
            /// level contributes, so pairs from several such branches end up in one series.
            /// </summary>
            private TimeSeries loadObservationMemberTimeSeries(XmlNode node)
            {
                List<DateTime> dates = new List<DateTime>();
                List<double> values = new List<double>();

                // Stays empty if no defaultUnitsOfMeasure element is met, in which case getUnit
                // receives an empty string.
                string unitString = string.Empty;
                //wdtf:TimeSeriesObservation node
                foreach (XmlNode observationNode in node.ChildNodes)
                {
                    if (observationNode.Name == "wdtf:TimeSeriesObservation")
                    {
                        //wdtf:result node
                        foreach (XmlNode resultNode in observationNode.ChildNodes)
                        {
                            if (resultNode.Name == "wdtf:result")
                            {
                                //series node wdtf:TimeSeries
                                foreach (XmlNode seriesNode in resultNode.ChildNodes)
                                {
                                    if (seriesNode.Name == "wdtf:TimeSeries")
                                    {
                                        //handle defaultUnitsOfMeasure and the list of value pairs
                                        foreach (XmlNode valuesNode in seriesNode.ChildNodes)
                                        {
                                            if (valuesNode.Name == "wdtf:defaultUnitsOfMeasure")
                                            {
                                                // Takes the value of the first child, which is text
                                                // or CDATA. Nodes are read in document order, so a
                                                // conversion uses whichever default unit has been
                                                // read so far.
                                                unitString = valuesNode.ChildNodes[0].Value;//has no subnodes, but does have a CDATA node
                                            }


                                            if (valuesNode.Name == "wdtf:timeValuePair")//happens many times, once for each pair
                                            {
                                                string date = string.Empty;
                                                string val = string.Empty;
                                                string uom = string.Empty;
                                                bool nilValue = false;

                                                // Attributes are matched by full name. A pair with
                                                // no time attribute leaves date empty, and
                                                // DateTime.Parse below then throws.
                                                foreach (XmlAttribute attribute in valuesNode.Attributes)
                                                {
                                                    if (attribute.Name == "time")
                                                    {
                                                        date = attribute.Value;
                                                    }

                                                    if (attribute.Name == "xsi:nil")
                                                    {
                                                        // Only the literal string true marks a nil value.
                                                        nilValue = attribute.Value == "true";
                                                    }

                                                    if (attribute.Name == "uom")
                                                    {
                                                        uom = attribute.Value;
                                                    }
                                                }

                                                if (nilValue)
                                                {
                                                    // Nil entries get the library's null marker. It is
                                                    // written as a string and parsed back below like any
                                                    // other value, and the uom check skips conversion
                                                    // for it.
                                                    val = Data.DEFAULT_NULL_VALUE.ToString();
                                                }
                                                else
                                                {
                                                    val = valuesNode.ChildNodes[0].Value;
                                                }

                                                // Conversion happens only when the pair carries its
                                                // own uom attribute; otherwise the number is stored
                                                // unchanged.
                                                if (uom != string.Empty && !nilValue)
                                                {
                                                    double valDouble = double.Parse(val);
                                                    Unit unit = getUnit(uom);
                                                    Unit units = getUnit(unitString);
                                                    // Calls convert on the pair's unit, passing the
                                                    // series default unit. The result is turned back
                                                    // into a string so both paths share the parse below.
                                                    double d = unit.convert(valDouble, units);
                                                    val = d.ToString();
                                                }

                                                // Dates and values are appended together, which
                                                // keeps the two lists the same length and aligned by
                                                // index.
                                                dates.Add(DateTime.Parse(date));
                                                values.Add(double.Parse(val));

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return makeTimeSeries(dates, values, unitString);
            }

            /// <summary>
            /// Resolution order is the hand-built table, then Unit.tryParse, then the predefined
            /// none unit, so an unrecognised string never throws here. For example, "mg/L" comes
            /// from the table, while a string that tryParse rejects yields none.
            /// </summary>
            private Unit getUnit(string unitString)
            {
                if (WdtfToTIMEUnits.ContainsKey(unitString))
                {
                    return WdtfToTIMEUnits[unitString];
                }
                else
                {
                    Unit returnUnit;
                    if (Unit.tryParse(unitString, out returnUnit))
                    {
                        return returnUnit;
                    }
                    else
                    {
                        return (Unit.PredefinedUnit(CommonUnits.none));
                    }
                }
            }
            private TimeSeries makeTimeSeries(List<DateTime> dates, List<double> values, string unitString)
            {
                // The series is built from the aligned lists. Its units come only from the default
                // unit string, because per-pair units were already converted while reading.
                TimeSeries ts = Utils.TimeSeriesUtility.getTimeSeries(dates, values);

                ts.units = getUnit(unitString);
                return ts;
            }

        public override bool canSave(String filename)
        {
            // Saving is never offered for this format.
            return false;
        }


    }
}
