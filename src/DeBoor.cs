/*
 * Evaluates the same integer-knot scalar B-spline with de Boor's recurrence, blending neighbouring
 * coefficients d times inside the unit interval that holds t.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace mat_290_framework
{
    class DeBoor
    {
        private double C(int i, List<double> value)
        {
            if (i < 0)
                return 0;
            if (i >= value.Count)
                return 0;
            return value[i];
        }
        public float AtTime(float t, List<double> value, int d)
        {
            int i = (int)t;
            // Coefficients sit at offset d with d zeros on each side, so res[k + d] is value[k]
            // and neighbours beyond either end read as zero. This keeps every index valid for t
            // from 0 to count + d.
            double[] res = new double[value.Count + 2 * d + 1];
            double[] res2 = new double[res.Length];
            value.CopyTo(res, d);
            res.CopyTo(res2, 0);
            for (int j = 1; j <= d; ++j)
            {
                for (int _l = i - d + j; _l <= i; ++_l)
                {
                    int l = _l + d;
                    double new_t = (_l + d - j + 1 - t) / (d - j + 1); /* New alpha */
                    // For unit knot spacing temp is alpha and new_t is 1 - alpha. With d = 1 and t
                    // = 2.5, res2[3] = 0.5·value[2] + 0.5·value[1].
                    double temp = (t - _l) / (d - j + 1);
                    res2[l] =
                        res[l] * temp +
                        res[l-1] * new_t;
                }
                res2.CopyTo(res, 0);
            }
            return (float)res2[i+d];
        }
        public void FillArray(Point2D[] result, List<double> value, int degree)
        {
            int totalT = value.Count + degree;
            int N = result.Length-1;
            for (int i = 0; i < result.Length; ++i)
            {
                result[i].x = i/(float)N;
                result[i].y = AtTime(result[i].x*totalT, value, degree);
            }
        }
    }
}
