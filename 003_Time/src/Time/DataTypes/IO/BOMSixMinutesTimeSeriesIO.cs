/*
 * Reads a text file of one day per line, each line holding a yyyyMMdd date and up to 240
 * fixed-width values, and turns it into one continuous six-minute TimeSeries. load skips the first
 * line and builds the series name from the tokens of the second line. parseLine then fills the
 * parallel _dates and _values lists, and makeTimeSeries builds the series from them. Days missing
 * between the listed dates are filled a whole day at a time with either 0 or the series null
 * value. Saving is not supported.
 */
using System;
using System.Collections.Generic;
using System.IO;

using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO {
	[Ignore]
	public class BOMSixMinutesTimeSeriesIO : BasicTimeSeriesIO {
		/// <summary>
		/// Parallel lists: the entry at index i of _dates is the day whose values are at index i of
		/// _values.
		/// </summary>
		private List<DateTime> _dates;
		private List<double[]> _values;

		public BOMSixMinutesTimeSeriesIO() { }

		//      20070615  to   20070725            
		//01234567890123456789012345678901234567890 
		private const int INDEX_START_DATE = 12;
		private const int LENGTH_DATE      =  8;
		private const int LENGTH_YEAR      =  4;
		private const int LENGTH_MONTH     =  2;
		private const int LENGTH_DAY       =  2;
		/// <summary>
		/// Each value occupies a field exactly 7 characters wide.
		/// </summary>
		private const int LENGTH_NUMBER        =  7;

		/// <summary>
		/// 24 hours times 10 six-minute steps per hour.
		/// </summary>
		private const int NUM_ENTRIES_PER_DAY  = 240;

		public override string description() {
			return "Six minutes step time series - Australian Bureau of Meteorology";
		}

		public override string filter() {
			return ".bsm";
		}

		public override void load(FileReader reader) {
			string line = "";
			StreamReader sr = null;
			int lineNum = 0;
			try {
				_dates = new List<DateTime>();
				_values = new List<double[]>();

				sr = new StreamReader( reader.fileStream() );

				//Read the first two lines.
				sr.ReadLine();
				line = sr.ReadLine();
				lineNum++;

				//Get the unique part of the file name
				string[] toks = DataFileIO.splitOnWhitespace(line);
				// Joins token 0 with tokens 2 onward, leaving out token 1: "A B C D" gives "A C
				// D".
				string uniqPart = toks[0]; for(int i = 2; i < toks.Length; i++) { uniqPart += " " + toks[i]; }


				//the data lines...
				while ((line = sr.ReadLine()) != null) {
					lineNum++;
					parseLine(line);
				}

				makeTimeSeries();
				this.timeSeries.name = uniqPart;

			} catch (DataFileIOException) { // io exceptions etc
				throw;
			} catch(Exception e) {//unexpected problems
				string errLine = "";
				if (line != null && line != "") {
					errLine = "line " + lineNum + " is: " + DataFileIO.truncateLine(line);
				}

				throw new LoadDataFileIOException(this, "Error reading line", errLine , e);
			} finally {
				if(sr != null) { sr.Close(); }
			}
		}

		public override bool canSave(String filename) { return false; }

		public override void save(FileWriter writer) {
			throw new DataFileIOException(this, "The save method is not implemented yet");
		}

		private void makeTimeSeries() {
			DateTime start = _dates[0];
			DateTime end = _dates[_dates.Count - 1];
			// The last day counts in full. For 20070615 to 20070617 the span is 3 days, giving 720
			// items.
			System.TimeSpan days = (end.AddDays(1) - start);
			TimeSeries ts = new TimeSeries(start, TimeStep.SixMinutes, days.Days * NUM_ENTRIES_PER_DAY);
			
			//fill the times.
			int item = 0;
			DateTime d;
			DateTime lastD;
			double[] record;
			int numDates = _dates.Count;
			for(int i = 0; i < numDates; i++) {
				d = _dates[i];
				// While the next item's time is behind the listed date, whole days of filler are
				// written. For dates 20070615 and 20070617, day 16 (items 240 to 479) becomes
				// zeros before day 17's values.
				while (d != ts.timeForItem(item)) {
					lastD = _dates[i - 1];
					for (int j = 0; j < NUM_ENTRIES_PER_DAY; j++) {
						// Filler is NullValue only when the gap crosses into a later year and the
						// previous listed day is in an earlier year than the item. Every other gap
						// is filled with 0.
						if (d.Year > ts.timeForItem(item).Year) {
							if (lastD.Year == ts.timeForItem(item).Year) {
								//Last day of the time step year
								ts[item] = 0;
							} else {
								//Two days missing. Data set incomplete.
								ts[item] = ts.NullValue;
							}
						} else { //Zero filling beginning of the bsm file.
							ts[item] = 0;
						}
						item++;
					}
				}
				record = _values[i];
				for (int j = 0; j < NUM_ENTRIES_PER_DAY; j++) {
					ts[item] = record[j];
					item++;
				}
			}
			timeSeries = ts;
		}

		private void parseLine(String line) {			
			_dates.Add( parseDate(line.Substring(INDEX_START_DATE, LENGTH_DATE)) ); //Read day
			_values.Add ( valuesInLine(line) ); //Read day entries.
		}

		private double[] valuesInLine(String fullLine) {
			int lineLen = fullLine.Length;
			// 20 is INDEX_START_DATE plus LENGTH_DATE (12 + 8), so values start right after the
			// date.
			int currPos = 20; //Start after the index column in the file.
			double[] vals = new double[NUM_ENTRIES_PER_DAY];
			String val;
			for (int j = 0; j < NUM_ENTRIES_PER_DAY; j++) {
				vals[j] = Data.DEFAULT_NULL_VALUE;
			}
			for (int j = 0; j < NUM_ENTRIES_PER_DAY; j++) {
				//read 7 characters from current position.
				if (currPos + LENGTH_NUMBER > lineLen) {
					break;
				}
				val = fullLine.Substring(currPos, LENGTH_NUMBER);
				vals[j] = DataFileIO.stringToValue(val);
				//Move to next 7 characters.
				currPos += LENGTH_NUMBER;
			}
			return vals;
		}

		/// <summary>
		/// Expects yyyyMMdd: "20070615" gives year 2007, month 6, day 15.
		/// </summary>
		private DateTime parseDate(String str) {
			return new DateTime(year(str), month(str), day(str));
		}

		private int year(String str) {
			return parse(str, 0, LENGTH_YEAR);
		}

		private int month(String str) {
			return parse(str, 4, LENGTH_MONTH);
		}

		private int day(String str) {
			return parse(str, 6, LENGTH_DAY);
		}

		private int parse(String str, int startIndex, int length) {
			return int.Parse(str.Substring(startIndex, length));
		}

	}
}
