/*
 * Evaluates a one-dimensional Bezier function from scalar coefficients using Bernstein polynomials
 * and a precomputed Pascal table. FillArray samples it into points whose x is the parameter and
 * whose y is the value.
 */
using mat_290_framework;
using System;

namespace mat_290_framework
{
    class BB_form_0
    {
        private int[,] psTriangle = new int[20, 21]; //pre-calculated for the first 21 rows

        public BB_form_0()
        {
            CalculatePascalTriangle();
        }

        int BinCoef(int d, int i)
        {
            if (d == 0)
                return 1;
            return psTriangle[d - 1, i];
        }

        double B_i_d(int i, int d, float t)
        {
            // This is C(d,i)(1-t)^(d-i)t^i; for d=2 and t=0.5 the three weights are 0.25, 0.5 and
            // 0.25.
            return BinCoef(d, i) * Math.Pow(1 - t, d - i) * Math.Pow(t, i);
        }

        public double AtTime(int d, float t, double[] value)
        {
            double acc = 0;
            for (int i = 0; i <= d; ++i)
            {
                acc += B_i_d(i, d, t) * value[i];
            }
            return acc;
        }

        public void FillArray(Point2D[] result, double[] value, int degree)
        {
            int last = result.Length - 1;
            for (int i = 0; i < result.Length; i++)
            {
                // Parameters are evenly spaced over 0..1; five entries give t = 0, 0.25, 0.5, 0.75
                // and 1.
                result[i].x = (float)i / last;
                result[i].y = (float)AtTime(degree, result[i].x, value);
            }

        }

        void CalculatePascalTriangle()
        {
            for (int i = 0; i < 20; ++i)
            {
                int p = i - 1;
                psTriangle[i, 0] = 1;
                // Row 0 skips the inner loop, so p = -1 is never used as an index.
                psTriangle[i, i + 1] = 1;
                for (int j = 1; j <= i; ++j)
                {
                    psTriangle[i, j] = psTriangle[p, j - 1] + psTriangle[p, j];
                }
            }
        }
    }
}
