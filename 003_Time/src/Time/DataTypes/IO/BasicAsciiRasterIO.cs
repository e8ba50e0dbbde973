using System.IO;
using System.Text;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Base of the text grid formats: a header, read and written by the subclass, then the cell
    /// values separated by white space, one line per row from row 0 (the north) down.
    /// </summary>
    public abstract class BasicAsciiRasterIO : BasicRasterIO
    {
        /// <summary>
        /// Reads the header and makes raster, sized and placed as the header says.
        /// </summary>
        protected abstract void readHeader(StreamReader sr);

        protected abstract void writeHeader(StreamWriter sw);

        public override void load(FileReader reader)
        {
            StreamReader sr = new StreamReader(reader.fileStream(), Encoding.ASCII, false, 65536);
            try
            {
                readHeader(sr);
                int columns = raster.Columns, cells = raster.Rows * columns, i = 0;
                string line;
                while (i < cells && (line = sr.ReadLine()) != null)
                {
                    foreach (string word in splitOnWhitespace(line))
                    {
                        if (i == cells)
                            break;
                        raster[i / columns, i % columns] = stringToValue(word);
                        i++;
                    }
                }
                if (i < cells)
                    throw new DataFileIOException(this, reader.FileName + " holds " + i + " cells, fewer than its header's " + cells);
            }
            finally
            {
                sr.Close();
            }
            raster.name = shortName(reader.FileName);
        }

        public override void save(FileWriter writer)
        {
            StreamWriter sw = new StreamWriter(writer.fileStream());
            try
            {
                writeHeader(sw);
                StringBuilder line = new StringBuilder();
                for (int r = 0; r < raster.Rows; r++)
                {
                    line.Length = 0;
                    for (int c = 0; c < raster.Columns; c++)
                    {
                        if (c > 0)
                            line.Append(' ');
                        line.Append(valueToString(raster[r, c]));
                    }
                    sw.WriteLine(line.ToString());
                }
            }
            finally
            {
                sw.Close();
            }
        }
    }
}
