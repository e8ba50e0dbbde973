/*
 * Reads and writes ASCII raster grids whose header gives the lower-left cell centre instead of the
 * corner, converting between the two on each side.
 */
using System.IO;

namespace TIME.DataTypes.IO
{
    public class MapWindowAsciiRaster : BasicAsciiRasterIO
    {
        public override string filter()
        {
            return ".mwasc";
        }
        public override string description()
        {
            return "Map Window Ascii Grids";
        }
        protected override void readHeader(StreamReader sr)
        {
            // Reads six header values in this fixed order: rows, columns, the x and y of the
            // lower-left cell centre, the cell size, and the no-data value.
            int rows = BasicRasterIO.readKeyedInt(sr);
            int cols = BasicRasterIO.readKeyedInt(sr);

            double xll = BasicRasterIO.readKeyedDouble(sr);
            double yll = BasicRasterIO.readKeyedDouble(sr);
            double csize = BasicRasterIO.readKeyedDouble(sr);
            double nodata = BasicRasterIO.readKeyedDouble(sr);

            raster = new Raster();
            raster.resize(cols, rows, false);

            // Converts centre to corner by subtracting half a cell, so centre 100 with size 10
            // gives corner 95.
            raster.xllCorner = xll - csize / 2d;
            raster.yllCorner = yll - csize / 2d;
            raster.cellSize = csize;

            raster.NullValue = nodata;
        }

        protected override void writeHeader(StreamWriter sw)
        {
            DataFileIO.writeKeyedInt(sw, "NCOLS", this.Raster.Columns);
            DataFileIO.writeKeyedInt(sw, "NROWS", this.Raster.Rows);

            // Adds half a cell to turn the stored corner back into the centre value.
            DataFileIO.writeKeyedDouble(sw, "XLLCENTER", this.Raster.xllCorner + this.Raster.cellWidth / 2d);
            DataFileIO.writeKeyedDouble(sw, "YLLCENTER", this.Raster.yllCorner + this.Raster.cellHeight / 2d);
            DataFileIO.writeKeyedDouble(sw, "CELLSIZE", this.Raster.cellSize);
            DataFileIO.writeKeyedDouble(sw, "NODATA_VALUE", this.Raster.NullValue);
        }
    }

}
