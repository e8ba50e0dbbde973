using System;
using System.Linq;
namespace TIME.Science.Probability
{
    /// <summary>
    /// This class implement functions from the Normal distribution or linked to it (e.g. Gaussian distribution)
    /// </summary>
    public class Normal
    {
        // PRIVATE CONSTANTS

        private const double MAXLOG = 7.09782712893384E2;            /*  log (2**1024) */

		/* inverse of cdf
		*  for  0.02425 <= p <= 0.97575
		*/
		private const double A1 =  -3.969683028665376e1;
		private const double A2 =   2.209460984245205e2;
		private const double A3 =  -2.759285104469687e2;
		private const double A4 =   1.383577518672690e2;
		private const double A5 =  -3.066479806614716e1;
		private const double A6 =   2.506628277459239;

		private const double B1 =  -5.447609879822406e1;
		private const double B2 =   1.615858368580409e2;
		private const double B3 =  -1.556989798598866e2;
		private const double B4 =   6.680131188771972e1;
		private const double B5 =  -1.328068155288572e1;

		/* inverse of cdf
		*  for  0 < p < 0.02425 || 0.97575 < p < 1
		*/
		private const double C1 =  -.007784894002430293;
		private const double C2 =  -.3223964580411365;
		private const double C3 =  -2.400758277161838;
		private const double C4 =  -2.549732539343734;
		private const double C5 =   4.374664141464968;
		private const double C6 =   2.938163982698783;

		private const double D1 =   .007784695709041462;
		private const double D2 =   .3224671290700398;
		private const double D3 =   2.445134137142996;
		private const double D4 =   3.754408661907416;

		/* erfc(x) = exp(-x^2) P8(x) / Q8(x); 1 <= x < 8 */
        private static double[] P = {
            2.46196981473530512524e-10,
            5.64189564831068821977e-1,
            7.46321056442269912687e0,
            4.86371970985681366614e1,
            1.96520832956077098242e2,
            5.26445194995477358631e2,
            9.34528527171957607540e2,
            1.02755188689515710272e3,
            5.57535335369399327526e2 };

        private static double[] Q ={
            1.32281951154744992508e1,
            8.67072140885989742329e1,
            3.54937778887819891062e2,
            9.75708501743205489753e2,
            1.82390916687909736289e3,
            2.24633760818710981792e3,
            1.65666309194161350182e3,
            5.57535340817727675546e2 };

            /* erfc(x) = exp(-x^2) R5(x) / S6(x); x >= 8 */
        private static double[] R = {
		    5.64189583547755073984E-1,
			1.27536670759978104416E0,
			5.01905042251180477414E0,
			6.16021097993053585195E0,
			7.40974269950448939160E0,
			2.97886665372100240670E0 };
        private static double[] S = {
			2.26052863220117276590E0,
			9.39603524938001434673E0,
			1.20489539808096656605E1,
			1.70814450747565897222E1,
			9.60896809063285878198E0,
			3.36907645100081516050E0 };

		/* erf(z) = z T4(z^2) / U5(z^2); 0 <= |z| <= 1.0 */
        private static double[] T = {
		    9.60497373987051638749,
			9.00260197203842689217E1,
			2.23200534594684319226E3,
			7.00332514112805075473E3,
			5.55923013010394962768E4 };

        private static double[] U ={
			3.35617141647503099647E1,
			5.21357949780152679795E2,
			4.59432382970980127987E3,
			2.26290000613890934246E4,
			4.92673942608635921086E4 };

		/* 1/sqrt(2pi) */
		public static double INV_SQRT_TWO_PI = 1 / Math.Sqrt(2.0 * Math.PI); 

        // PUBLIC STATIC METHODS

        /// <summary>
        /// Gaussian error function. Cf. Cephes toolbox.
        /// </summary>
        public static double erf(double x)
        {
            if (Math.Abs(x) > 1.0)
                return (1.0 - erfc(x));
            double y;
            double z = x * x;
            y = x * TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynom(z,T,4) 
                / TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynomCoeffOne(z,U,5);
            return(y);
        }

        /// <summary>
        ///  Complementary error function. Cf. Cephes toolbox.
        /// </summary>
        public static double erfc(double a)
        {
            double x;
            if (a < 0.0)
                x = -a;
            else
                x = a;

            if (x < 1.0)
                return 1.0 - erf(a);


            double z = -a * a;
            if (z < -MAXLOG)
            {
                if (a < 0) return (2.0);
                else return (0.0);
            }

            z = Math.Exp(z);
            double p, q;
            if (x < 8.0)
            {
                p = TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynom(x,P,8);
                q = TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynomCoeffOne(x,Q,8);
            }
            else
            {
                p = TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynom(x,R,5);
                q = TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynomCoeffOne(x,S,6);
            }
            z = (z * p) / q;

            if (a < 0) z = 2.0 - z;

            if (z == 0.0)
            {
                if (a < 0) return (2.0);
                else return (0.0);
            }
            return (z);
        }

