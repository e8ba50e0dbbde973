/*
 * Gamma-related numerics: a standalone gamma function built from piecewise rational approximation
 * and an asymptotic series, and the lower regularized incomplete gamma integral used as the
 * cumulative gamma distribution. gamma recomputes machine epsilon through r8_epsilon on each call
 * to choose its tiny-argument branch, and it returns double.MaxValue for poles and out-of-range
 * arguments. gammaCumulativeProba does not call gamma. It builds log Gamma(shape) itself from the
 * D coefficients after shifting the shape to at least 10, then sums a power series. Neither method
 * keeps state between calls.
 */
using System;

namespace TIME.Science.Probability
{
    /// <summary>
    /// The McDiarmid-Gade s function is used in parts of the code which calculate the
    /// gamma cumulative distribution function.
    /// </summary>
    public class Gamma
    {
        /// <summary>
        /// D[0..8] multiply the odd inverse powers 1/N, 1/N^3, ..., 1/N^17 in the log-gamma
        /// correction C of gammaCumulativeProba.
        /// </summary>
        static double[] D = new double[] {0.08333333333333333,
    -0.002777777777777778, 7.936507936507937E-04,
    -0.0005952380952380953, 0.0008417508417508417,
    -0.0019175269175269176, 0.00641025641025641,
	-0.029550653591477124, 0.17964437236883057,
	-1.3924322169059011 };
    
        /// <summary>
        /// Machine precision.
        /// </summary>
        /// <returns>the machine precsion</returns>
        static double r8_epsilon()
        {
            double epsilon = 1.0;

            // Halves until adding epsilon no longer changes 1.0, then returns the last value that
            // still did; for IEEE doubles the loop stops at 2^-53 and 2^-52 is returned.
            while (1.0 < 1.0 + epsilon)
            {
                epsilon = epsilon / 2.0;
            }

            return (2.0 * epsilon);
        }



        /// <summary>
        /// Calculates the gamma function at x.
        /// </summary>
        /// <param name="x">the x bound</param>
        /// <returns>the gamme functiion</returns>
        public static Double gamma(Double x)
        {

            double[] c = new double[] { -0.001910444077728, 0.00084171387781295, -0.0005952379913043012, 0.0007936507935003503, -0.0027777777777776816, 0.08333333333333333, 0.0057083835261};
            double fact = 0;
            int i;
            int n;
            double[] p = new double[]{-1.71618513886549492533811E+0, 2.47656508055759199108314E+1,
    -3.79804256470945635097577E+2, 6.29331155312818442661052E+2,
     8.66966202790413211295064E+2, -3.14512729688483675667121E+4,
    -3.61444134186911729807069E+4, 6.64561438202405440627855E+4};
            
            bool parity = false;
            double[] q = new double[]{-3.08402300119738975254353E+1, 3.15350626979604161529144E+2,
         -1.01515636749021914166146E+3, -3.10777167157231109440444E+3,
	  2.25381184209801510330112E+4, 4.75584627752788110767815E+3,
         -1.34659959864969306392456E+5, -1.15132259675553483497211E+5};
    
            
            double res;
            double sum;
            double xden;
            // Positive arguments below both epsilon and xminin return double.MaxValue instead of
            // 1/x.
            double xminin = 1.18e-38;
            double xnum;


            parity = false;
            fact = 1.0;
            n = 0;

            res = x;
            double y = x;
        
            //
            //  Argument is negative.
            //
            if ( y <= 0.0 )
            {
                // Non-positive arguments: y becomes 1 - x, fact = -pi/sin(pi*frac) with frac the
                // fractional part of -x, and the result is fact / gamma(1 - x).
                y = - x;
                double y1 = ( int ) ( y );
                res = y - y1;

                if (  res != 0.0  )
                {
                    // An odd integer part sets parity, which negates the value before the
                    // reflection division.
                    if ( y1 != ( int ) ( y1 * 0.5 ) * 2.0 )
                    {
                        parity = true;
                    }

                    fact = - 3.141592653589793 / Math.Sin ( 3.141592653589793 * res );
                    y = y + 1.0;
                }
                else
                {
                    // Zero and negative integers are poles; the sentinel is returned directly.
                    res = double.MaxValue;
                    return res;
                }
            }
            //
            //  Argument is positive.
            //
            if ( y < r8_epsilon() )
            {
                //
            //  Argument < EPS.
            //
                if ( xminin <= y )
                {
                    res = 1.0 / y;
                }
                else
                {
                    res = double.MaxValue;
                    return res;
                }
            }
            else if ( y < 12.0 )
            {
                double y1 = y;
                double z;
                //
                //  0.0 < argument < 1.0.
                //
                if ( y < 1.0 )
                {
                    z = y;
                    y = y + 1.0;
                }
                //
                //  1.0 <= argument < 12.0, reduce argument if necessary.
                //
                else
                {
                    // Reduces into [1, 2); example y = 4.5 gives n = 3, y = 1.5, z = 0.5.
                    n = ( int ) ( y ) - 1;
                    y = y - n;
                    z = y - 1.0;
                }
                //
                //  Evaluate approximation for gamma(y) for 1.0 <= argument < 2.0.
                //
                xnum = 0.0;
                xden = 1.0;
                for ( i = 0; i < 8; i++ )
                {
                    // xnum has no constant term, so at z = 0 res is exactly 1; y = 1 and y = 2
                    // both come out as 1.
                    xnum = ( xnum + p[i]) * z;
                    xden = xden * z + q[i];
                }
		 
                res = xnum / xden + 1.0;
                //
                //  Adjust result for case  0.0 < argument < 1.0.
                //
                if ( y1 < y )
                {
                    res = res / y1;
                }
                //
                //  Adjust result for case 2.0 < argument < 12.0.
                //
                else if ( y < y1 )
                {
                    // Multiplies back by y, y + 1, ... n times, e.g. 1.5*2.5*3.5 for an input of
                    // 4.5.
                    for ( i = 0; i < n; i++ )
                    {
                        res = res * y;
                        y = y + 1.0;
                    }
                }
            }
            else
            {
                double z;
                //
                    //  Evaluate for 12.0 <= argument.
                //
                if ( y <= 171.624 )
                {
                    z = y * y;
            
                    sum = c[6];
                    for ( i = 0; i < 6; i++ )
                    {
                        sum = sum / z + c[i];
		 
                    }

                    // The constant added is ln(sqrt(2*pi)), computed inline.
                    sum = sum / y - y + Math.Log(Math.Sqrt(2 * Math.PI));
                    sum = sum + ( y - 0.5 ) * Math.Log ( y );
                    res = Math.Exp ( sum );

                }
                else
                {
                    res = double.MaxValue;
                    return res;
                }
            }
            //
            //  Final adjustments and return.
            //
            if (parity )
            {
                res = - res;
            }

            if ( fact != 1.0 )
            {
                // fact stays 1.0 for positive arguments, so this division only happens on the
                // reflection path.
                res = fact / res;
            }
            return res;
        }

