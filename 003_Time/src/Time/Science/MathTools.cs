/*
 * Numeric helpers: log-gamma and gamma evaluated by piecewise rational approximations with an
 * asymptotic series for large arguments, a quadrant-preserving arctangent, a sign-transfer helper
 * and a hypotenuse that avoids squaring its inputs. logGamma keeps a single-entry static cache of
 * the last argument and its result. Both reading and writing that cache happen under a shared
 * lock, so a repeated argument skips the evaluation, while the evaluation itself runs outside the
 * lock. Out-of-domain inputs are never thrown on; they return double.MaxValue. The remaining
 * methods are independent of each other and hold no state.
 */
using System;



namespace TIME.Science
{
    /// <summary>
    /// Enzyklop√§die: Mathematik.
    /// Ma√üstab f√ºr die quantitative Gr√∂√üe einer hypothetischen abstrakten Struktur, deren angenommene Beziehungen unseren Beobachtungen entsprechen.
    /// http://de.wikisource.org/wiki/Enzyklop%C3%A4die_%28Meyers%29/Mathematik
    /// </summary>
    /// <remarks>
    /// boost/math/special_functions.hpp
    /// references
    /// </remarks>
    public class MathTools
    {
        /// <summary>
        /// Arguments at or below this take the shortcut branches: logGamma returns -ln(x) and gamma
        /// returns 1/x.
        /// </summary>
        private const double EPS = 2.2200000000000000E-16;
        /// <summary>
        /// Upper end of the accepted logGamma domain; arguments above it, like non-positive ones
        /// and NaN, get the double.MaxValue result.
        /// </summary>
        private static double logGamma_xBig = 2.55e+305; // makes lgamma(xBig) == Inf: 
        /// <summary>
        /// Precomputed ln(sqrt(2*pi)), the constant term of the large-argument series in both
        /// logGamma and gamma.
        /// </summary>
        private static double LOGSQRT2PI = Math.Log(Math.Sqrt(2 * Math.PI));
        /// <summary>
        /// Smallest tiny argument gamma still inverts; below it double.MaxValue is returned instead
        /// of 1/x.
        /// </summary>
        private static double XMININ = 2.23e-308; // == DBL_MIN
        
        /// <summary>
        /// Result paired with logGammaCache_x; it is only meaningful once a call has stored a pair.
        /// </summary>
        private static Double logGammaCache_res;
        /// <summary>
        /// Starts as NaN so the first lookup misses, because NaN compares unequal to everything;
        /// for the same reason a NaN argument is never served from the cache.
        /// </summary>
        private static Double logGammaCache_x = Double.NaN;
        /// <summary>
        /// Guards both cache fields together so a reader never sees one call's argument paired with
        /// another call's result.
        /// </summary>
        private static readonly object logGammaCacheLock = new object();
        

        /// <summary>
        /// Calculates the sqare root of a positive double.
        /// </summary>
        /// <param name="x">the number of which the square root is to be calculated</param>
        /// <returns>the square root of x </returns>
        public double sqroot(double x)
        {
            // Delegates to Math.Sqrt, which yields NaN for negative input rather than throwing.
            return Math.Sqrt(x);
        }

