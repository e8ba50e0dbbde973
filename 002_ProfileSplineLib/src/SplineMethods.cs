/*
 * Smooths one observed value per interval and evaluates the resulting piecewise-quadratic curve.
 * pycqgen handles intervals [u[i], v[i]] separated by gaps and samples the curve at the integers 0
 * to x-1; pycquad handles contiguous intervals between knots d and samples it at the points x.
 * Both build a symmetric tridiagonal matrix R from interval widths and form I +
 * 6·n·lambda·Eᵀ·R⁻¹·E, where E is a first-difference matrix. They invert that matrix with rinv and
 * apply it to y to get smoothed interval values, then get knot slopes as 6·R⁻¹·E times those
 * values. The inverted matrix is reduced by strq, and sstq finds its eigenvalues, whose sum is the
 * trace used in the error estimate. Matrices are passed as flat row-major arrays, and the helpers
 * overwrite their array arguments.
 */
using System;

namespace ProfileSplineLib
{
    /// <summary>
    /// Every member is static and no state is kept between calls; all data moves through array
    /// arguments.
    /// </summary>
    public class SplineMethods
    {
        // Smoothing spline (regression spline) method.
        public static void pycqgen(double[] u, double[] v, double[] y, int dimension, double lambda, int x, double s2, out double[] yfit, out double[] sbar, out double tmse)
        {
            // Interval i runs from u[i] to v[i], and the stretch from v[i] to u[i+1] is treated as
            // a gap, so dimension intervals meet at h = dimension - 1 inner joins. s2 enters only
            // the error estimate. sbar receives the smoothed per-interval values and yfit the
            // curve at 0 to x-1.
            double bj, bb, t = 0, b1;
            double ss = 0, sse = 0, sumbdsq = 0;
            int i, j, k, l;
            int h;
            bool test = false;

            yfit = new double[x];
            sbar = new double[dimension];

            h = dimension - 1;
            // Num. of interior knots

            double[] d = new double[dimension];
            double[] b = new double[dimension];
            for (i = 0; i < dimension; i++)
                d[i] = v[i] - u[i];
            // b[i] is the gap from the end of interval i to the start of the next. The last entry
            // has no next interval and holds -d[h], but only the first h entries are read before b
            // is reused for quadratic coefficients.
            for (i = 0; i < dimension; i++)
            {
                if (i == h)
                    b[i] = u[i] - v[i];
                else
                    b[i] = u[i + 1] - v[i];
            }
            double[][] p = new double[h][];
            double[][] q = new double[h][];
            for (i = 0; i < h; i++)
                p[i] = new double[h];
            for (i = 0; i < h; i++)
                q[i] = new double[h];
            for (i = 0; i < h; i++)
            {
                for (j = 0; j < h; j++)
                {
                    p[i][j] = q[j][i] = 0;
                }
            }
            // p becomes upper bidiagonal with ones: p[i][i] = 1 and p[i][i+1] = 1, with the last
            // row holding only its diagonal.
            for (i = 0; i < h; i++)
            {
                for (j = 0; j < h; j++)
                {
                    if (i == j)
                    {
                        if (j == h - 1)
                            p[i][j] = 1;
                        else
                        {
                            p[i][j] = 1;
                            p[i][j + 1] = 1;
                        }
                    }
                }
            }

            double[][] a2 = new double[h][];
            for (i = 0; i < h; i++)
                a2[i] = new double[h];
            // a2 is diagonal with d[i+1], the width of the interval after inner join i.
            for (i = 0; i < h; i++)
            {
                for (j = 0; j < h; j++)
                {
                    a2[i][j] = 0;
                    if (i == j)
                        a2[i][j] = d[i + 1];
                }
            }

            double[] rw1 = new double[h * h];
            double[] r1 = new double[h * h];
            double[] s1 = new double[h * h];

            l = 0;
            for (i = 0; i < h; i++)
                for (j = 0; j < h; j++)
                    rw1[l++] = p[i][j];

            l = 0;
            for (i = 0; i < h; i++)
                for (j = 0; j < h; j++)
                    r1[l++] = a2[i][j];

            // Computes a2·p, which scales row i of p by d[i+1]. Adding the transpose next gives a
            // symmetric tridiagonal matrix with 2·d[i+1] on the diagonal and d[i+1] off it. For
            // widths d = {1, 2, 3}, h = 2: diagonal {4, 6}, off-diagonal 2.
            trmul(ref r1, ref rw1, h, h, h, ref s1);

            l = 0;
            for (i = 0; i < h; i++)
            {
                for (j = 0; j < h; j++)
                {
                    p[i][j] = s1[l++];
                }
            }
            for (i = 0; i < h; i++)
            {
                for (j = 0; j < h; j++)
                {
                    q[j][i] = p[i][j];
                }
            }
            for (i = 0; i < h; i++)
            {
                for (j = 0; j < h; j++)
                {
                    p[i][j] = p[i][j] + q[i][j];
                }
            }
            double[][] f = new double[h][];
            double[][] g = new double[h][];
            for (i = 0; i < h; i++)
            {
                f[i] = new double[h];
                g[i] = new double[h];
            }
            // f carries the widths d[i] and g the gaps b[i] on the diagonal, one per inner join.
            for (i = 0; i < h; i++)
            {
                for (j = 0; j < h; j++)
                {
                    f[i][j] = 0;
                    g[i][j] = 0;
                    if (i == j)
                    {
                        f[i][j] = d[i];
                        g[i][j] = b[i];
                    }
                }
            }

            double[] rw2 = new double[h * h];
            double[] rw3 = new double[h * h];
            double[] r2 = new double[h * dimension];
            double[] r3 = new double[h * dimension];

            l = 0;
            for (i = 0; i < h; i++)
            {
                for (j = 0; j < h; j++)
                {
                    rw2[l] = f[i][j] * 2;
                    rw3[l] = g[i][j] * 6;
                    l++;
                }
            }
            l = 0;
            for (i = 0; i < h; i++)
                for (j = 0; j < h; j++)
                    r1[l++] = p[i][j];

            // r1 is now R: diagonal 2·d[i] + 2·d[i+1] + 6·b[i], off-diagonals d[i+1]. Continuing
            // the example with gaps b = {0.5, 0}, the diagonal is {2 + 4 + 3, 4 + 6 + 0} = {9,
            // 10}.
            for (i = 0; i < h * h; i++)
                r1[i] = r1[i] + rw2[i] + rw3[i];

            double[][] e = new double[h][];
            double[][] e1 = new double[dimension][];
            for (i = 0; i < h; i++)
                e[i] = new double[dimension];
            for (i = 0; i < dimension; i++)
                e1[i] = new double[h];

            i = 0;
            while (i < h)
            {
                for (j = 0; j < dimension; j++)
                    e[i][j] = 0;
                ++i;
            }
            // e is the h by dimension first-difference matrix: row i has -1 in column i and +1 in
            // column i+1, so e times interval values gives the jump across each join. Writing
            // e[i][i+1] stays in range because i < h = dimension - 1.
            for (i = 0; i < h; i++)
            {
                for (j = 0; j < dimension; j++)
                {
                    if (i == j)
                    {
                        e[i][j] = -1;
                        e[i][i + 1] = 1;
                    }
                }
            }

            i = 0;
            while (i < h)
            {
                for (j = 0; j < dimension; j++)
                    e1[j][i] = e[i][j];
                ++i;
            }

            l = 0;
            i = 0;
            while (i < h)
            {
                for (j = 0; j < dimension; j++)
                    r2[l++] = e[i][j];
                i++;
            }

            // r3 is the transpose of e scaled by 6·dimension·lambda. With lambda = 0 the system
            // below is the identity, and sbar comes back equal to y.
            l = 0;
            i = 0;
            while (i < dimension)
            {
                for (j = 0; j < h; j++)
                    r3[l++] = e1[i][j] * 6 * dimension * lambda;
                i++;
            }

            // r1 is replaced by R⁻¹ in place, and every later product that uses r1 relies on it
            // holding the inverse.
            rinv(ref r1, h);

            double[][] i1 = new double[dimension][];
            for (i = 0; i < dimension; i++)
                i1[i] = new double[dimension];
            for (i = 0; i < dimension; i++)
            {
                for (j = 0; j < dimension; j++)
                {
                    if (i == j)
                        i1[i][j] = 1;
                    else
                        i1[i][j] = 0;
                }
            }

            double[] ri = new double[dimension * dimension];
            l = 0;
            i = 0;
            while (i < dimension)
            {
                for (j = 0; j < dimension; j++)
                    ri[l++] = i1[i][j];
                i++;
            }

            double[] s3 = new double[h * dimension];
            double[] rw4 = new double[dimension * dimension];
            double[] r4 = new double[dimension * dimension];

            // Builds (6·dimension·lambda)·Eᵀ·R⁻¹·E as a dimension by dimension matrix; adding the
            // identity gives the matrix whose inverse maps observations to smoothed values.
            trmul(ref r3, ref r1, dimension, h, h, ref s3);
            trmul(ref s3, ref r2, dimension, h, dimension, ref rw4);
            for (i = 0; i < dimension * dimension; i++)
                r4[i] = rw4[i] + ri[i];

            // After inversion r4 is the smoother matrix H, with sbar = H·y, and it is kept for the
            // trace needed by the error estimate.
            rinv(ref r4, dimension);

            // y is passed as a 1 by dimension row, so this computes yᵀ·H. Because R and therefore
            // H are symmetric, this equals H·y.
            trmul(ref y, ref r4, 1, dimension, dimension, ref sbar);

            // Computes 6·R⁻¹·E·sbar, one slope per inner join. s3 and rw3 are reused as scratch;
            // rw3 has room for h·h values, of which only the first h are filled.
            trmul(ref r1, ref r2, h, h, dimension, ref s3);
            trmul(ref s3, ref sbar, h, dimension, 1, ref rw3);

            for (i = 0; i < h; i++)
                rw3[i] = 6 * rw3[i];

            double[] lsp = new double[dimension];
            double[] ds = new double[dimension];

            // lsp[i] is the slope at the start of interval i and ds[i] the slope at its end. The
            // first interval starts with slope 0 and the last ends with slope 0, and the end slope
            // of interval i equals the start slope of interval i+1.
            for (i = 0; i < h; i++)
            {
                lsp[0] = 0;
                ds[h] = 0;
                lsp[i + 1] = rw3[i];
                ds[i] = rw3[i];
            }

            for (i = 0; i < x; i++)		/* ASIGNAMOS DOMINIO DE TODAS LAS X */
            {
                // yfit first holds the sample positions 0, 1, ..., x-1. Each is read into bj
                // before its slot is overwritten by the fitted value.
                yfit[i] = i;
            }

            double[] sa = new double[dimension];

            for (i = 0; i < dimension; i++)
            {
                // b now becomes the quadratic coefficient that makes the slope rise linearly from
                // lsp[i] to ds[i] across width d[i]. sa[i] is the value at u[i] that makes the
                // mean over the interval equal sbar[i]: with d = 2, lsp = 1, ds = 3 and sbar = 10,
                // b = 0.5 and sa = 10 - 1 - 0.6667 = 8.3333. A zero-width interval gives an
                // infinite or NaN coefficient.
                b[i] = (ds[i] - lsp[i]) / 2.0 / d[i];
                b1 = sbar[i] - lsp[i] * d[i] / 2.0 - b[i] * d[i] * d[i] / 3.0;

                sa[i] = b1;
            }

            // Every interval is tested for each point, so a point on a boundary shared by two
            // intervals takes the later match. t is not reset between points, so a point in no
            // interval or gap keeps the previous point's value, or 0 for the first point.
            for (k = 0; k < x; k++)
            {
                bj = yfit[k];

                for (i = 0; i < dimension; i++)
                {
                    // Only the first h intervals have a gap after them. The open test leaves the
                    // endpoints to the interval branch.
                    if (i < h)
                        test = (bj > v[i] && bj < u[i + 1]);
                    else test = false;
                    if (bj >= u[i] && bj <= v[i])
                    {
                        t = sa[i] + lsp[i] * (bj - u[i]) + (b[i] * Math.Pow((bj - u[i]), 2));
                    }
                    else if (test)
                    {
                        // In a gap the curve is a straight line with the end slope ds[i] of
                        // interval i. It is anchored so that it reaches sa[i+1] exactly at u[i+1];
                        // bb is its value at v[i].
                        bb = sa[i + 1] - ds[i] * (u[i + 1] - v[i]);
                        t = bb + ds[i] * (bj - v[i]);
                    }
                }
                yfit[k] = t;
            }

            // sse is the squared distance between the observations and their smoothed values.
            for (i = 0; i < dimension; i++)
            {
                sse = sse + Math.Pow((y[i] - sbar[i]), 2);
            }

            double[] bs = new double[dimension];
            double[] cs = new double[dimension];

            // strq reduces H (held in r4) to tridiagonal form, with the diagonal in bs, the
            // off-diagonal in cs and rw4 reused as the transform. sstq then leaves the eigenvalues
            // in bs.
            strq(ref r4, dimension, ref rw4, ref bs, ref cs);
            sstq(dimension, ref bs, ref cs, ref rw4, 1.0E-6, 60);

            // Summing the eigenvalues gives trace(H), the effective number of fitted parameters.
            for (i = 0; i < dimension; i++)
            {
                ss = ss + bs[i];
                sumbdsq = sumbdsq + Math.Pow(bs[i], 2);
            }

            double bdsm;

            // bdsm is dimension - trace(H), the residual degrees of freedom.
            bdsm = dimension - ss;

            // tmse = sse/n - 2·s2·(n - trace H)/n + s2 with n = dimension. For n = 4, sse = 2, s2
            // = 0.5 and trace H = 2: 0.5 - 0.5 + 0.5 = 0.5.
            tmse = (sse / dimension) - 2 * s2 * bdsm / dimension + s2;

        }

