using System;
using TIME.Core.Metadata;
using TIME.Core;

namespace TIME.Science.Hydrology
{
    public class Hydrodynamics
    {
        private const double TWO_THIRDS = 2.0 / 3.0;
        public const double MUSKINGUM_MIN_DT_DIV_K = 0.0;
        public const double MUSKINGUM_MAX_DT_DIV_K = 2.0;
        public const double MUSKINGUM_MAX_X = 0.5;
        public const double MUSKINGUM_MIN_X = 0.0;
        public const double MUSKINGUM_MIN_K = 0.0;

		public static double mannings(double roughnessCoeff, double crossSectionalArea,
                                      double wettedPerimeter, double slope)
        {
            return manningsPartial(roughnessCoeff, crossSectionalArea, wettedPerimeter)*
                Math.Sqrt(slope);
        }

        public static double manningsPartial(double roughnessCoeff, double crossSectionalArea, double wettedPerimeter)
        {
            double hydraulicRadius = crossSectionalArea/wettedPerimeter;
            return 1/roughnessCoeff*crossSectionalArea* Math.Pow(hydraulicRadius, TWO_THIRDS);
        }

        /// <summary>
        /// Height, rectangular-shaped, kinematic celerity
        /// </summary>
        public static double celerityRectangularChannel(double height)
        {
            const double G = 9.80665;
            return Math.Sqrt(G*height);
        }

        /// <summary>
		/// K for routing equation
		/// </summary>
        /// <param name="reachLength">Reach length in meters</param>
        public static double muskingumKParameter(double reachLength, double waveCelerity)
        {
            return reachLength/waveCelerity;
        }

        /// <summary>
        /// "Z" parameter for EMSS Muskingum-Cunge-like models. Note that the (timeStep - cflCondition)/timeStep term
        /// simplifies which cancels the timeStep term and the ratio of actual to max storage used to be evaluated in the flow depth
        /// and slope terms. Just keeping it like so to make it obvious.
        /// </summary>
        public static double muskingumXParameter(double reachLength, double waveCelerity,
            double outflow, double slope, double widthForOutflow)
        {
            return 0.5*(1 - outflow/(reachLength*waveCelerity*slope*widthForOutflow));
        }
        
        /// <returns>muskingumXParameter clipped between a small positive minimum and MUSKINGUM_MAX_X</returns>
	    public static double muskingumXParameterBounded(double reachLength, double waveCelerity,
	        double outflow, double slope, double widthForOutflow)
	    {
	        double x = muskingumXParameter(reachLength, waveCelerity, outflow, slope, widthForOutflow);
	        return Math.Max(1e-6, Math.Min(MUSKINGUM_MAX_X, x));
	    }
	
        public static double muskingum(double c1, double c2, double c3, double presentInflow, double previousInflow, double previousOutflow)
        {
            return c1*presentInflow + c2*previousInflow + c3*previousOutflow;
        }

        public static double muskingumCunge(double c1, double c2, double c3, double c4, double presentInflow, double previousInflow,
            double presentLateralInflow, double previousOutflow)
        {
            return c1*presentInflow + c2*previousInflow + c3*previousOutflow + c4*presentLateralInflow;
        }

        public static void muskingumCoeffcients(double K, double X, double deltaT, out double c1,
            out double c2, out double c3)
        {
            double denominator = K*(1.0 - X) + deltaT;
            c1 = (deltaT - K*X)/denominator;
            c2 = K*X/denominator;
            c3 = K*(1.0 - X)/denominator;
        }

		public static void muskingumCungeCoeffcients(double K, double X, double deltaT, out double c1,
			out double c2, out double c3, out double c4)
	    {
	        double denominator = K * (1.0 - X) + deltaT;
	        muskingumCoeffcients(K, X, deltaT, out c1, out c2, out c3);
	        /* computing the coefficient c4 (c4 = c4 * I_lateral(t) ) */
	        c4 = (1.0 * deltaT) / denominator;

	    }

		public static void muskingumCungeCoeffcients(double K1, double K2, double X1, double X2, double deltaT, out double c1,
		  out double c2, out double c3, out double c4)
	    {
	        double denominator = K2 * (1.0 - X2) + deltaT;

	        c1 = (deltaT - K2 * X2) / denominator;
	        c2 = (K1 * X1) / denominator;
	        c3 = K1 * (1.0 - X1) / denominator;
	        c4 = (1.0 * deltaT) / denominator;
	    }

        public static void muskingumCungeCoeffcients(
            double reachLength, double waveCelerity, double outflow, double slope, double mainTimeStep, double widthForOutflow, 
            out double c1, out double c2, out double c3, out double c4, 
            out double subTimeStep, out int ratioMainToSubTimeStep, out bool success)
        {
            double k = muskingumKParameter(reachLength, waveCelerity);
            double x = muskingumXParameterBounded(reachLength, waveCelerity, outflow, slope, widthForOutflow);

            muskingumCungeCoeffcients(k, x, mainTimeStep, out c1, out c2, out c3, out c4, out subTimeStep, out ratioMainToSubTimeStep, out success);
        }

