/*
 * Fills the output raster with a linear ramp that falls from maxValue at the first row or column
 * to minValue at the last one. Vertical direction varies values by row; any other direction varies
 * them by column.
 */
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;

namespace TIME.Tests.TestHelpers
{
    public class BiDirectionalRampGenerator : RampGenerator
    {
        [Parameter]
        public Direction direction;

        protected override void generateRaster()
        {
            if (direction == Direction.Vertical)
            {
                // The step is computed from the rows parameter, while the loop uses
                // OutputRaster.Rows; runTimeStep sizes the raster from (int)rows, so the two agree
                // for whole numbers. For example, max 50, min 0 and 6 rows give a step of 10, so
                // the rows hold 50, 40, 30, 20, 10 and 0.
                double rowStep = (maxValue - minValue) / (rows - 1);
                for (int row = 0; row < OutputRaster.Rows; row++)
                {
                    double rowValue = maxValue - rowStep * row;
                    for (int column = 0; column < OutputRaster.Columns; column++)
                        OutputRaster[row, column] = rowValue;
                }
                return;
            }

            // Reached for every direction other than Vertical, so the values are constant down
            // each column.
            double columnStep = (maxValue - minValue) / (columns - 1);
            for (int column = 0; column < OutputRaster.Columns; column++)
            {
                double columnValue = maxValue - columnStep * column;
                for (int row = 0; row < OutputRaster.Rows; row++)
                    OutputRaster[row, column] = columnValue;
            }
        }
    }
}