        /// <summary>
        /// Multiplies the m by n matrix a by the n by k matrix b, both flat row-major, into the m
        /// by k matrix c. c needs at least m·k entries and must not be the same array as a or b,
        /// since each result entry is zeroed before it is summed.
        /// </summary>
        public static void trmul(ref double[] a, ref double[] b, int m, int n, int k, ref double[] c)
        {
            int i, j, l;
            for (i = 0; i <= m - 1; i++)
            {
                for (j = 0; j <= k - 1; j++)
                {
                    l = i * k + j;
                    c[l] = 0;
                    for (int l1 = 0; l1 <= n - 1; l1++)
                        c[l] = c[l] + a[i * n + l1] * b[l1 * k + j];
                }
            }
        }

        /// <summary>
        /// Computes the eigenvalues and eigenvectors of a symmetric tridiagonal matrix
        /// (diagonal entries in vector b, off-diagonal entries in vector c).
        /// The transformation matrix in q is postmultiplied by the rotations.
        /// </summary>
        /// <param name="n">Dimensions of b, c</param>
        /// <param name="b">Input array of dimension n with the diagonal entries in its leading n positions. On return b contains the eigenvalues in ascending order.</param>
        /// <param name="c">Input array of dimension n. The first n-1 entries contain the off-diagonal entries. The last entry is set to zero.</param>
        /// <param name="q">On input q must contain an n by n matrix; on return it holds the eigenvectors as columns.</param>
        /// <param name="eps">An estimate of the relative accuracy of floating point arithmetic</param>
        /// <param name="l">Maximum number of iterations allowed.</param>
        /// <returns>
        /// -1 : sstq has not converged
        ///  1 : success</returns>
        public static int sstq(int n, ref double[] b, ref double[] c, ref double[] q, double eps, int l)
        {
            // Zeroing c[n-1] guarantees that the search for a negligible off-diagonal below stops
            // at index n-1 at the latest.
            c[n - 1] = 0;

            int i, j, j1, k, m, l1, ll;
            double eps1 = 0;
            double f, g, g1, h, h1, r, shift = 0;

            for (j = 0; j <= n - 1; j++)
            {
                m = 0;
                // eps1 is the largest eps·(|b| + |c|) seen so far and acts as the absolute
                // threshold below which an off-diagonal counts as zero.
                h1 = eps * (Math.Abs(b[j]) + Math.Abs(c[j]));
                if (h1 > eps1) eps1 = h1;

                // k is the first index from j on whose off-diagonal is negligible, so rows j to k
                // form an unreduced block. If k == j, b[j] needs only the pending shift added
                // back.
                k = j;
                while (k <= n - 1 && Math.Abs(c[k]) > eps1)
                    k++;
                if (k != j)
                {
                    do

                    {

                        // m counts iterations for this j only. After l of them the routine prints
                        // fail and returns -1, leaving b, c and q partly transformed.
                        if (m == l)
                        {
                            System.Console.WriteLine("fail");
                            return -1;
                        }
                        m++;
                        g = b[j];
                        // h1 = g - b[j] is the eigenvalue of the leading 2 by 2 block nearest
                        // b[j]. It is subtracted from the later diagonal entries and summed into
                        // shift, which is added back once the block converges. c[j] exceeds eps1
                        // here, so the division is by a nonzero value.
                        h = (b[j + 1] - g) / (2.0 * c[j]);
                        h1 = Math.Sqrt(h * h + 1);
                        if (h >= 0) b[j] = c[j] / (h + h1);
                        else b[j] = c[j] / (h - h1);
                        h1 = g - b[j];
                        i = j + 1;
                        for (; i <= n - 1; i++)
                            b[i] = b[i] - h1;
                        shift = shift + h1;
                        h = b[k];
                        f = 1;
                        g = 0;
                        // Sweeps plane rotations from the bottom of the block up to j. Both
                        // branches build the same rotation, but each divides by the larger of h
                        // and c[i] so the ratio stays at most 1.
                        i = k - 1;
                        while (i >= j)
                        {
                            g1 = f * c[i];
                            h1 = f * h;
                            if (Math.Abs(h) >= Math.Abs(c[i]))
                            {
                                f = c[i] / h;
                                r = Math.Sqrt(f * f + 1);
                                c[i + 1] = g * h * r;
                                g = f / r;
                                f = 1 / r;

                            }
                            else
                            {
                                f = h / c[i];
                                r = Math.Sqrt(f * f + 1);
                                c[i + 1] = g * c[i] * r;
                                g = 1 / r;
                                f = f / r;
                            }
                            h = f * b[i] - g * g1;
                            b[i + 1] = h1 + g * (f * g1 + g * b[i]);
                            // Applies the rotation to columns i and i+1 of every row of q,
                            // accumulating the eigenvectors.
                            l1 = 0;
                            while (l1 <= n - 1)
                            {
                                j1 = l1 * n + i + 1;
                                ll = j1 - 1;
                                h1 = q[j1];
                                q[j1] = g * q[ll] + f * h1;
                                q[ll] = f * q[ll] - g * h1;
                                l1 = l1 + 1;
                            }
                            --i;
                        }
                        c[j] = g * h;
                        b[j] = f * h;
                    }
                    while (Math.Abs(c[j]) > eps1);
                }
                // Adds the accumulated shift back so b[j] is an eigenvalue of the original matrix.
                b[j] = b[j] + shift;

            }
            // For each i, scans forward while entries do not increase, then swaps b[i] with the
            // last entry of that run. The matching columns of q are swapped too, so each
            // eigenvector stays with its value.
            i = 0;
            while (i <= n - 1)
            {
                k = i;
                h = b[i];
                if ((i + 1) <= n - 1)
                {
                    j = i + 1;
                    while (j <= n - 1 && b[j] <= h)
                    {
                        k = j;
                        h = b[j];
                        j = j + 1;
                    }
                }
                if (k != i)
                {
                    b[k] = b[i];
                    b[i] = h;
                    j = 0;
                    while (j <= n - 1)
                    {
                        l1 = j * n + i;
                        j1 = j * n + k;
                        h = q[l1];
                        q[l1] = q[j1];
                        q[j1] = h;
                        j = j + 1;
                    }
                }
                i = i + 1;
            }
            return 1;
        }

