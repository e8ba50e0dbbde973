using TIME.DataTypes;

namespace TIME.Tools.DataTools
{
    /// <summary>
    /// Multiplies rasters that may lie on different grids.
    /// </summary>
    public static class RasterMultiplier
    {
        /// <summary>
        /// A raster on the first raster's grid whose cells are the product of every raster's value
        /// at the cell's centre (each raster read at its cell nearest that point). A cell is null
        /// where any raster is null or does not cover its centre.
        /// </summary>
        public static Raster NearestNeighbourMultiplier(Raster[] rasters)
        {
            Raster first = rasters[0];
            Raster result = new Raster(first);
            for (int row = 0; row < first.Rows; row++)
                for (int column = 0; column < first.Columns; column++)
                {
                    Coordinate centre = first.cellCenterRowCol(row, column);
                    double product = 1.0;
                    foreach (Raster r in rasters)
                    {
                        RasterCell cell = r.cellForCoordinate(centre);
                        double value = cell == null ? r.NullValue : r.getCell(cell);
                        if (value == r.NullValue)
                        {
                            product = result.NullValue;
                            break;
                        }
                        product *= value;
                    }
                    result.setCell(row, column, product);
                }
            return result;
        }
    }
}