	    public static void muskingumCungeCoeffcients(double K, double X, 
            double mainTimeStep, out double c1, out double c2, 
            out double c3, out double c4, out double subTimeStep, out int ratioMainToSubTimeStep, out bool success)
	    {
	        c1 = 0.0;
            c2 = 0.0;
            c3 = 0.0;
            c4 = 0.0;
            subTimeStep = 0.0;
            ratioMainToSubTimeStep = 0;
            success = false;

            subTimeStep = determineMuskingumSubTimeStep(K, X, mainTimeStep, out ratioMainToSubTimeStep, out success);
            if (!success) 
                return;

	        muskingumCungeCoeffcients(K, X, subTimeStep, out c1, out c2, out c3, out c4);
	    }

        /// <summary>
        /// Determines the sub time step in which muskingum routing must be iterated. Because of restrictions to the ratio of x and dt to k,
        /// stability and accuracy resides within a certain region, thus a sub time step needs to be found and routing be iterated
        /// until we reach the main time step. Ideally, the main time step is an integer multiple of the sub time step.
        /// </summary>
        /// <param name="ratio">helper output that is the integer ratio of mainTimeStep to subTime step</param>
	    public static double determineMuskingumSubTimeStep(double K, double X, double mainTimeStep, out int ratio, out bool success)
        {
            if (mainTimeStep == 0) 
                throw new ArgumentException("Main time step of a Muskingum routing is specified as zero or negative: does not make sense!");

            double subTimeStep = 0.0;
            ratio = 0;

            // violates the ratio restriction since 0 <= X <= 0.5, 0 < K
            if (K <= 0.0 || X > MUSKINGUM_MAX_X || X < MUSKINGUM_MIN_X)
            {
                success = false;
                return subTimeStep;
            }

            // max dt in this region, all other dt <= maxT will result in same coefficients
            double maxSubTimeStepInValidRegion = muskingumMaxValidTimeStep(X, K);
	        // min dt in this region
            double minSubTimeStepInValidRegion = muskingumMinValidTimeStep(X, K);
            
            // ensure the mainTimeStep is the max sub time step possible, i.e. not larger then the interval
            // (minDtValidRegion, maxDtValidRegion), so the step must be found. Since all times <= maxT result in the same
            // computed coefficients, use only max dont worry about min
            // this is just the highest integer value for ratioToMaxDtInValidRegion != integer, since we movepast a "space", and if
            // ratioToMaxDtInValidRegion == integer, we want to move to next integer since we need strictly greater than the minimum.
	        // highest integer value of this ratio is the ratio of the dt in valid region to the mainTimeStep, ensuring mainTimeStep <= valid time step region.
	        double ratioToMaxDtInValidRegion = mainTimeStep / maxSubTimeStepInValidRegion;
            double ratioToMinDtInValidRegion;

            // example: 20 / 5 = 4, so remainder or lower integer = 4, and higher integer is 5,
            // since "4" means time step space of 5 in 4 iterations means sub time step too large

	        if (minSubTimeStepInValidRegion > 0.0)
            	ratioToMinDtInValidRegion = mainTimeStep / minSubTimeStepInValidRegion;
            else
                ratioToMinDtInValidRegion = double.PositiveInfinity;
            
            // how many steps have to be taken with subTimeSteps to get to one mainTimeStep
            double ratioUnbounded = Math.Ceiling(ratioToMaxDtInValidRegion);
            if (ratioUnbounded > ratioToMinDtInValidRegion)
            {
                success = false;
            }
            else
            {
                success = true;

                ratio = (int) ratioUnbounded;
                subTimeStep = mainTimeStep / ratio;
            }

            return subTimeStep;
	    }
	    
        public static bool isInValidRegionMuskingum(double K, double X, double deltaT)
        {
            if (X < MUSKINGUM_MIN_X || X > MUSKINGUM_MAX_X) 
                return false;

            double dtDivK = deltaT / K;

            return (dtDivK > minDtDivKValidRegion(X)) && (dtDivK < maxDtDivKValidRegion(X));
        }

        private static double minDtDivKValidRegion(double X)
        {
            return MUSKINGUM_MIN_DT_DIV_K + X * 2.0;
        }

        private static double maxDtDivKValidRegion(double X)
        {
            return MUSKINGUM_MAX_DT_DIV_K - X * 2.0;
        }

		/// <summary>
		/// Min dt in this region that results in different coefficients
		/// </summary>
	    public static double muskingumMinValidTimeStep(double X, double K)
	    {
	        return K * 2.0 * X;
	    }

		/// <summary>
		/// Max dt in this region that results in different coefficients
		/// </summary>
	    public static double muskingumMaxValidTimeStep(double X, double K)
	    {
	        return K * 2.0 * (1.0 - X);
	    }
	}
}
