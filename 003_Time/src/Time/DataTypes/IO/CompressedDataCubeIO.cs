/*
 * Stores a DataCube as a zip archive and reads it back. The first entry holds an ESRI binary
 * raster header taken from raster 0. The second holds START, END and TIMESTEP lines. Each later
 * entry holds the binary data of one raster, in cube order. load calls readHeaders first; that
 * consumes both header entries and creates _cube. Every remaining entry is then decoded with the
 * same header bytes and copied into the next raster by position, so entry names are not used when
 * reading.
 */
using System;
using System.IO;
using TIME.Core;

using Ionic.Zip;
using Ionic.Zlib;

namespace TIME.DataTypes.IO {
	public class CompressedDataCubeIO : AbstractDataCubeIO {
		/// <summary>
		/// Must be the name of the first entry, or readHeaders throws an IOException.
		/// </summary>
		public const string RASTER_HEADER = "raster.hdr";
		/// <summary>
		/// Must be the name of the second entry.
		/// </summary>
		public const string TEMPORAL_HEADER = "timeseries.hdr";
		
		public override string filter() {
			return ".dcz";
		}

		public override String description() {
			return "Compressed Data Cubes";
		}

		public override void load(FileReader reader) {
			string filename = reader.FileName;
			FileStream fs = reader.fileStream();
			using (ZipInputStream zis = new ZipInputStream(fs)) {
				byte[] hdrInBytes = readHeaders(zis, filename);


				ZipEntry ze;
				int i = 0;
				ESRIBinaryRasterIO io = null;
				while ((ze = zis.GetNextEntry()) != null) {
					// Entries with an empty name are skipped and do not advance the raster index.
					if (ze.FileName != string.Empty) {
						io = new ESRIBinaryRasterIO();
						// Each entry gets a fresh reader over the saved header bytes, because
						// reading a header consumes its stream.
						io.readHeader(new StreamReader(new MemoryStream(hdrInBytes)));
						io.readBinaryData(new BinaryReader(zis), io._lsbfirst, filename);
						// Rasters are matched to entries by order, so the k-th data entry fills
						// raster k.
						_cube.getRaster(i).copyFrom(io.Raster);
						i++;
						// Progress is a fraction of the cube: after 3 of 12 rasters it reports
						// 0.25.
						OnUpdateIO((double)i / (double)_cube.length, "Loading", filename);
					}
				}
				zis.Close();
			}
		}

		public override void save(FileWriter writer) {
			FileStream fs = writer.fileStream();
			ZipOutputStream zos = new ZipOutputStream(fs);
			zos.CompressionLevel = CompressionLevel.Level6;
			
			writeRasterHeader(zos);
			writeTemporalHeader(zos);
			//Encoding an array into the zos
			ESRIBinaryRasterIO data;
			MemoryStream memStream;
			for (int k = 0; k < _cube.length; k++) {
				Raster r = _cube.getRaster(k);
				data = new ESRIBinaryRasterIO();
				data.use(r);
				memStream = new MemoryStream();
				data.writeBinaryData(new BinaryWriter(memStream), "zip file entry");
				// Names each entry with the cube's date string for index k followed by the raster
				// file extension.
				zos.PutNextEntry( dateString(_cube,k) + data.filter());
				zos.Timestamp = ZipEntryTimestamp.Windows;
				// GetBuffer can be longer than the written data, so only Length bytes are copied.
				zos.Write(memStream.GetBuffer(), 0, (int)memStream.Length);
			}
			zos.Close();
		}

