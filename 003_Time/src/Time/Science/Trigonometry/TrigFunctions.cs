/*
 * Converts angles between the compass and trigonometric conventions and between degrees and
 * radians. It also projects a point a given distance along a compass bearing.
 * CoordinateForDistanceAndAngle chains CompassToTrigAngle and DegreesToRadians, then uses the
 * quadrant of the trig angle to give signs to side lengths that are always non-negative.
 */
using System;
using TIME.DataTypes;

namespace TIME.Science.Trigonometry
{
	public class TrigFunctions
	{
		public static double ReverseAngle(double angle)
		{
			// Wraps only once. For example, 200 gives 20, but -10 gives 170, and inputs at or
			// above 180 less than 360 map into [0,180).
			double newAngle = angle + 180;
			if (newAngle >= 360)
			{
				newAngle -= 360;
			}
			return newAngle;
		}

		// Trig angles are measured with 0 east and increasing counter-clockwise, compass angles are measured with 0 north and increase clockwise.
		public static double CompassToTrigAngle(double angle)
		{
			double trigAngle;
			// An angle of exactly 360 becomes 0. A negative angle gains 360 once, and an angle
			// above 360 loses 360 once. For example, -30 gives 330 and 370 gives 10.
			if (angle == 360)
			{
				trigAngle = 0;
			}
			else
			{
				trigAngle = angle;
			}
			if (trigAngle < 0)
			{
				trigAngle += 360;
			}
			if (angle > 360)
			{
				trigAngle -= 360;
			}
			// Compass 30 gives trig 60, and compass 90 gives trig 0 (east). Compass 180 gives
			// (90-180)+360 = 270, which is south.
			if (trigAngle >= 0 & trigAngle <= 90)
			{
				return 90 - trigAngle;
			}
			else
			{
				return (90 - trigAngle) + 360;
			}
		}
		public static double DegreesToRadians(double angle)
		{
			return (Math.PI / 180) * angle;
		}

		public static double RadiansToDegrees(double angle)
		{
			return (180 / Math.PI) * angle;
		}

		public static Coordinate CoordinateForDistanceAndAngle(double distance, double angle, Coordinate startCoordinate)
		{
			double trigAngle = CompassToTrigAngle(angle);
			double trigAngleInRadians = DegreesToRadians(trigAngle);
			// Math.Abs discards the signs, so the branches below decide the direction. For
			// example, distance 10 at compass 135 gives trig 315, which adds about 7.07 to E and
			// subtracts about 7.07 from N.
			double heightOfOppositeSide = Math.Abs(distance * Math.Sin(trigAngleInRadians));
			double widthOfAdjacentSide = Math.Abs(distance * Math.Cos(trigAngleInRadians));

			Coordinate result = new Coordinate();

			if (trigAngle > 0 && trigAngle < 90)
			{
				result.E = startCoordinate.E + widthOfAdjacentSide;
				result.N = startCoordinate.N + heightOfOppositeSide;
			}
			else if (trigAngle == 90)
			{
				result.E = startCoordinate.E;
				result.N = startCoordinate.N + heightOfOppositeSide;
			}
			else if (trigAngle > 90 && trigAngle < 180)
			{
				result.E = startCoordinate.E - widthOfAdjacentSide;
				result.N = startCoordinate.N + heightOfOppositeSide;
			}
			else if (trigAngle == 180)
			{
				result.E = startCoordinate.E - widthOfAdjacentSide;
				result.N = startCoordinate.N;
			}
			else if (trigAngle > 180 && trigAngle < 270)
			{
				result.E = startCoordinate.E - widthOfAdjacentSide;
				result.N = startCoordinate.N - heightOfOppositeSide;
			}
			else if (trigAngle == 270)
			{
				result.E = startCoordinate.E;
				result.N = startCoordinate.N - heightOfOppositeSide;
			}
			else if (trigAngle > 270 && trigAngle < 360)
			{
				result.E = startCoordinate.E + widthOfAdjacentSide;
				result.N = startCoordinate.N - heightOfOppositeSide;
			}
			else if (trigAngle == 0)
			{
				result.E = startCoordinate.E + widthOfAdjacentSide;
				result.N = startCoordinate.N;
			}
			return result;
		}
	}
}
