using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

using TIME.DataTypes.TimeSeriesImplementation;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.Core.Units;

namespace TIME.DataTypes.IO {
	public class BinaryTimeSeriesIO : BasicTimeSeriesIO, IDisposable {
		//Description of the headers of the file.
		private TimeSeriesDescription _description = new TimeSeriesDescription();
		//Precision in which the binary data is stored.
		private Core.Precision _precision = Core.Precision.DOUBLE;
		//Basic extension to identify the binary time series files.
		public const String EXTENSION = ".bts";
		//File extension for the shallow copy of the binary time series file.
		public const String SHADOW_FILE_EXT = ".ShaddowFile";
		//List of accepted types for the dates in the headers.
		private static readonly string[] DATEFORMATS = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd", "dd/MM/yyyy HH:mm", "g", "dd/MM/yyyy" ,"d/MM/yyyy", "dd/M/yyyy", "d/M/yyyy", "d/MM/yyyy HH:mm" };
		//List of common US dates.
		private static readonly string[] DATEFORMATS_US = { "g","MM/dd/yyyy", "M/d/yyyy","M/dd/yyyy","MM/dd/yyyy","MM/d/yyyy", "MM/dd/yyyy hh:mm" };

		private System.IO.StreamReader sr;
		private System.IO.StreamWriter sw;
		private FileStream fs;
		private BinaryWriter bw;


		//Path of the input file.
		private string filePath;
		//Name of the shadow copy created for the input file.
		private string shadowPath;
		//Current line being read from the input file.
		private string line;
		//Current elements separared by whitespace in the character line being read.
		private String[] elements;
		//Starting position of the binary data.
		private long pos;

		#region Preparation for reading file 

		/// <summary>
		/// Create the shadow file for the FileName given.
		/// </summary>
		private void makeShadowFile() {
			makeUniqueShadowPath();
			File.Copy(filePath, shadowPath);
		}

		/// <summary>
		/// Create a unique path for a shadow file in the temporary folder.
		/// </summary>
		public string getUniqueShadowFilePath()
		{
			//create a temp file
			string temp = Path.GetTempFileName();
			//change its extension to .shadow
			string shadow = Path.ChangeExtension(temp, SHADOW_FILE_EXT);
			//delete the temp file
			File.Delete(temp);
			//return the path to the shadow file
			return shadow;
		}

		/// <summary>
		/// For a given path dissected into the folder path and the file name, create a path for the shadow before it can be accessed
		/// </summary>
		private void makeUniqueShadowPath() {
			string path;
			string name = Path.GetFileName(filePath);
			if (filePath.Contains("\\")) {
				path = filePath.Substring(0, filePath.LastIndexOf("\\"));
				name = filePath.Substring(filePath.LastIndexOf("\\"));

			} else {
				path = Path.Combine(Path.GetTempPath(), "shadows");
				if (!Directory.Exists(path)) {
					Directory.CreateDirectory(path);
				}
				path += Path.DirectorySeparatorChar;
			}
			if (name.LastIndexOf(".") >= 0) {
				name = name.Substring(0, name.LastIndexOf("."));
			}
			shadowPath = path + name + SHADOW_FILE_EXT;
			int i = 0;
			while (File.Exists(shadowPath)) {
				shadowPath = path + name + i + SHADOW_FILE_EXT;
				i++;
			}
		}
		#endregion

		/// <summary>
		/// Load the information of a TimeSeries given its file name.
		/// </summary>
		/// <param name="reader">Name of the file with the Binary Time Series information</param>
		public override void load(FileReader reader) {
			filePath = reader.FileName;
			makeShadowFile();
			try {
				fs = reader.fileStream(FileMode.Open, 1024 * 1024);
				sr = new StreamReader(fs);
				readHeader(sr);
				LazyTimeSeriesState lazyState = new LazyTimeSeriesState(shadowPath,_description.temporalDescription.timeStep,_description.temporalDescription.startDate,_description.temporalDescription.endDate,pos,_description.dataDescription.precision);
				timeSeries = new TimeSeries(lazyState);
				timeSeries.units = _description.dataDescription.units;
				timeSeries.name = _description.dataDescription.name;
				timeSeries.NullValue = _description.dataDescription.missingData;
				this._precision = _description.dataDescription.precision;
			} finally {
				if (fs != null) {
					fs.Close();
				}
			}
		}