		/// <summary>
		/// Daily strings read as yyyyMMdd, monthly as yyyyMM with day 1, annual as yyyy. Hourly and
		/// EvenTimeStep strings read as yyyyMMddHHmm, so "200706151230" gives 2007-06-15 12:30:00.
		/// Any other step returns 1900-01-01.
		/// </summary>
		public DateTime fromDateString(String s, TimeStep ts) {
			if (ts == TimeStep.Daily) {
				return new DateTime(int.Parse(s.Substring(0, 4)), int.Parse(s.Substring(4, 2)), int.Parse(s.Substring(6, 2)));
			} else if (ts == TimeStep.Monthly) {
				return new DateTime(int.Parse(s.Substring(0, 4)), int.Parse(s.Substring(4, 2)), 1);
			} else if (ts == TimeStep.Annual) {
				return new DateTime(int.Parse(s), 1, 1);
			} else if (ts == TimeStep.Hourly || ts is EvenTimeStep) {
				return new DateTime(int.Parse(s.Substring(0, 4)), int.Parse(s.Substring(4, 2)), int.Parse(s.Substring(6, 2)), int.Parse(s.Substring(8, 2)), int.Parse(s.Substring(10, 2)), 0);
			}
			return new DateTime(1900, 1, 1);
		}		

		private void writeTemporalHeader(ZipOutputStream ss) {
			MemoryStream ms = new MemoryStream();
			StreamWriter outStream = new StreamWriter(ms);
			outStream.WriteLine("START    " + dateString(_cube, 0));
			outStream.WriteLine("END      " + dateString(_cube, _cube.length - 1));
			// readHeaders reads this line with a two-part split and takes the second part as the
			// step name.
			outStream.WriteLine("TIMESTEP " + _cube.timeStep.Name);
			outStream.Flush();
			ss.PutNextEntry(TEMPORAL_HEADER);
			ss.Timestamp = ZipEntryTimestamp.Windows;
			ss.Write(ms.GetBuffer(), 0, (int)ms.Length);
		}

		private void writeRasterHeader(ZipOutputStream ss) {
			//Write raster information in the first entry of the DCZ file.
			ESRIBinaryRasterIO io = new ESRIBinaryRasterIO();
			// Only raster 0's header is stored, and load applies it to every raster.
			io.use(_cube.getRaster(0));
			
			using (MemoryStream ms = new MemoryStream()) {
				using (StreamWriter outStream = new StreamWriter(ms)) {
					io.writeHeader(outStream);
					outStream.Flush();
					ss.PutNextEntry(RASTER_HEADER);
					ss.Timestamp = ZipEntryTimestamp.Windows;
					ss.Write(ms.GetBuffer(), 0, (int)ms.Length);
				}
			}
		}

		private byte[] readHeaders(ZipInputStream s , String filename ) {
			ZipEntry firstEntry = s.GetNextEntry();
			if (firstEntry.FileName != RASTER_HEADER) {
				throw new IOException("Error reading Compressed Data Cube: " + filename);
			}
			byte[] rasterInBytes;
			using (MemoryStream headerStream = new MemoryStream()) {
				byte[] buffer = new byte[4096];
				int n;
				// Copies the current entry until Read returns 0 at the entry's end.
				while ((n = s.Read(buffer, 0, buffer.Length)) > 0) {
					headerStream.Write(buffer, 0, n);
				}
				rasterInBytes = headerStream.ToArray();
			}

			ESRIBinaryRasterIO io = new ESRIBinaryRasterIO();
			io.readHeader(new StreamReader(new MemoryStream(rasterInBytes)));

			ZipEntry timeInfo = s.GetNextEntry();
			if (timeInfo.FileName != TEMPORAL_HEADER) {
				throw new IOException("Error reading compressed data cube: " + filename);
			}
			StreamReader r = new StreamReader(s);
			string startDate = r.ReadLine();
			string start = DataFileIO.splitOnWhitespace(startDate)[1];
			string endDate = r.ReadLine();
			string end = DataFileIO.splitOnWhitespace(endDate)[1];
			string timestep = r.ReadLine();
			// The split limit of 2 keeps everything after the TIMESTEP label as one token.
			string step = DataFileIO.splitOnWhitespace(timestep,2)[1];
			TimeStep ts = TimeStep.FromName(step);
			DateTime startD = fromDateString(start, ts);
			DateTime endD = fromDateString(end, ts);
			// The cube is sized from the header raster and dates; load then fills its rasters.
			this._cube = new DataCube(io.Raster, startD, endD, ts);

			return rasterInBytes;
		}
		
	}
}