        /// <summary>
        /// Householder reduction of the symmetric n by n matrix a, using only its lower triangle
        /// and leaving a unchanged. b receives the diagonal, c the off-diagonal (c[i] joins rows i
        /// and i+1, and c[n-1] = 0), and q the orthogonal transform; b and c also serve as scratch
        /// during the reduction.
        /// </summary>
        public static void strq(ref double[] a, int n, ref double[] q, ref double[] b, ref double[] c)
        {
            int nm1, i, j = 0, k, l;
            double f = 0, h, h1, scale;

            while (j <= n - 1)
            {
                i = 0;
                while (i <= n - 1)
                {
                    l = j * n + i;
                    q[l] = a[l];
                    i = i + 1;
                }
                j = j + 1;
            }
            j = n - 1;
            while (j >= 1)
            {
                // Works upward from the last row. scale is the squared length of row j left of the
                // diagonal, including q[j][j-1], which will carry the off-diagonal. For j == 1 it
                // stays 0, and the single entry passes straight into c[1].
                scale = 0;
                if (j > 1)
                {
                    k = 0;
                    while (k <= j - 1)
                    {
                        l = j * n + k;
                        scale = scale + q[l] * q[l];
                        k = k + 1;
                    }
                }
                // A negligible row gets no reflection, and b[j] = 0 marks this so the accumulation
                // pass below skips row j.
                if (scale + 1.0 == 1.0)
                {
                    c[j] = 0;
                    if (j == 1) c[j] = q[j * n + j - 1];
                    b[j] = 0;
                }
                else
                {
                    // The new off-diagonal takes the sign opposite q[j][j-1] so the subtraction
                    // cannot cancel. scale becomes the reflection's normalizer H, and row j
                    // becomes the Householder vector u.
                    c[j] = Math.Sqrt(scale);
                    l = j * n + j - 1;
                    if (q[l] > 0) c[j] = -c[j];
                    scale = scale - q[l] * c[j];
                    q[l] = q[l] - c[j];
                    f = 0;
                    i = 0;
                    // Column j stores u/H for the accumulation pass. c[i] receives (A·u)/H, built
                    // from the lower triangle in two halves, and f collects uᵀ·A·u/H.
                    while (i <= j - 1)
                    {
                        q[i * n + j] = q[j * n + i] / scale;
                        h1 = 0;
                        k = 0;
                        while (k <= i)
                        {
                            h1 = h1 + q[i * n + k] * q[j * n + k];
                            k = k + 1;
                        }
                        if ((i + 1) <= j - 1)
                        {
                            k = i + 1;
                            while (k <= j - 1)
                            {
                                h1 = h1 + q[k * n + i] * q[j * n + k];
                                k = k + 1;
                            }
                        }
                        c[i] = h1 / scale;
                        f = f + h1 * q[i * n + j];
                        i = i + 1;
                    }
                    // h = f/(2H) turns c into p - h·u. The lower triangle is then updated as A -
                    // u·cᵀ - c·uᵀ, which applies the reflection on both sides.
                    h = f / (scale + scale);
                    i = 0;
                    while (i <= j - 1)
                    {
                        f = q[j * n + i];
                        h1 = c[i] - h * f;
                        c[i] = h1;
                        k = 0;
                        while (k <= i)
                        {
                            l = i * n + k;
                            q[l] = q[l] - f * c[k] - h1 * q[j * n + k];
                            k = k + 1;
                        }
                        i = i + 1;
                    }
                    b[j] = scale;
                }
                j = j - 1;
            }
            // Shifts c down by one so c[i] couples rows i and i+1. b[0] is cleared because row 0
            // never gets a reflection.
            nm1 = n - 1;
            i = 0;
            while (i <= nm1 - 1)
            {
                c[i] = c[i + 1];
                i = i + 1;
            }
            c[nm1] = 0;
            b[0] = 0;
            i = 0;
            // Builds the transform from the top: rows with a reflection apply it to the leading i
            // by i block already accumulated. b[i] then takes the diagonal entry, and row and
            // column i are set to the identity pattern.
            while (i <= nm1)
            {
                if ((b[i] != 0) && ((i - 1) >= 0))
                {
                    j = 0;
                    while (j <= i - 1)
                    {
                        h1 = 0;
                        k = 0;
                        while (k <= i - 1)
                        {
                            h1 = h1 + q[i * n + k] * q[k * n + j];
                            k = k + 1;
                        }
                        k = 0;
                        while (k <= i - 1)
                        {
                            l = k * n + j;
                            q[l] = q[l] - h1 * q[k * n + i];
                            k = k + 1;
                        }
                        j = j + 1;
                    }
                }
                l = i * n + i;
                b[i] = q[l];
                q[l] = 1;
                if ((i - 1) >= 0)
                {
                    j = 0;
                    while (j <= i - 1)
                    {
                        q[i * n + j] = 0;
                        q[j * n + i] = 0;
                        j = j + 1;
                    }
                }
                i = i + 1;
            }
        }