        /// <summary>
        /// Cumulative density function (CDF) for the Gaussian, or normal distribution (generally defined by two
        /// parameters - mean, and variance). Cephes translation of the CDF.
        /// </summary>
        public static double NormalCdf(double x, double mean, double variance)
        {
            if (x > 0)
                return 0.5 + 0.5 * Normal.erf((x - mean) / Math.Sqrt(2.0 * variance));
            else
                return 0.5 - 0.5 * Normal.erf(-(x - mean) / Math.Sqrt(2.0 * variance));
        }

        /// <summary>
        /// Cumulative density function (CDF) for the Gaussian, or normal distribution.
        /// </summary>
        public static double NormalCdf(double x)
        {
            return Normal.NormalCdf(x, 0.0, 1.0);
        }

        /// <summary>
        /// Probability density function for the Gaussian, or normal distribution (generally defined by two
        /// parameters - mean, and standard dev).
        /// </summary>
        public static double NormalPdf(double x, double mean, double stddev)
        {
            if (stddev <= 0)
                throw new ArgumentOutOfRangeException("stddev", stddev, "Normal, or gaussian, PDF: specified standard deviation must be " + 
                    "strictly positive");
            double diff = x - mean;
            return INV_SQRT_TWO_PI/stddev * Math.Exp( - diff * diff/ ( 2.0 * (stddev * stddev) ) );
        }

        /// <summary>
        /// Normal CDF with mean = 0, standard dev = 1, i.e. the integral from -oo to x of the normal 01 pdf.
        /// </summary>
        public static double normal_01_cdf( double x )
        {
            // polynomial numerator and denominator coeffs

            double p1  = 0.398942280444;
            double q1  = 0.399903438504;
            double p2  = 5.75885480458;
            double q2  = 29.8213557808;
            double p3  = 2.62433121679;
            double q3  = 48.6959930692;
            double p4  = 5.92885724438;
            double q4  = 0.398942280385;
            double p5  = 3.8052E-8;
            double q5  = 1.00000615302;
            double p6  = 0.000398064794;
            double q6  = 1.98615381364;
            double p7  = 0.151679116635;
            double q7  = 5.29330324926;
            double p8  = 4.8385912808;
            double q8  = 15.1508972451;
            double p9  = 0.742380924027;
            double q9  = 30.789933034;
            double p10 = 3.99019417011;

            // local variables

            double c = 0.0;
            double cdf;
            double y;
            double absX = Math.Abs(x);

            //     |X| <= 1.28.
            if (absX <= 1.28)
            {
                y = 0.5 * x * x;
                cdf = 0.5 - absX * (p1 - q1 * y / (y + p2 - q2 / (y + p3 + q3 / (y + p4)))); // cdf(x)
            }
            //   1.28 < |X| <= 12.7
            else if (absX <= 12.7)
            {
                y = 0.5 * x * x;
                cdf = Math.Exp(-y) * q4 / (absX - p5 + q5 / (absX + p6 + q6 / (absX - p7 + q7
                   / (absX + p8 - q8 / (absX + p9 + q9 / (absX + p10)))))); // cdf(x)
            }
            else
            {
                cdf = 0.0;
            }

            if (x < 0.0)
            {
                c = cdf;
            }
            else
            {
                c = 1.0 - cdf;
            }
            return c;
        }

