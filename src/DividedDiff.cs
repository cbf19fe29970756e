/*
 * Evaluates the integer-knot scalar B-spline directly. Each basis value is the (d + 1)-th divided
 * difference of the truncated power (t - x)^d over knots i..i+d+1, scaled by (d + 1)·(-1)^(d+1).
 * AtTime and FillArray use the same window of basis functions and the same 0..count + degree
 * parameter range as the Cramer's-rule evaluator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace mat_290_framework
{
    class DividedDiff
    {
        public DividedDiff() { }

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
            return (z & 1) * -2 + 1;
        }

        private double BS(int i, int d, float _t)
        {
            int l = i + d + 1;
            int m = l - i;
            double MULT = m * Sign(d + 1);
            int[] t = GetT(i, l);
            double[] res = new double[t.Length];
            for (int j = 0; j < t.Length; ++j)
                res[j] = TermSpline(t[j], _t, d);

            int size = t.Length -1;
            int L = 0;
            // The divided-difference table is built in place: pass k overwrites res[j] with the
            // difference over t[j]..t[j + k], since L is k - 1. After d + 1 passes res[0] holds
            // the full difference.
            for (int k = 1; k < t.Length; ++k)
            {
                for (int j = 0; j < size; ++j)
                {
                    res[j] = (res[j + 1] - res[j]) / (t[j + 1 + L] - t[j]);
                }
                size--;
                L++;
            }
            // Worked case d = 1, i = 0, t = 0.5: res starts as 0.5, 0, 0. Pass 1 gives -0.5, 0 and
            // pass 2 gives 0.25. The factor 2·1 then yields 0.5, the hat function's height there.
            return res[0] * MULT;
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
        
        public float AtTime(float _t, List<double> value, int d)
        {
            double z = 0;
            int count = value.Count;
            int st = (int)Math.Max(_t - d, 0);
            count = Math.Min(st+d+1, count);
            for (int i = st; i < count; i++)
            {
                z += BS(i, d, _t) * value[i];
            }
            return (float)z;
        }

        public void FillArray(Point2D[] result, List<double> value, int degree)
        {
            int totalT = value.Count + degree;
            int N = result.Length-1;
            for(int i = 0; i < result.Length; ++i)
            {
                result[i].x = i / (float)N;
                result[i].y = AtTime(result[i].x * totalT, value, degree);
            }
        }
    }
}