		internal void readHeader(StreamReader sr) {
			try {
				this._description = new TimeSeriesDescription();
				line = sr.ReadLine();
				if (line != null) line = line.Trim();
				//initialize position
				int position = sr.CurrentEncoding.GetByteCount(line) + 2; 
				String startDate = "";
				String endDate = "";

				while (!line.StartsWith("*")) { //If start of binary data.  
					if (!line.StartsWith("Binary TimeSeries")) {
						elements = DataFileIO.splitOnWhitespace(line);
						if (elements[0] == "TimeStep") {
							_description.temporalDescription.timeStep = TimeStep.FromName(line.Substring(elements[0].Length + 1));
						} else if (elements[0] == "Name") {
							if (elements.Length > 1) {
								_description.dataDescription.name = line.Substring(elements[0].Length + 1);
							} else {
								_description.dataDescription.name = "BinaryTimeSeries";
							}

						} else if (elements[0] == "MissingData") {
							_description.dataDescription.missingData = double.Parse(elements[1]);
						} else if (elements[0] == "Units") {
							if (elements.Length == 1) {
								_description.dataDescription.units = NoUnit.instance;
							} else {
								Unit u = _description.dataDescription.units;
								UnitParser.tryParse(elements[1], out u);
								_description.dataDescription.units = u;
							}
						} else if (elements[0] == "StartDate") {
							startDate = line;
						} else if (elements[0] == "EndDate") {
							endDate = line;
						} else if (elements[0] == "Precision") {
							String str = elements[1];
							if (Core.Precision.DOUBLE.ToString() == str) {
								_description.dataDescription.precision = Core.Precision.DOUBLE;
							} else if (Core.Precision.INT.ToString() == str) {
								_description.dataDescription.precision = Core.Precision.INT;
							} else if (Core.Precision.SINGLE.ToString() == str) {
								_description.dataDescription.precision = Core.Precision.SINGLE;
							}
						}
					}
					line = sr.ReadLine();
					if (line == null) {
						return;
					} else {
						position += sr.CurrentEncoding.GetByteCount(line) + 2;
						line = line.Trim();
					}

				}
				//read the dates.
				if ((startDate.Length > 0) && (endDate.Length > 0)) {
					//Parse start date.
					elements = DataFileIO.splitOnWhitespace(startDate);
					bool wasUs;
					_description.temporalDescription.startDate = parseDate(elements, false, out wasUs);
					if (wasUs) {
						elements = DataFileIO.splitOnWhitespace(endDate);
						_description.temporalDescription.endDate = parseDate(elements, true, out wasUs);
					} else {
						elements = DataFileIO.splitOnWhitespace(endDate);
						_description.temporalDescription.endDate = parseDate(elements, false, out wasUs);
						if (wasUs) {
							elements = DataFileIO.splitOnWhitespace(startDate);
							_description.temporalDescription.startDate = parseDate(elements, true, out wasUs);
						}
					}

				} 
				pos = position;

			} catch {
				if (sr != null) {
					sr.Close();
				}
				throw;
			}
		}

		/// <summary>
		/// Parse a date from the list of elements.
		/// </summary>
		private System.DateTime parseDate(String[] elements, bool forceUS, out bool wasUs) {
			bool isDate = false;
			wasUs = false;

			if (_description != null && _description.temporalDescription != null) {
				TemporalDescription temp = _description.temporalDescription;
				if (temp.timeStep != null) {
					DateTime d = new DateTime(1900, 1, 1);
					if (temp.timeStep.timeStepLengthAfter(d).TotalSeconds >= 86400) {
						isDate = true;
					}
				}
			}
			String date = elements[1];
			if (!isDate) {
				for (int i = 2; i < elements.Length; i++) { //Start with the time, after number of days.
					date = date + " " + elements[i];
				}
			}
			DateTime d1;
			if (forceUS) {
				if (DateTime.TryParseExact(date, DATEFORMATS_US, null, DateTimeStyles.AssumeLocal, out d1)) {
					return d1;
				} 
			} else {
				if (DateTime.TryParseExact(date, DATEFORMATS, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeLocal, out d1)) {
					return d1;
				} else if (DateTime.TryParseExact(date, DATEFORMATS, null, DateTimeStyles.AssumeLocal, out d1)) {
					return d1;
				} else if (DateTime.TryParseExact(date, DATEFORMATS_US, null, DateTimeStyles.AssumeLocal, out d1)) {
					wasUs = true;
					return d1;
				} 
			}
			throw new Exception("Date time could not be parsed + " + date);
		}

		//Reads the data using the appropriate precision.
		internal void readData(BinaryReader br) {
			for (int i = 0; i < timeSeries.count(); i++) {
				switch (_precision) {
					case Core.Precision.DOUBLE:
						timeSeries[i] = br.ReadDouble();
						break;
					case Core.Precision.INT:
						timeSeries[i] = br.ReadInt32();
						break;
					case Core.Precision.SINGLE:
						timeSeries[i] = br.ReadSingle();
						break;
				}
			}
		}

