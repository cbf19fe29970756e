/*
 * Evaluates a scalar B-spline on the integer knots 0, 1, 2, … by writing each basis function as a
 * weighted sum of truncated powers (t - k)^d. The weights are Cramer's-rule cofactors of a
 * Vandermonde system over that basis function's d + 2 consecutive knots. FillArray must run first:
 * it calls Initialize, which fills paramB and d once per degree and coefficient count. AtTime then
 * sums the basis functions that can be nonzero at t, and B reads one paramB row for each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace mat_290_framework
{
    class BSplineCrammersRule
    {
        /// <summary>
        /// Row ti holds a signed cofactor in each of entries 0..d+1, one per knot ti..ti+d+1. Entry
        /// d+2 holds the scale (d + 1)·(-1)^(d+1) divided by the full Vandermonde determinant.
        /// </summary>
        private double [,] paramB;
        private int d;

        public BSplineCrammersRule()
        {
            
        }

        private void Initialize(int d, int tl)
        {
            this.d = d;
            // From FillArray's call, tl - d - 2 equals the coefficient count, so there is one row
            // per control value.
            int coef = tl-d-2;
            paramB = new double[coef, d + 2 + 1];
            for (int ti = 0; ti < coef; ++ti)
            {
                BS(ti, ti+d+1, d);
            }
        }

        private bool[] TrueArr(int size)
        {
            bool[] res = new bool[size];
            for(int i = 0; i < size; ++i)
            {
                res[i] = true;
            }
            return res;
        }

        private int[] GetT(int s, int e)
        {
            int size = e - s + 1;
            int[] res = new int[size];
            for (int i = 0; i < size; ++i)
            {
                res[i] = i + s;
            }
            return res;
        }

        private int Sign(int z)
        {
            //  (-1)^(z) = 
            //  {  1 if z is even
            //  { -1 if z is odd
            return (z & 1) * -2 + 1;
        }

        private void BS(int ti, int tl, int d)
        {
            int row = tl-ti;
            double MULT = Sign(d + 1);
            int[] t = GetT(ti, tl);
            double det = Determinant(ti, tl);
            
            // Worked case d = 1, ti = 0: the knots are 0, 1, 2, det = 1·2·1 = 2 and the scale is
            // 2·1/2 = 1. The loop below gives cofactors 1, -2, 1, so B is the hat function with
            // value 1 at t = 1.
            paramB[ti, row + 1] = row * MULT / det;
            bool[] ba = TrueArr(tl - ti + 1);

            int Sigma = Sign(row);
            for (int i = 0; i <= row; ++i)
            {
                ba[i] = false;
                // Clearing ba[i] drops knot i, so this is the minor without that knot.
                // (-1)^i·(-1)^row is the cofactor sign for expanding along the row of function
                // values.
                double detBucket = Determinant(t, ba, 0, row);
                paramB[ti, i] = detBucket * Sign(i) * Sigma;
                ba[i] = true;
            }
        }

        private static double TermSpline(int x, double t, int d)
        {
            //   ___/⎺\___
            // X0  X1  X2  X3
            // θ[x, d, t] = UNIT([t-x],d);
            if (x >= t)
                return 0;
            return Math.Pow(t - x, d);
        }

        /// <summary>
        /// This is the Vandermonde determinant of the integer knots ti..tl, the product of every
        /// difference i - j with j &lt; i; knots 0..2 give 1·2·1 = 2.
        /// </summary>
        private double Determinant(int ti, int tl)
        {
            double res = 1;
            for (int i = ti + 1; i <= tl; ++i)
            {
                for (int j = ti; j < i; ++j)
                {
                    res *= i - j;
                }
            }
            return res;
        }
        private double Determinant(int[] t, bool[]ba, int ti, int tl)
        {
            double res = 1;
            for(int i = ti + 1; i <= tl; ++i)
            {
                // A knot with a false mask entry is skipped both as i and as j, so the product
                // covers only the remaining knots.
                if (ba[i])
                {
                    for (int j = ti; j < i; ++j)
                    {
                        if (ba[j])
                        {
                            res *= t[i] - t[j];
                        }
                    }
                }

            }
            return res;
        }

        private double B(int _i, int d, float t)
        {
            int tl = d + 2;
            double z1 = 0;
            for (int i = 0; i < tl; ++i)
            {
                // Basis function _i reads its own knots _i.._i+d+1, in the same order as its
                // cofactor columns.
                double x = TermSpline(_i+i, t, d);
                z1 += paramB[_i, i] * x;
            }
            z1 *= paramB[_i, tl];
            return z1;
        }
        public float AtTime(float _t, List<double> value)
        {
            double z = 0;

            int cols = paramB.GetLength(0);
            // Basis function i is nonzero only on (i, i+d+1), so only indices from floor(t - d),
            // but at least 0, up to floor(t) contribute; d = 2, t = 5.3 sums i = 3, 4, 5. The
            // upper bound is also clipped to the coefficient count.
            int start = (int)Math.Max(_t - d, 0);
            cols = Math.Min(start + d + 1, cols);
            for (int i = start; i < cols; ++i)
            {
                z += value[i] * B(i, d, _t);
            }
            return (float)z;
        }
        public void FillArray(Point2D[] result, List<double> value, int degree)
        {
            int totalT = value.Count + degree;
            Initialize(degree, value.Count + degree + 2);
            int N = result.Length-1;
            for (int i = 0; i < result.Length; ++i)
            {
                // x spans 0..1 for plotting, while AtTime gets x scaled to 0..count + degree, the
                // whole knot span in use.
                result[i].x = i/(float)N;
                result[i].y = AtTime(result[i].x*totalT, value);
            }
        }
    }
}
