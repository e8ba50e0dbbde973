/*
 * Loads and saves Surfer ASCII grids. The text starts with a DSAA line, then the grid size, the x
 * range, the y range and the z range, followed by cell values listed from the top row down. Saving
 * writes the header from the raster's extent and min/max, then writes each row. Loading parses the
 * header, builds a raster whose cell size is the range divided by the count, fills it with
 * Raster.NullValue and places the values row by row. Both directions report progress through
 * OnUpdateIO as the percentage of rows done. Binary DSBB grids and any other header are rejected.
 */
using System;
using System.IO;

using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// This class loads a surfer file (Simple ASCII grid file).
    /// </summary>
    [Header(new string[] {
    "DSAA",
    "nx",
    "ny" ,
    "xlo" ,
    "xhi" ,
    "ylo",
    "yhi" ,
    "zlo" ,
    "zhi" },
    Description = "Nine ordered fields (one on each line): ") ]
    [TIME.Core.Metadata.Format ("Ascii") ]
    public class SurferRasterIO : BasicRasterIO
    {

        #region DataFileIO Members

        public override string filter()
        {
            return ".grd";
        }

        public override string description()
        {
            return "Surfer Ascii Grids";
        }

        public override void save(FileWriter writer)
        {
            string fileName = writer.FileName;
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(writer.fileStream());
                sw.WriteLine("DSAA");
                // nx (columns) comes before ny (rows), the order in which load reads them back.
                sw.WriteLine(raster.Columns + " " + raster.Rows);
                sw.WriteLine(raster.xllCorner + " " + raster.east);
                sw.WriteLine(raster.yllCorner + " " + raster.north);
                sw.WriteLine(raster.Min + " " + raster.Max);

                int lineCounter = 0;
                int rowCount = 0;
                // Rows are written from the highest index down to 0, matching the top-down order
                // in which load fills from the last row.
                for (int index = raster.Rows-1; index > -1;index-- )
                {
                    for (int item=0;item<raster.Columns; item++)
                    {
                        sw.Write(raster[index, item] + " ");
                        ++lineCounter;
                        // At most ten values go on one text line, and the counter restarts for
                        // each row.
                        if (lineCounter == 10)
                        {
                            lineCounter = 0;
                            sw.Write("\n");
                        }
                    }
                    // Every row ends with a blank line. With 25 columns a row is written as 10, 10
                    // and 5 values followed by "\n\n"; with 20 columns the break after the tenth
                    // value is followed by one more "\n".
                    if (lineCounter == 0)
                    {
                        sw.Write("\n");
                    }
                    else
                    {
                        sw.Write("\n\n");
                    }
                    rowCount++;
                    lineCounter = 0;
                    OnUpdateIO(100.0 * ((double)rowCount / (double)raster.Rows), "Saving", fileName);
                }
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    OnUpdateIO(0, "Saved", fileName);
                }
            }
        }

        public override void load(FileReader reader)
        {
            string fileName = reader.FileName;
            int lineCounter, rowCounter;
            double xMin, xMax, yMin, yMax;
            StreamReader fileReader = new StreamReader(reader.fileStream());
            string line;
            string commaString = " ";
            char[] commaChar = commaString.ToCharArray();
            line = fileReader.ReadLine();
            string[] items = line.Trim().Split(commaChar);
            string header = items[0];
            header = header.Trim();

            // Only the first four characters of the first space-separated token are compared, so
            // a shorter first token is not recognised.
            header = header.Substring(0, Math.Min(4, header.Length));

            #region DSAA

            if (header == "DSAA")
            {
                try
                {
                    line = fileReader.ReadLine();
                    items = line.Split(commaChar);
                    lineCounter = Convert.ToInt32(items[0]);
                    rowCounter = Convert.ToInt32(items[1]);

                    line = fileReader.ReadLine();
                    items = line.Split(commaChar);
                    xMin = Convert.ToDouble(items[0]);
                    xMax = Convert.ToDouble(items[1]);

                    line = fileReader.ReadLine();
                    items = line.Split(commaChar);
                    yMin = Convert.ToDouble(items[0]);
                    yMax = Convert.ToDouble(items[1]);

                    // The z range line is read and then not used.
                    line = fileReader.ReadLine();

                    raster = new Raster(rowCounter, lineCounter);
                    raster.xllCorner = xMin;
                    raster.yllCorner = yMin;
                    // Cell size is the range divided by the count; for example, xlo 0, xhi 100 and
                    // nx 10 give a width of 10.
                    raster.cellWidth = returnCellWidth(lineCounter, xMin, xMax);
                    raster.cellHeight = returnCellHeight(rowCounter, yMin, yMax);
                    // Cells that the data does not reach keep Raster.NullValue.
                    raster.uniform(Raster.NullValue);

                    int j = rowCounter - 1;
                    int i = 0;
                    int lineNumber = 0;
                    while ((line = fileReader.ReadLine()) != null)
                    {
                        items = line.Trim().Split(commaChar);
                        // A line whose first space-separated token is empty, such as a blank line,
                        // is skipped whole.
                        if (items[0] != "")
                        {
                            foreach (string number in items)
                            {
                                if (number != "")
                                {
                                    raster[j, i] = Convert.ToDouble(number);
                                    i++;
                                }
                                // After nx values the fill moves down one row and back to column
                                // 0; j stops at 0, so values past the last row start refilling row
                                // 0.
                                if (i == lineCounter)
                                {
                                    if (j > 0)
                                    {
                                        j--;
                                        lineNumber++;
                                    }
                                    i = 0;
                                }
                            }
                        }
                        // Progress is reported once per text line as completed rows over ny.
                        OnUpdateIO(100.0 * ((double)lineNumber / (double)rowCounter), "Loading", fileName);
                    }
                }
                finally
                {
                    fileReader.Close();
                    OnUpdateIO(0, "Loaded", fileName);
                }

            }
            #endregion
            #region DSBB
            else if (header == "DSBB")
            {
                fileReader.Close();
                throw new ApplicationException("Reading Surfer Binary Grid Files Not Yet Supported");
            }
            #endregion
            #region No match
            else
            {
                fileReader.Close();
                throw new ApplicationException("Not a Recognized Surfer Grid File");
            }
            #endregion
        }
        #endregion 

        #region Helper Methods
        private static double returnCellHeight(int rows, double yMin, double yMax)
        {
            return (yMax - yMin) / rows;
        }

        private static double returnCellWidth(int columns, double xMin, double xMax)
        {
            return (xMax - xMin) / columns;
        }

        #endregion
    }
}