		#region Saving procedure

		/// <summary>
		/// Save the time series into a binary time series file.
		/// </summary>
		public override void save(FileWriter writer) {
			fs = writer.fileStream(FileMode.Create, 1024 * 1024);
			try {
				sw = new StreamWriter(fs);
				defineDescription();
				writeHeader(sw, _description);
				pos = sw.BaseStream.Position;
				//Create a writer for the binary information.
				bw = new BinaryWriter(fs);
				bw.BaseStream.Position = pos;
				writeData(bw);
				bw.Flush();
			} finally {
				fs.Close();
			}
		}

		/// <summary>
		/// Fill the description of the headers from the time series.
		/// </summary>
		private void defineDescription() {
			_description = new TimeSeriesDescription();
			TimeSeries ts = timeSeries;
			_description.dataDescription.name = ts.name;
			_description.dataDescription.missingData = ts.NullValue;
			_description.dataDescription.units = ts.units;
			_description.temporalDescription.timeStep = ts.timeStep;
			_description.temporalDescription.startDate = ts.Start;
			_description.temporalDescription.endDate = ts.End;
			_description.dataDescription.precision = _precision;
		}

		/// <summary>
		/// Write the header of the binary file into the stream.
		/// </summary>
		internal static void writeHeader( StreamWriter sw , TimeSeriesDescription description ) {
			try {
				//CR LF on every OS: readHeader counts two characters per line break.
				String lb = "\r\n";

				String header = "";
				header += "Binary TimeSeries" + lb;
				header += "TimeStep " + description.temporalDescription.timeStep.Name + lb;
				header += "Name " + description.dataDescription.name + lb;
				header += "MissingData " + description.dataDescription.missingData + lb;
				header += "Units " + description.dataDescription.units + lb;
				header += "StartDate " + description.temporalDescription.startDate.ToString(DATEFORMATS[0], CultureInfo.InvariantCulture.DateTimeFormat) + lb;
				header += "EndDate " + description.temporalDescription.endDate.ToString(DATEFORMATS[0], CultureInfo.InvariantCulture.DateTimeFormat) + lb;
				header += "Precision " + description.dataDescription.precision + lb;
				header += "*" + lb;
				
				sw.Write(header);
				sw.Flush();
			} catch {
				if (sw != null) {
					sw.Close();
				}
				throw;
			}
		}

		//Read all the information in the TimeSeries class into a streamWriter.
		internal void writeData(BinaryWriter bw) {
			try {
				TimeSeries ts = timeSeries;
				for (int i = 0; i < ts.count(); i++) {
					switch (_description.dataDescription.precision) {
						case Core.Precision.INT: bw.Write((int)ts[i]); break;
						case Core.Precision.SINGLE: bw.Write((float)ts[i]); break;
						default: bw.Write(ts[i]); break;
					}
				}
			} catch {
				if (bw != null) {
					bw.Close();
				}
				throw;
			}
		}

		internal void writeBlankData(BinaryWriter bw) {
			try {
				int num = _description.temporalDescription.numSteps();
				for (int j = 0; j < num; j++) {
					switch (_description.dataDescription.precision) {
						case Core.Precision.DOUBLE: bw.Write(_description.dataDescription.missingData); break;
						case Core.Precision.INT: bw.Write((int)_description.dataDescription.missingData); break;
						case Core.Precision.SINGLE: bw.Write((float)_description.dataDescription.missingData); break;
					}
				}
				bw.Flush();
			}catch{
				if (bw != null) {
					bw.Close();
				}
				throw;
			}
		}

		#endregion

		#region Accessor Methods
		public virtual void Dispose() {

		}

		public TimeSeriesDescription Description {
			get { return _description; }
			set { this._description = value; this._precision = _description.dataDescription.precision; }
		}

		public Core.Precision Precision {
			get { return this._precision; }
			set { this._precision = value; this._description.dataDescription.precision = value; }
		}

		public long StartDataIndex {
			get { return pos; }
		}
		#endregion

		#region DataFile Methods
		/// <summary>
		/// Load strategy description for this instance. It applies to any instances of of this strategy.   
		/// </summary>
		public override string description() {
			return "Binary Time Series";
		}
		/// <summary>
		/// Extension of the input files.
		/// </summary>
		public override string filter() {
			return EXTENSION;
		}
		#endregion
	}
}