        /// <summary>
        /// R themes: Memoisation.
        /// </summary>
        /// <param name="x">x</param>
        /// <returns>the logarithm of the gamma function at x</returns>
        public static double logGamma(double x)
        {
            /* coefficients for rational minimax approximation over (12, INF) */
            double a = -0.5772156649015329;
            // Linear coefficient for both the (0.5, PNT68) slice and the (1.5, 4] range, which
            // share the p2/q2 rational part.
            double b = 0.42278433509846713;
            // Value the (4, 12] branch approaches as arg falls to 4, since its correction is
            // multiplied by xm4 = arg - 4.
            double c = 1.791759469228055;

            // Numerator coefficients for arguments up to 1.5, highest power first, as the Horner
            // loops below consume them; q1 is the matching denominator.
            double[] p1 = new double[]{
          4.945235359296727046734888,
          201.8112620856775083915565, 
          2290.838373831346393026739,
          11319.67205903380828985386,
          28557.24635671635335736389,
          38484.96228443793359990269,
          26377.48787624195437963534,
          7225.813979700288197698961 };
            double[] q1 = new double[]{
          67.48212550303777196073036,
          1113.332393857199323513008,
          7738.757056935398733233834,
          27639.87074403340708898585, 
          54993.10206226157329794414,
          61611.22180066002127833352,
          36351.27591501940507276287,
          8785.536302431013170870835};

            // p2/q2 are used in two places: in arg - 1 for (0.5, PNT68) and in arg - 2 for (1.5,
            // 4].
            double[] p2 = new double[] {
          4.974607845568932035012064, 
          542.4138599891070494101986,
          15506.93864978364947665077,
          184793.2904445632425417223,
          1088204.76946882876749847,
          3338152.967987029735917223,
          5106661.678927352456275255,
          3074109.054850539556250927};
            double[] q2 = new double[]{
          183.0328399370592604055942,
          7765.049321445005871323047,
          133190.3827966074194402448,
          1136705.821321969608938755,
          5267964.117437946917577538, 
          13467014.54311101692290052,
          17827365.30353274213975932,
          9533095.591844353613395747};

            // p4/q4 serve the (4, 12] range, expanded in arg - 4.
            double[] p4 = new double[]{
          14745.02166059939948905062,
          2426813.369486704502836312, 
          121475557.4045093227939592, 
          2663432449.630976949898078, 
          29403789566.34553899906876, 
          170266573776.5398868392998, 
          492612579337.743088758812, 
          560625185622.3951465078242};
            double[] q4 = new double[]{
          2690.530175870899333379843, 
          639388.565430008964624855,  
          41355999.30241388052042842,
          1120872109.61614794137657, 
          14886137286.78813811542398, 
          101680358627.2438228077304, 
          341747634550.7377132798597,
          446315818741.9713286462081};

            // c_f[6] seeds the large-argument series and c_f[0..5] are folded in by successive
            // divisions by arg^2.
            double[] c_f = new double[] {
          -.001910444077728,
          8.4171387781295e-4, 
          -5.952379913043012e-4,
          7.93650793500350248e-4, 
          -.002777777777777681622553,
          8.333333333333333331554247e-2,
          5.7083835261e-3};

            // Above d the 1/arg^2 series is skipped and only the closed-form terms are added.
            double d = 2.25e+76;
            // Split point inside (0, 1.5]: below it -ln(arg) is peeled off and the expansion runs
            // in arg itself; from it upward the expansion runs in arg - 1.
            double PNT68 = 0.6796875;


            // Lookup and store are separate lock sections, so two threads with the same new
            // argument may both compute it; the stored pair is still consistent.
            lock (logGammaCacheLock)
            {
                if (x == logGammaCache_x)
                {
                    return logGammaCache_res;
                }
            }

            /* else : x != logGammaCache_x */

            double x1, p, q;
            int k;

            /* arg must be in (0, +inf) */
            double arg = x;

            double xm1, xm2, xm4;
            double res;
            // NaN fails both comparisons, so NaN, zero, negatives and values above logGamma_xBig
            // all end in the double.MaxValue branch.
            if ((arg > 0.0) && (arg <= logGamma_xBig))
            {
                if (arg <= EPS)
                {
                    res = -Math.Log(arg);
                }
                else 
                    if (arg <= 1.5)
                    {
                        if (arg < PNT68)
                        {
                            p = -Math.Log(arg);
                            xm1 = arg;
                        }
                        else
                        {
                            p = 0.0;
                            xm1 = arg - 1.0;
                        }
                        // Arguments in (0.5, PNT68) keep p = -ln(arg) from above but switch to the
                        // p2/q2 form in arg - 1.
                        if ((arg <= 0.5) || (arg >= PNT68))
                        {
                            q = 1.0;
                            x1 = 0.0;
                            k = 0;
                            // Horner evaluation: after eight passes x1 is the degree-7 polynomial
                            // with p1[0] leading, and q is the degree-8 denominator with leading
                            // coefficient 1.
                            while (k < 8)
                            {
                                x1 = x1 * xm1 + p1[k];
                                q = q * xm1 + q1[k];
                                k = k + 1;
                            }
                            // Example: at arg = 1, p = 0 and xm1 = 0, so res is exactly 0.
                            res = p + xm1 * (a + xm1 * (x1 / q));
                        }
                        else
                        {
                            xm2 = arg - 1.0;
                            q = 1.0;
                            x1 = 0.0;
                            k = 0;
                            while (k < 8)
                            {
                                x1 = x1 * xm2 + p2[k];
                                q = q * xm2 + q2[k];
                                k = k + 1;
                            }
                            res = p + xm2 * (b + xm2 * (x1 / q));
                        }
                    }
                        else if (arg <= 4.0)
                        {
                            xm2 = arg - 2.0;
                            q = 1.0;
                            x1 = 0.0;
                            k = 0;
                            while (k < 8)
                            {
                                x1 = x1 * xm2 + p2[k];
                                q = q * xm2 + q2[k];
                                k = k + 1;
                            }
                            // At arg = 2, xm2 is 0 and res is exactly 0.
                            res = xm2 * (b + xm2 * (x1 / q));
                        }
                            else if (arg <= 12.0)
                            {
                                xm4 = arg - 4.0;
                                q = -1.0;
                                x1 = 0.0;
                                k = 0;
                                while (k < 8)
                                {
                                    x1 = x1 * xm4 + p4[k];
                                    q = q * xm4 + q4[k];
                                    k = k + 1;
                                }
                                // Just above 4, xm4 is near 0, so res approaches c.
                                res = c + xm4 * (x1 / q);
                            }
                                else
                                { /* arg > 12 : asymptotic series */
                                    res = 0.0;
                                    if (arg <= d)
                                    {
                                        res = c_f[6];
                                        double ysq = arg * arg;
                                        k = 0;
                                        // Horner in 1/arg^2: res starts as c_f[6] and becomes
                                        // res/arg^2 + c_f[k] for k = 0..5, leaving c_f[5] as the
                                        // constant term before the division by arg.
                                        while (k < 6)
                                        {
                                            res = res / ysq + c_f[k];
                                            k = k + 1;
                                        }
                                    }
                                    res /= arg;
                                    double lar = Math.Log(arg);
                                    res = res + LOGSQRT2PI - 0.5 * lar;
                                    // Altogether res = series/arg + LOGSQRT2PI + (arg -
                                    // 0.5)*ln(arg) - arg.
                                    res += arg * (lar - 1.0);
                                }
            }
            else
            {
                // The sentinel is cached like any other result, so a repeated invalid argument
                // also returns from the cache.
                res = double.MaxValue;
            }

            lock (logGammaCacheLock)
            {
                // Overwrites the single slot, so alternating between two arguments recomputes on
                // every call.
                logGammaCache_x = x;
                logGammaCache_res = res;
            }
            return res;

        }

