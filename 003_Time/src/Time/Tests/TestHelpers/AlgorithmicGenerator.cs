/*
 * Fills a caller-supplied raster by evaluating a coordinate-to-value delegate at the centre of
 * every cell. The delegate defaults to sin(E + N).
 */
using System;
using TIME.DataTypes;

namespace TIME.Tests.TestHelpers
{
    public class AlgorithmicGenerator
    {
        public string algorithm = "row + column";

        /// <summary>
        /// Must be assigned before generateRaster is called, because it is enumerated and written
        /// to directly.
        /// </summary>
        public Raster raster;
        public RasterAlgorithm rasterAlgorithm;

        public AlgorithmicGenerator()
        {
            rasterAlgorithm = new RasterAlgorithm(defaultAlgorithm);
        }

        public void generateRaster() {
            foreach (RasterCell cell in raster.Enumerate(AbstractGrid.GridEnumerator.byColumnAndRow))
            {
                raster[cell] = rasterAlgorithm(raster.coordinatesForCell(cell));
            }
        } 


        public double defaultAlgorithm(Coordinate location)
        {
            // For example, E = 1 and N = 0.5 give sin(1.5), about 0.997.
            return Math.Sin(location.E + location.N);
        }
    }
}
