/*
 * Loads a raster from text lines of row number, column number and value; saving always throws.
 * Load first gathers the three fields from every line that has at least three whitespace-separated
 * items. It then sizes the raster from the spread of the row and column numbers, sets the cell
 * size to 1, fills it with Raster.NullValue and places each value.
 */
using System;
using System.IO;
using System.Text;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Represents an TapesgRasterIO.
    /// </summary>
    public class TapesgRasterIO : BasicRasterIO
    {
        #region DataFileIO Members

        public override string description()
        {
            return "TapesG Grid files";
        }

        
        public override string filter()
        {
            return ".tapesg";
        }
        
        public override void load(FileReader reader)                                                                       
        {
            //just make one big stream reader, faster than making a bunch of smaller ones
            //for each individual record in the file.  Buffer 65536 bytes per read.
            StreamReader sr = new StreamReader(reader.fileStream(), Encoding.ASCII, false, 65536);
            try{
                ResizeableData rowNumbers = new ResizeableData();
                ResizeableData columnNumbers = new ResizeableData();
                ResizeableData cellValues = new ResizeableData();
                string line;
                string[] lineItems;
                while ((line=sr.ReadLine()) != null)
                {
                    lineItems = splitOnWhitespace(line);
                    if (lineItems.Length >= 3)
                    {
                        rowNumbers.add(Double.Parse(lineItems[0]));
                        columnNumbers.add(Double.Parse(lineItems[1]));
                        cellValues.add(Double.Parse(lineItems[2]));
                    }
                }

                // Sizes span from minimum to maximum inclusive; for example, row numbers 10 to 12
                // and column numbers 5 to 8 give 3 rows and 4 columns.
                int numColumns = (int)(columnNumbers.Max - columnNumbers.Min)+1;
                int numRows = (int)(rowNumbers.Max - rowNumbers.Min) + 1;
                
                this.Raster = new Raster(numColumns, numRows);
                this.Raster.xllCorner = rowNumbers.Min;
                this.Raster.yllCorner = columnNumbers.Min;
                this.Raster.cellWidth = 1;
                this.Raster.cellHeight = 1;
                this.Raster.uniform(Raster.NullValue);

                for (int cellNum = 0; cellNum < rowNumbers.count(); ++cellNum)
                {
                    // The column number, counted down from its maximum, picks the first index, and
                    // the row number, counted up from its minimum, picks the second. With the
                    // ranges above, row 11 column 5 lands at [3, 1].
                    this.Raster[(int)(columnNumbers.Max - columnNumbers[cellNum]), (int)(rowNumbers[cellNum] - rowNumbers.Min)] = cellValues[cellNum];
                }
            }
            finally {
                sr.Close();
            }
        }

        public override void save(FileWriter writer)
        {
            throw new ApplicationException("Cannot save tapesg files, yet");
        }
        #endregion
    }
}