        /// <summary>
        /// Calculates the gamma function at x.
        /// </summary>
        /// <param name="x">x</param>
        /// <returns>the gamma function at x </returns>
        public static double gamma(double x)
        {
            // Coefficients of the rational term whose value plus 1 gives gamma(1 + fpu) for fpu in
            // [0, 1); the loop below consumes them lowest index first.
            double[] p = new double[]{
      -1.71618513886549492533811,
        24.7656508055759199108314,
       -379.804256470945635097577,
	629.331155312818442661052,
       866.966202790413211295064, 
     -31451.2729688483675667121,
     -36144.4134186911729807069,
      66456.1438202405440627855};

            double[] q = new double[]{
       -30.8402300119738975254353,
        315.350626979604161529144,
      -1015.15636749021914166146, 
      -3107.77167157231109440444, 
      22538.1184209801510330112, 
       4755.84627752788110767815, 
     -134659.959864969306392456,
     -115132.259675553483497211};

            // Same large-argument series coefficients as c_f in logGamma.
            double[] c = new double[]{
      -0.001910444077728,
       8.4171387781295e-4,
      -5.952379913043012e-4,
       7.93650793500350248e-4, 
      -.002777777777777681622553,
       8.333333333333333331554247e-2,
       5.7083835261e-3};

            // Above xmax the method returns double.MaxValue instead of evaluating.
            double xmax = 171.624;
            double y = 1.0;
            double xnum, xden;

            double x_eff = x;
            int k = 0, n;
            bool reflection = false;
            // Non-positive arguments use gamma(x) = y / gamma(1 - x), with y = -pi/sin(pi*frac)
            // and frac the fractional part of -x; example x = -0.5: x_eff becomes 1.5, y = -pi,
            // gamma(1.5) is about 0.8862, result about -3.545.
            if (x_eff <= 0.0)
            {
                x_eff = -x;
                n = (int)x_eff;
                double fcu = x_eff - n;
                // Zero and negative integers are poles: a zero fractional part returns
                // double.MaxValue.
                if (fcu != 0.0)
                {
                    // An odd integer part of -x flips the sign of sin(pi*x) relative to
                    // sin(pi*frac); the later negation of z accounts for it, e.g. x = -1.5 gives
                    // about 2.363.
                    if (n != (int)(n * 0.5) * 2)
                    {
                        reflection = true;
                    }
                    y = -Math.PI / Math.Sin(Math.PI * fcu);
                    x_eff += 1.0;
                }
                else return double.MaxValue;
            }

            double z;
            // Tiny positive arguments use gamma(x) close to 1/x; below XMININ the sentinel is
            // returned.
            if (x_eff < EPS)
            {
                if (XMININ <= x_eff)
                {
                    z = 1.0 / x_eff;
                }
                else return double.MaxValue;
            }
            else
            {
                if (x_eff < 12.0)
                {
                    double x_start = x_eff;
                    double fpu;
                    if (x_eff < 1.0)
                    {
                        fpu = x_eff;
                        x_eff += 1.0;
                    }
                    else
                    {
                        // Reduces into [1, 2) by subtracting k = integer part - 1; example x = 4.5
                        // gives k = 3, x_eff = 1.5, fpu = 0.5.
                        k = (int)x_eff - 1;
                        x_eff -= k;
                        fpu = x_eff - 1.0;
                    }
                    n = 1;
                    xnum = 0.0;
                    xden = 1.0;

                    while (n < 9)
                    {
                        xnum = (xnum + p[n - 1]) * fpu;
                        xden = xden * fpu + q[n - 1];
                        n = n + 1;
                    }

                    z = xnum / xden + 1.0;
                    // Undoes the reduction: inputs below 1 are divided by the original argument,
                    // since gamma(x) = gamma(x+1)/x; inputs above 2 are multiplied by x_eff, x_eff
                    // + 1, ... k times, e.g. 1.5*2.5*3.5*gamma(1.5), about 11.63, for 4.5.
                    if (x_start < x_eff)
                    {
                        z /= x_start;
                    }
                    else if (x_start > x_eff)
                    {
                        n = 1;
                        while (n <= k)
                        {
                            z *= x_eff;
                            x_eff += 1.0;
                            n = n + 1;
                        }
                    }
                }
                else 
                    if (x_eff <= xmax)
                    {
                        double sum;
                        double fpu = x_eff * x_eff;
                        sum = c[6];
                        n = 1;
                        while (n < 7)
                        {
                            sum = sum / fpu + c[n - 1];
                            n = n + 1;
                        }
                        // Same log-space series as logGamma's large branch, exponentiated at the
                        // end.
                        sum = sum / x_eff - x_eff + LOGSQRT2PI;
                        sum = sum + (x_eff - 0.5) * Math.Log(x_eff);
                        z = Math.Exp(sum);
                    }
                        else
                        {
                            return double.MaxValue;
                        }

            }
            // Both adjustments only occur on the reflection path; for positive x reflection stays
            // false and y stays 1.
            if (reflection)
            {
                z = -z;
            }
            if (y != 1.0)
            {
                // Applies the reflection formula, result = y / gamma(1 - x).
                z = y / z;
            }
            return z;
        }