        /// <summary>
        /// Calculates the cumulative probability of the gamma distribution.
        /// </summary>
        /// <param name="X">the value up to which the probability is accumulated</param>
        /// <param name="GAMMA">the shape parameter of the distribution</param>
        /// <returns>the cumulative probability</returns>
        public static double gammaCumulativeProba(double X, double GAMMA)
        {
            double A, B, C, D_local, E, F, G_car, H, I_car, J, K, L, M, N, O, P, Q, R;
            double S = 9.18938533204672741E-01;
            

            // I_car is the evaluation point, H the shape, and K caps the series at 10000 terms.
            I_car = X;
            H = GAMMA;
            K = 10000.0;
            //
            //  Make GAMMA >= 10 by shifting upwards.
            //
            N = H;
            G_car = 1.0;
            // Shifts the shape up to N >= 10 while G_car collects H(H+1)...(N-1), so log Gamma(H)
            // = log Gamma(N) - ln G_car; H = 1 gives N = 10 and G_car = 9! = 362880, while shapes
            // already at 10 or above keep G_car = 1.
            if (H < 10.0)
            {
                N = H;
                while ( N < 10.0 )
                {
                    G_car = G_car * ( double ) ( N );
                    N = N + 1.0;
                }
            }

            // O, P, Q and R hold N^2, N^3, N^4 and N^5, which the correction combines into the odd
            // inverse powers up to N^17.
            O = N * N;
            P = N * O;
            Q = O * O;
            R = O * P;
            //
            //  Compute expansion for Log ( Gamma (gamma) ).
            //
            A = ( N - 0.5 ) * Math.Log ( N ) - N + S;
            C = D[0] / N + D[1] / P + D[2] / R + D[3] / ( O * R )
                + D[4] / ( Q * R ) + D[5] / ( N * R * R ) + D[6] / ( P * R * R )
                + D[7] / ( R * R * R ) + D[8] / ( O * R * R * R );
            //
            //  Compute GAM, the preliminary estimate of Gamma ( gamma ).
            //
            J = Math.Exp ( A + C ) / G_car;
            //
            //  Compute the power seriex part of GAMMAD_CDF_EVAL%D.
            //
            L = 1.0 / H;
            // L accumulates the sum over i of X^i / (H(H+1)...(H+i)), and M is its current term;
            // both start at 1/H.
            M = 1.0 / H;
            D_local = I_car - H;
            E = I_car * 1.0E+10;

            for ( int I = 1; I <= K; I++ )
            {
                B = I;
                // Each term is the previous one times X/(H + i).
                M = I_car  * M / ( H + B );
                L = L + M;

                // The loop breaks once the index exceeds X - H plus the term-to-sum ratio scaled
                // by X*1e10, so terms are already shrinking; otherwise it runs K times.
                F = D_local + E * M / L;

                if ( B > F)
                {
                    break;
                }

            }
            //
            //  Make the final adjustment of the power series.
            // 
            Double result = L;
            // Returns X^H e^-X / Gamma(H) times the series, with A + C - ln G_car as log Gamma(H);
            // H = 1, X = 1 gives (e - 1)/e, about 0.632, and X = 0 with a positive shape gives 0.
            return Math.Exp(H * Math.Log(I_car) - I_car - (A + C - Math.Log(G_car))) * result;
        }
    }
}