        /// <summary>
        /// Inverse of the normal CDF with mean = 0, standard dev = 1.
        /// </summary>
        public static double normal_01_cdf_inv(double p)
        {
            double[] a = 
            {
                3.3871328727963665,
                133.14166789178438,
                1971.5909503065513,
                13731.69376550946,
                45921.95393154987,
                67265.7709270087,
                33430.57558358813,
                2509.0809287301227
            };
            double[] b =
            {
                1.0,
                42.31333070160091,
                687.1870074920579,
                5394.196021424751,
                21213.794301586597,
                39307.89580009271,
                28729.085735721943,
                5226.495278852854
            };

            double[] c =
            {
                1.4234371107496835,
                4.630337846156546,
                5.769497221460691,
                3.6478483247632045,
                1.2704582524523684,
                0.2417807251774506,
                0.022723844989269184,
                0.0007745450142783414,
            };

            double d = 0.180625e0;
            double e = 0.16e1;

            double[] f =
            {
                1.0e+00,
                0.2053191626637759e+01,
                0.1676384830183804e+01,
                0.6897673349851e+00,
                0.1481039764274800e+00,
                0.15198666563616457e-01,
                0.5475938084995345e-03,
                0.1050750071644416e-08
            };

            double[] g =
            {
                0.6657904643501103e+01,
                0.5463784911164114e+01,
                0.1784826539917291e+01,
                0.2965605718285049e+00,
                0.26532189526576124e-01,
                0.124266094738808e-02,
                0.27115555687434876e-04,
                0.2010334399292288e-06
            };

            double[] h =
            {
                1.0,
                0.5998322065558880e+00,
                0.1369298809227358e+00,
                0.14875361290850615e-01,
                0.786869131145613e-03,
                0.18463183175100548e-04,
                0.14215117583164458e-06,
                0.20442631033899397e-14
            };

            double q = 0, r;
            double cdf_inv;
            double EPS = 0.425;
            double BIG = 5.0;

            if (p <= 0.0 || p >= 1.0)
            {
                cdf_inv = double.MinValue;
                return cdf_inv;
            }


            q = p - 0.5e+00;

            if (Math.Abs(q) <= EPS)
            {
                r = d - q * q;
                cdf_inv = q * TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynom(r, a.Reverse().ToArray(), 7)
                    / TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynom(r, b.Reverse().ToArray(), 7);
            }
            else
            {
                if (q < 0.0)
                {
                    r = p;
                }
                else
                {
                    r = 1.0 - p;
                }

                if (r <= 0.0)
                {
                    cdf_inv = -1.0;
                    throw new ArgumentException("r shouldn't be negative.");
                }

                r = Math.Sqrt(-Math.Log(r));

                if (r <= BIG)
                {
                    r = r - e;
                    cdf_inv = TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynom(r, c.Reverse().ToArray(), 7)
                        / TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynom(r, f.Reverse().ToArray(), 7);
                }
                else
                {
                    r = r - BIG;
                    cdf_inv = TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynom(r, g.Reverse().ToArray(), 7)
                        / TIME.Science.Mathematics.Functions.PolynomialUnivariate.evaluatePolynom(r, h.Reverse().ToArray(), 7);
                }

                if (q < 0.0)
                {
                    cdf_inv = -cdf_inv;
                }
            }

            return cdf_inv;
        }

        /// <summary>
        /// PDF for the standard normal distribution ($x \sim N(0,1)$).
        /// </summary>
        public static double normal_01_pdf(double x)
        {
            double pdf = Math.Exp(-0.5 * x * x) / Math.Sqrt(2 * Math.PI);
            return pdf;
        }

        /// <summary>
        /// PDF for the half-normal distribution. 
        /// </summary>
        public static double half_normal_pdf(double x, double a, double b)

        {
            double pdf = 0;

            if (x > a)
            {
                double y = (x - a) / b;
                pdf = Math.Sqrt(2.0 / Math.PI) * (1.0 / b) * Math.Exp(-0.5 * y * y);
            }
            return pdf;
        }

       /// <summary>
        /// PDF for the normal distribution with mean = a, stand dev = b.
        /// </summary>
        public static double normal_pdf(double x, double a, double b)
        {
            double pdf = 0;
            double y = (x - a) / b;
            pdf = Math.Exp(-0.5 * y * y) / (b * Math.Sqrt(2 * Math.PI));
            return pdf;
        }

        /// <summary>
        /// DCF for the half-normal distribution ($x \sim HN(a,b)$).
        /// </summary>
        public static double half_normal_cdf(double x, double a, double b)
        {
            double cdf = 0;

            if (x > a)
                cdf = 2 * normal_cdf(x,a,b) - 1;
            return cdf;
        }

        /// <summary>
        /// CDF for the normal distribution ($x \sim N(a,b)$).
        /// </summary>
        public static double normal_cdf(double x, double a, double b)
        {
            double y = (x - a) / b;
            return normal_01_cdf(y);
        }

        /// <summary>
        /// Inverse of the HN CDF.
        /// </summary>
        public static double half_normal_cdf_inv(double cdf, double a, double b)
        {
            if (cdf < 0.0 || 1.0 < cdf)
            {
                throw new ArgumentException("HALF_NORMAL_CDF_INV - Fatal error!");
            }
            return normal_cdf_inv(0.5 * (cdf + 1.0), a, b); 
        }