        /// <summary>
        /// Inverts the n by n row-major matrix a in place by Gauss-Jordan elimination with full
        /// pivoting. It returns 1 on success, or 0 when the largest remaining entry is negligible
        /// next to 1, leaving a partly transformed. Example: [[0, 2], [1, 0]] pivots on 2 after a
        /// column swap and, once the swaps are undone, becomes [[0, 1], [0.5, 0]].
        /// </summary>
        public static int rinv(ref double[] a, int n)
        {
            int i, k;
            int[] is1 = new int[n];
            int[] js = new int[n];
            int i6, k5, l6;
            double h1;

            // is1[k] and js[k] record the row and column of the largest entry in the remaining
            // submatrix, the pivot for step k.
            k = 0;
            while (k <= (n - 1))
            {
                h1 = 0;
                i = k;
                while (i <= n - 1)
                {
                    l6 = k;
                    while (l6 <= n - 1)
                    {
                        i6 = i * n + l6;
                        if (Math.Abs(a[i6]) > h1)
                        {
                            h1 = Math.Abs(a[i6]);
                            is1[k] = i;
                            js[k] = l6;
                        }
                        l6 = l6 + 1;
                    }
                    i = i + 1;
                }
                if (h1 + 1 == 1) return 0;

                // Row and column swaps bring the pivot to position (k, k); they are undone in
                // reverse order at the end.
                if (is1[k] != k)
                {
                    l6 = 0;
                    while (l6 <= n - 1)
                    {
                        i6 = k * n + l6;
                        k5 = is1[k] * n + l6;
                        h1 = a[i6];
                        a[i6] = a[k5];
                        a[k5] = h1;
                        l6 = l6 + 1;
                    }
                }
                if (js[k] != k)
                {
                    i = 0;
                    while (i <= n - 1)
                    {
                        i6 = i * n + k;
                        k5 = i * n + js[k];
                        h1 = a[i6];
                        a[i6] = a[k5];
                        a[k5] = h1;
                        i = i + 1;
                    }
                }
                // Replaces the pivot with its reciprocal and scales the rest of row k by it.
                i6 = k * n + k;
                a[i6] = 1.0 / a[i6];
                l6 = 0;
                while (l6 <= n - 1)
                {
                    if (l6 != k)
                    {
                        k5 = k * n + l6;
                        a[k5] *= a[i6];
                    }
                    l6 = l6 + 1;
                }
                // Every entry outside row and column k loses a[i][k]·a[k][j], using the already
                // scaled row k.
                i = 0;
                while (i <= n - 1)
                {
                    if (i != k)
                    {
                        l6 = 0;
                        while (l6 <= n - 1)
                        {
                            if (l6 != k)
                            {
                                k5 = i * n + l6;
                                a[k5] = a[k5] - a[i * n + k] * a[k * n + l6];
                            }
                            l6 = l6 + 1;
                        }
                    }
                    i = i + 1;
                }
                // Finishes column k by scaling it with the negated reciprocal.
                i = 0;
                while (i <= n - 1)
                {
                    if (i != k)
                    {
                        k5 = i * n + k;
                        a[k5] *= -a[i6];
                    }
                    i = i + 1;
                }
                k = k + 1;
            }
            // Undoes the pivoting in reverse order with the roles exchanged: a column swap on the
            // input becomes a row swap on the inverse, and a row swap becomes a column swap.
            k = n - 1;
            while (k >= 0)
            {
                if (js[k] != k)
                {
                    l6 = 0;
                    while (l6 <= n - 1)
                    {
                        i6 = k * n + l6;
                        k5 = js[k] * n + l6;
                        h1 = a[i6];
                        a[i6] = a[k5];
                        a[k5] = h1;
                        l6 = l6 + 1;
                    }
                }
                if (is1[k] != k)
                {
                    i = 0;
                    while (i <= n - 1)
                    {
                        i6 = i * n + k;
                        k5 = i * n + is1[k];
                        h1 = a[i6];
                        a[i6] = a[k5];
                        a[k5] = h1;
                        i = i + 1;
                    }
                }
                k = k - 1;
            }
            return 1;
        }

