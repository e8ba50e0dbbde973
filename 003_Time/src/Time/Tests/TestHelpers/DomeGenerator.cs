/*
 * Fills the output raster with a dome around a chosen centre cell. Each cell gets height minus the
 * square root of its distance to the centre, floored at zero. buildHill separately floods outward
 * from a cell through neighbours still at zero, lowering the elevation by one per ring.
 */
using System;
using TIME.DataTypes;
using System.Collections;
using TIME.Core.Metadata;
using TIME.Core;

namespace TIME.Tests.TestHelpers
{
    public class DomeGenerator : RasterGenerator
    {
        [Minimum(0), Maximum(2000), Parameter]
        public double height;

        [Parameter]
        public int centreRow;

        [Parameter]
        public int centreColumn;

        protected override void generateRaster()
        {
            // The centre coordinate is computed once and reused for every distance.
            Coordinate center = OutputRaster.cellCenterRowCol(centreRow, centreColumn);
            Coordinate cell;
            for (int row = 0; row < OutputRaster.Rows; row++)
            {
                for (int col = 0; col < OutputRaster.Columns; col++)
                {
                    cell = OutputRaster.cellCenterRowCol(row, col);
                    double d = center.distanceTo(cell);
                    // For example, height 10 and distance 16 give 10 − 4 = 6. Cells reach zero
                    // once the distance is at least height squared.
                    OutputRaster[cell] = Math.Max(0.0, height - Math.Sqrt(d));
                }
            }
        }

        /// <summary>
        /// Sets every neighbour still equal to 0 to elevation, then recurses from just those cells
        /// with elevation − 1. Cells already set are skipped on later visits.
        /// </summary>
        protected void buildHill(RasterCell cell, double elevation)
        {
            ArrayList neighbours = OutputRaster.neighbours(cell);
            ArrayList runList = new ArrayList();
            foreach (RasterCell neighbour in neighbours)
                if (OutputRaster[neighbour] == 0)
                {
                    OutputRaster[neighbour] = elevation;
                    runList.Add(neighbour);
                }
            foreach (RasterCell neighbour in runList)
                buildHill(neighbour, elevation - 1);
        }
    }
}
