namespace TIME.Science.Mathematics.Functions
{
    /// <summary>
    /// Evaluation of polynomials given by their coefficients, highest degree first.
    /// </summary>
    public class PolynomialUnivariate
    {
        /// <summary>
        /// Evaluates coeffs[0] x^degree + coeffs[1] x^(degree-1) + ... + coeffs[degree] (Horner's scheme).
        /// </summary>
        /// <param name="x">where to evaluate the polynomial</param>
        /// <param name="coeffs">the degree + 1 coefficients, highest degree first</param>
        /// <param name="degree">the degree of the polynomial</param>
        public static double evaluatePolynom(double x, double[] coeffs, int degree)
        {
            double result = coeffs[0];
            for (int i = 1; i <= degree; i++)
                result = result * x + coeffs[i];
            return result;
        }

        /// <summary>
        /// Evaluates x^degree + coeffs[0] x^(degree-1) + ... + coeffs[degree-1], a polynomial whose leading 
        /// coefficient is one and not stored.
        /// </summary>
        /// <param name="x">where to evaluate the polynomial</param>
        /// <param name="coeffs">the degree coefficients after the leading one, highest degree first</param>
        /// <param name="degree">the degree of the polynomial</param>
        public static double evaluatePolynomCoeffOne(double x, double[] coeffs, int degree)
        {
            double result = x + coeffs[0];
            for (int i = 1; i < degree; i++)
                result = result * x + coeffs[i];
            return result;
        }
    }
}