        /// <summary>
        /// Applies the pycqgen smoothing to contiguous intervals. d holds nt + 1 knots, y one value
        /// per interval and x the points to evaluate. f receives the curve at every knot, fbar the
        /// smoothed interval values and yfit the curve at each x, staying 0 for points outside
        /// every interval.
        /// </summary>
        public static void pycquad(double[] d, double[] y, double lambda, double[] x, double s2, out double[] f, out double[] yfit, out double[] fbar, out double tmse)
        {
            int i, j, k = 0, l = 0, nx;
            int n, m;
            double ss = 0, sse = 0, sumbsq = 0;

            // n = nt intervals and m = n - 1 inner knots. With fewer than two knots an array size
            // goes negative and the allocation throws.
            int nt = d.Length - 1;
            nx = x.Length;
            f = new double[d.Length];
            yfit = new double[nx];
            fbar = new double[nt];

            n = nt;
            m = n - 1;

            double[] d1 = new double[n];
            int[] g = new int[nx];
            double[] x1 = new double[nx];
            double[] q = new double[m * m];
            double[] q1 = new double[m * m];
            double[] q2 = new double[m * m];

            for (j = 0; j < nx; j++)
            {
                x1[j] = 0.0;
            }

            for (j = 0; j < nt; j++)
            {
                d1[j] = d[j + 1] - d[j];
            }

            double[][] a = new double[m][];
            double[][] d2 = new double[m][];
            for (i = 0; i < m; i++)
            {
                a[i] = new double[m];
                d2[i] = new double[m];
            }

            for (i = 0; i < m; i++)
            {
                for (j = 0; j < m; j++)
                {
                    a[i][j] = 0;
                    d2[i][j] = 0;
                }
            }

            // a is upper bidiagonal with ones and m1 is diagonal with d1[i+1]. Their product plus
            // its transpose has 2·d1[i+1] on the diagonal and d1[i+1] off it.
            for (i = 0; i < m; i++)
            {
                for (j = 0; j < m; j++)
                {
                    if (i == j)
                    {
                        if (j == m - 1) a[i][j] = 1;
                        else
                        {
                            a[i][j] = 1;
                            a[i][j + 1] = 1;
                        }
                    }
                }
            }

            double[][] m1 = new double[m][];

            for (i = 0; i < m; i++) m1[i] = new double[m];

            for (i = 0; i < m; i++)
            {
                for (j = 0; j < m; j++)
                {
                    m1[i][j] = 0;
                    if (i == j) m1[i][j] = d1[i + 1];
                }
            }

            l = 0;
            for (i = 0; i < m; i++)
            {
                for (j = 0; j < m; j++)
                {
                    q[l++] = a[i][j];
                }
            }

            l = 0;
            for (i = 0; i < m; i++)
            {
                for (j = 0; j < m; j++)
                {
                    q1[l++] = m1[i][j];
                }
            }

            trmul(ref q1, ref q, m, m, m, ref q2);
            l = 0;
            for (i = 0; i < m; i++)
            {
                for (j = 0; j < m; j++)
                {
                    a[i][j] = q2[l++];
                }
            }

            for (i = 0; i < m; i++)
            {
                for (j = 0; j < m; j++)
                {
                    d2[j][i] = a[i][j];
                }
            }

            for (i = 0; i < m; i++)
            {
                for (j = 0; j < m; j++)
                {
                    a[i][j] = a[i][j] + d2[i][j];
                }
            }

            double[][] m2 = new double[m][];

            for (i = 0; i < m; i++)
            {
                m2[i] = new double[m];
            }
            for (i = 0; i < m; i++)
            {
                for (j = 0; j < m; j++)
                {
                    m2[i][j] = 0;
                    if (i == j)
                    {
                        m2[i][j] = d1[i];
                    }
                }
            }

            double[] d3 = new double[m * m];

            l = 0;
            for (i = 0; i < m; i++)
            {
                for (j = 0; j < m; j++)
                {
                    d3[l] = m2[i][j] * 2.0;
                    l = l + 1;
                }
            }

            l = 0;
            for (i = 0; i < m; i++)
            {
                for (j = 0; j < m; j++)
                {
                    q1[l++] = a[i][j];
                }
            }

            // q1 is the tridiagonal system matrix with diagonal 2·(d1[i] + d1[i+1]) and
            // off-diagonals d1[i+1]; it equals pycqgen's matrix with every gap zero. For widths
            // {1, 2, 3}: diagonal {6, 10}, off-diagonal 2.
            for (i = 0; i < m * m; i++)
            {
                q1[i] = q1[i] + d3[i];
            }

            double[][] m4 = new double[m][];
            double[][] m5 = new double[n][];
            double[] d4 = new double[m * n];
            double[] d5 = new double[m * n];

            for (i = 0; i < m; i++)
                m4[i] = new double[n];
            for (i = 0; i < n; i++)
                m5[i] = new double[m];
            i = 0;
            while (i < m)
            {
                for (j = 0; j < n; j++)
                    m4[i][j] = 0;
                ++i;
            }
            // m4 is the first-difference matrix, d4 its flat form and d5 its transpose scaled by
            // 6·nt·lambda.
            for (i = 0; i < m; i++)
            {
                for (j = 0; j < n; j++)
                {
                    if (i == j)
                    {
                        m4[i][j] = -1;
                        m4[i][i + 1] = 1;
                    }
                }
            }

            i = 0;
            while (i < m)
            {
                for (j = 0; j < n; j++)
                    m5[j][i] = m4[i][j];
                ++i;
            }

            l = 0;
            i = 0;
            while (i < m)
            {
                for (j = 0; j < n; j++)
                    d4[l++] = m4[i][j];
                i++;
            }

            l = 0;
            i = 0;
            while (i < n)
            {
                for (j = 0; j < m; j++)
                    d5[l++] = m5[i][j] * 6 * nt * lambda;
                i++;
            }

            // q1 is replaced by its inverse, and both products below use it as such.
            rinv(ref q1, m);

            double[][] m6 = new double[n][];
            for (i = 0; i < n; i++)
                m6[i] = new double[n];
            for (i = 0; i < n; i++)
            {
                for (j = 0; j < n; j++)
                {
                    if (i == j)
                        m6[i][j] = 1;
                    else
                        m6[i][j] = 0;
                }
            }

            double[] ri = new double[n * n];
            l = 0;
            i = 0;
            while (i < n)
            {
                for (j = 0; j < n; j++)
                    ri[l++] = m6[i][j];
                i++;
            }

            double[] p1 = new double[m * n];
            double[] p2 = new double[n * n];
            double[] p3 = new double[n * n];

            // p3 = I + 6·nt·lambda·Eᵀ·Q⁻¹·E is inverted into the smoother matrix, and multiplying
            // y by it gives fbar; symmetry makes the row-vector form equal to the matrix times y.
            trmul(ref d5, ref q1, n, m, m, ref p1);
            trmul(ref p1, ref d4, n, m, n, ref p2);
            for (i = 0; i < n * n; i++)
                p3[i] = p2[i] + ri[i];

            rinv(ref p3, n);

            trmul(ref y, ref p3, 1, n, n, ref fbar);

            double[] sm = new double[m];

            // p1 is reused for Q⁻¹·E. Multiplying it by fbar and scaling by 6 gives the slope at
            // each inner knot.
            trmul(ref q1, ref d4, m, m, n, ref p1);
            trmul(ref p1, ref fbar, m, n, 1, ref sm);

            for (i = 0; i < m; i++)
                sm[i] *= 6.0;
            double[] s = new double[n];
            double[] bx = new double[n];
            double[] dd = new double[n];
            double[] pd = new double[n];

            // bx[i] is the slope at the start of interval i and pd[i] the slope at its end, with
            // slope 0 at d[0] and d[nt].
            for (i = 0; i < m; i++)
            {
                bx[0] = 0; pd[m] = 0;
                bx[i + 1] = sm[i];
                pd[i] = sm[i];
            }

            for (i = 0; i < n; i++)
            {
                // dd[i] is the start value that makes the quadratic's mean over the interval equal
                // fbar[i], and s[i] is its end value. With width 2, slopes 1 and 3 and fbar 10: dd
                // = 10 - 5·2/6 = 8.3333 and s = 8.3333 + 2 + 2 = 12.3333.
                dd[i] = fbar[i] - (pd[i] + 2 * bx[i]) * d1[i] / 6;
                s[i] = dd[i] + bx[i] * d1[i] + (pd[i] - bx[i]) * d1[i] / 2;
                f[i] = dd[i];
            }

            // The last knot takes the end value of the last interval, so f has one entry per knot.
            f[nt] = s[m];

            // Each interval claims the points in its closed range, so a point on an inner knot is
            // written twice and keeps the later value. k restarts per interval, so x1 only holds
            // offsets within the current interval.
            for (i = 0; i < n; i++)
            {
                k = 0;
                for (j = 0; j < nx; j++)
                    g[j] = (x[j] >= d[i] && x[j] <= d[i + 1]) ? 1 : 0;
                for (j = 0; j < nx; j++)
                {
                    if (g[j] == 1)
                    {
                        x1[k] = x[j] - d[i];
                        // Start value f[i], start slope bx[i], and a quadratic term that makes the
                        // slope reach pd[i] at d[i+1].
                        yfit[j] = f[i] + bx[i] * x1[k] + ((pd[i] - bx[i]) * x1[k] * x1[k] / d1[i] / 2.0);
                        ++k;
                    }
                }
            }

            double bdsm;

            for (i = 0; i < n; i++)
            {
                sse = sse + Math.Pow((y[i] - fbar[i]), 2);
            }

            // pd and bx are no longer needed for the curve, so they are reused for the diagonal
            // and off-diagonal and then the eigenvalues of the smoother matrix. p2 is reused as
            // the transform.
            strq(ref p3, n, ref p2, ref pd, ref bx);
            sstq(n, ref pd, ref bx, ref p2, 1.0E-6, 60);

            for (i = 0; i < n; i++)
            {
                ss = ss + pd[i];
                sumbsq = sumbsq + Math.Pow(pd[i], 2);
            }

            bdsm = n - ss;

            // The same estimate as in pycqgen, with n intervals: sse/n - 2·s2·(n - trace)/n + s2.
            tmse = (sse / n) - 2 * s2 * bdsm / n + s2;
        }

    }
}