        /// <summary>
        /// Atan2 without infinity range singularity
        /// </summary>
        /// <param name="y">y</param>
        /// <param name="x">x</param>
        /// <returns>the angle</returns>
        public static double Atan3(double y, double x)
        {

            // The origin returns 0 explicitly.
            if (x == 0.0 && y == 0.0)
            {
                return 0.0;
            }

            // The right half-plane, y axis included, keeps Math.Atan2's result in [-pi/2, pi/2].
            if (x >= 0)
            {
                return Math.Atan2(y, x);
            }
            else
            {
                // The left half-plane maps to (pi/2, 3pi/2) instead of wrapping to negative
                // angles; e.g. (y, x) = (-1, -1) gives pi + pi/4 = 5pi/4 where Math.Atan2 gives
                // -3pi/4. The results thus lie in [-pi/2, 3pi/2).
                return System.Math.PI - System.Math.Atan2(y, -x);
            }

        }


        /// <summary>
        /// dsign
        /// </summary>
        /// <param name="valueDouble">valueDouble</param>
        /// <param name="signDouble">signDouble</param>
        /// <returns>valueDouble with sign of signDouble</returns>
        public static double dsign(double valueDouble, double signDouble)
        {
            // The test is >= 0, so a sign of 0 or -0.0 yields |valueDouble|; dsign(-3, 0) = 3,
            // dsign(3, -2) = -3, and a NaN sign fails the test and gives the negative magnitude.
            return signDouble >= 0 ? valueDouble = System.Math.Abs(valueDouble) : valueDouble = (-1) * System.Math.Abs(valueDouble);
        }

