/*
 * Evaluates a Bezier curve of 2D control points at parameter t by summing control points weighted
 * by Bernstein polynomials. The binomial coefficients come from a Pascal table that the
 * constructor builds once. AtTime needs at least d+1 points.
 */
using System;
using System.Collections.Generic;

namespace mat_290_framework
{
    class BB_formMethod_1
    {
        /// <summary>
        /// Row r holds C(r+1, k) for k = 0..r+1, so it covers degrees 1 to 20.
        /// </summary>
        private int[,] psTriangle = new int[20, 21]; //pre-calculated for the first 21 rows


        public BB_formMethod_1()
        {
            CalculatePascalTriangle();
        }

        int BinCoef(int d, int i)
        {
            // Degree 0 has no row in the table, so it is answered directly.
            if (d == 0)
                return 1;
            return psTriangle[d - 1, i];
        }

        float B_i_d(int i, int d, float t)
        {
            return (float)(BinCoef(d, i) * Math.Pow(1f - t, d - i) * Math.Pow(t, i));
        }

        public Point2D AtTime(int d, float t, List<Point2D> value)
        {
            Point2D acc = new Point2D(0,0);
            for (int i = 0; i <= d; ++i)
            {
                acc += B_i_d(i, d, t) * value[i];
            }
            return acc;
        }

        void CalculatePascalTriangle()
        {
            for (int i = 0; i < 20; ++i)
            {
                int p = i - 1;
                psTriangle[i, 0] = 1;
                psTriangle[i, i + 1] = 1;
                for (int j = 1; j <= i; ++j)
                {
                    psTriangle[i, j] = psTriangle[p, j - 1] + psTriangle[p, j];
                }
            }
        }
    }
}