        /// <summary>
        /// Inverse of the normal CDF.
        /// </summary>
        public static double normal_cdf_inv(double cdf, double a, double b)
        {
            double y, x;
            if (cdf < 0.0 || 1.0 < cdf)
            {
                throw new ArgumentException ("NORMAL_CDF_INV - Fatal error! - CDF < 0 or 1 < CDF.");
            }

            y = normal_01_cdf_inv(cdf);

            x = a + b * y;
            return x;
        }

        /// <summary>
        /// Inverse normal cumulative density function. Returns the argument, <code>x</code>, 
        /// for which the area under the Normal
        /// probability density function (integrated from
        /// minus infinity to <code>x</code>) is equal to
        /// <code>p</code>, for the given mean and standard dev.
        /// </summary>
        /// <param name="p">The probability at which the inverse is to be computed.</param>
        /// <param name="mean">The mean of the distribution.</param>
        /// <param name="stddev">The standard deviation of the distribution.</param>
        /// <returns></returns>
        public static double InverseNormalCdf(double p, double mean, double stddev)
        {
            return mean + stddev * InverseNormalCdf(p);
        }

        /// <summary>
        /// Inverse normal cumulative density function. Returns the argument, <code>x</code>, for which the area under the Normal
        /// probability density function (integrated from
        /// minus infinity to <code>x</code>) is equal to
        /// <code>p</code>.
        /// </summary>
        /// <param name="p">The probability calculated from the normal distribution function at the given value - the value for
        /// which is required.</param>
        /// <returns>The required value; <code>p</code> must fall in (0.0, 1.0), exclusive of limits (endpoints).</returns>
        public static double InverseNormalCdf(double p)
        {
            double result;
            if (p > 0 && p < P_LOW)
            {
                double q = Math.Sqrt(-2 * Math.Log(p));
                result = (((((C1 * q + C2) * q + C3) * q + C4) * q + C5) * q + C6)/
                   ((((D1 * q + D2) * q + D3) * q + D4) * q + 1);
            }
            else
                if (p >= P_LOW && p <= P_HIGH)
                {
                    double q = p - 0.5;
                    double r = q * q;
                    result = (((((A1 * r + A2) * r + A3) * r + A4) * r + A5) * r + A6) * q/
                       (((((B1 * r + B2) * r + B3) * r + B4) * r + B5) * r + 1);
                }
                else
                    if (p > P_HIGH && p < 1)
                    {
                        double q = Math.Sqrt(-2 * Math.Log(1 - p));
                        result = - ( ((((C1 * q + C2) * q + C3) * q + C4) * q + C5) * q + C6)/
                           ( ((((D1 * q + D2) * q + D3) * q + D4) * q + 1) );
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("p", p, "Invalid argument for InverseNormalCdf method");
                    }

            return result;
        }


		private const double P_HIGH = 0.97575;
		private const double P_LOW = 0.02425;

        /// <summary>
        /// Probability density function (PDF) for the normal, or lognormal, distribution (generally defined by two
        /// parameters - mean, and variance). For example, the lognormal distribution has all the features
        /// of the gaussian, but is skewed to the right.
        /// </summary>
        public static double LogNormalPdf(double x, double mean, double stddev)
        {
            // log normal is only defined for positive x
            if (x <= 0)
                return 0.0;
            double diffLog = (Math.Log(x) - mean);
            return INV_SQRT_TWO_PI * Math.Exp( - diffLog * diffLog / ( 2.0 * (stddev * stddev) ) ) / (stddev * x);

        }

        /// <summary>
        /// Cumulative density function (CDF) for the lognormal distribution.
        /// </summary>
        public static double LogNormalCdf(double x, double mean, double stddev)
        {
            // log normal is only defined for positive x
            if (x <= 0) return 0;
            double diffLog = (Math.Log(x) - mean) / stddev;
            return Normal.NormalCdf(diffLog); 
        }

        /// <summary>
        /// Inverse normal cumulative density function. Returns the argument, <code>x</code>, for which the area under the lognormal
        /// probability density function (integrated from
        /// minus infinity to <code>x</code>) is equal to
        /// <code>p</code>.
        /// </summary>
        /// <param name="p">Probability at which the inverse is to be computed.</param>
        /// <param name="mean">Mean of the lognormal distribution.</param>
        /// <param name="sigma">Standard deviation of the lognormal distribution.</param>
        public static double InverseLogNormalCdf(double p, double mean, double sigma)
        {
            // check the special cases first
            if (p == 1)
            {
                return System.Double.PositiveInfinity;
            }
            if (p == 0)
            {
                return 0;
            }

            // invert the normal CDF first, convert to lognormal params
            double inverse_normal_cdf = Normal.InverseNormalCdf(p);

            // convert normal variate to lognormal variate
            return Math.Exp( mean + sigma * inverse_normal_cdf );
        }
    }
}