        /// <summary>
        /// compute sqrt(a^2 + b^2) without destructive underflow or overflow.
        /// http://mathworld.wolfram.com/Pythagorean.html
        /// References: Numerical Recipies
        /// </summary>
        /// <param name="a">a</param>
        /// <param name="b">b</param>
        /// <returns>sqrt(a^2 + b^2)</returns>
        public static double pythag(double a, double b)
        {
            double absa = System.Math.Abs(a), absb = System.Math.Abs(b);
            double a_plus_b;

            // Holds the larger magnitude as the starting estimate and is refined in place into the
            // result.
            a_plus_b = Math.Max(absa, absb);
            // Both inputs zero returns 0 before the division by the maximum below.
            if (a_plus_b == 0.0) return a_plus_b;

            // normalize (a^2 + b^2) = a_plus_b (1 + (min(|a|,| |b|)/(a_plus_b)^2)
            double tmp = Math.Pow(Math.Min(absa, absb) / a_plus_b, 2.0);
            double add4;
            do
            {
                add4 = 4.0 + tmp;
                // Converged once tmp is too small to change 4.0 in double arithmetic; this return
                // is where the loop actually ends.
                if (add4 == 4.0)
                    return a_plus_b;

                // Each pass scales the estimate by 1 + 2r with r = tmp/(4 + tmp) and shrinks tmp;
                // example a = 3, b = 4: start 4, tmp = 0.5625, pass 1 gives about 4.9863 and tmp
                // about 0.0055, pass 2 gives about 5.0000.
                double convergence = tmp / add4;
                double norm = 1.0 + 2.0 * convergence;
                a_plus_b = norm * a_plus_b;
                tmp = Math.Pow((convergence / norm), 2.0) * tmp;
            }
            while (add4 != 4.0);

            return a_plus_b;
        }
    }
}
