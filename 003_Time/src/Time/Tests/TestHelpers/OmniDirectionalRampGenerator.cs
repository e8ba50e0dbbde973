/*
 * Fills the output raster with a planar ramp running along any compass angle in degrees. For each
 * cell, it projects the vector from cell (0, 0) onto the direction, records that projection in
 * distanceAlongDirection, and subtracts the scaled projection from maxValue.
 */
using System;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Core;

namespace TIME.Tests.TestHelpers
{
    public class OmniDirectionalRampGenerator : RampGenerator
    {
        #region Aka 'N' Metadata properties

        [Minimum(0)]
        [Maximum(360), Parameter]
        public double direction;

        [Output]
        public Raster distanceAlongDirection;

        #endregion

        #region Model Implemented Methods

        protected override void generateRaster()
        {
            // Sized from the rows and columns parameters, the same way RasterGenerator sizes
            // OutputRaster, so indexes match.
            distanceAlongDirection = new Raster();
            distanceAlongDirection.resize((int)rows, (int)columns);

            double dist;

            // Converts degrees to radians; for example, 90 becomes π/2.
            double directionInRadians = direction / 360 * 2 * Math.PI;

            // Angle of orientation is given as 'direction'

            // Compute angular distance of start cell to the center

            double angleDistanceToCenter, angularDistanceAlongDirection;

            // The scale is (max − min) divided by the raster diagonal projected onto the
            // direction. For example, direction 0 with 10 rows and 10 columns gives |cos(−π/4)| ×
            // 14.142 = 10, so each unit of projection lowers the value by (max − min)/10.
            double magnitudeToMaxChangePerUnitOfDirection = (maxValue - minValue) / 
                Math.Abs(Math.Cos(directionInRadians -
                    Math.Atan2(rows, columns)) * 
                        Math.Sqrt(Math.Pow(rows, 2) + Math.Pow(columns, 2)));

            for (int row = 0; row < OutputRaster.Rows; row++)
            {
                for (int column = 0; column < OutputRaster.Columns; column++)
                {
                    // Distance and angle of this cell from cell (0, 0), in cell units. Multiplying
                    // by the cosine of the angle difference gives the projection along the
                    // direction.
                    dist = Math.Sqrt(Math.Pow(row, 2) + Math.Pow(column, 2));
                    angleDistanceToCenter = Math.Atan2(row, column);

                    angularDistanceAlongDirection = 
                        directionInRadians - angleDistanceToCenter;

                    distanceAlongDirection[row, column] = dist * Math.Cos(angularDistanceAlongDirection);

                    // For example, direction 0, cell (0, 5), max 50, min 0 on a 10 × 10 raster:
                    // projection 5 times scale 5 gives 50 − 25 = 25.
                    OutputRaster[row, column] = maxValue - (dist * Math.Cos(angularDistanceAlongDirection) * 
                        magnitudeToMaxChangePerUnitOfDirection);
                }
            }
        }
        #endregion
    }
}
