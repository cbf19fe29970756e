/*
 * Converts a Bézier control polygon into de Boor points and evaluates the single polynomial piece
 * those points define. RecalculatePoints rewrites each point as the polar form (blossom) of the
 * Bézier curve at d consecutive knots. DeBoorInterpolation runs de Boor's recurrence on the first
 * d + 1 points, with the interval index fixed at d.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace mat_290_framework
{
    class DeBoorPoly
    {
        private void Copy(PointDouble[] a, Point2D[] b)
        {
            for (int i = 0; i < b.Length; ++i)
            {
                a[i] = new PointDouble(b[i]);
            }
            return;
        }

        private void Copy(PointDouble[] a, List<Point2D> b)
        {
            for (int i = 0; i < b.Count; ++i)
            {
                a[i] = new PointDouble(b[i]);
            }
            return;
        }

        public Point2D PolarForm(int d, Point2D[] value, List<float> knot, int shiftKnot)
        {
            PointDouble[] _value = new PointDouble[value.Length];
            Copy(_value, value);
            
            // Stage r takes the next knot as its parameter, so the d stages evaluate the blossom
            // at knot[shiftKnot] through knot[shiftKnot + d - 1]. When all of those equal u, this
            // is de Casteljau's algorithm at u.
            int knotCount = shiftKnot;
            for (int r = d; r > 0; --r)
            {
                for (int i = 0; i < r; ++i)
                {
                    _value[i] = _value[i] * (1.0f - knot[knotCount]) + _value[i + 1] * (knot[knotCount]);
                }
                ++knotCount;
            }
            return new Point2D(_value[0]);
        }

        public void RecalculatePoints(List<Point2D> value, List<float> knotSeq, int degree)
        {
            // The snapshot keeps every polar form computed from the original points, because value
            // is overwritten in place. Point k uses knots k + 1 .. k + degree, so knotSeq needs an
            // index of at least Count + degree - 1.
            Point2D[] val = value.ToArray();
            for (int d = 0; d < val.Length; ++d)
            {
                value[d] = PolarForm(degree, val, knotSeq, d + 1);
            }
            return;
        }

        private Point2D Q(int i, int p, float t, List<Point2D> value, int d, List<float> knot)
        {
            if (p == 0)
                return value[i];
            float denom = knot[i + d - (p - 1)] - knot[i];
            float temp1 = (knot[i + d - (p - 1)] - t) / denom;
            float temp2 = (t - knot[i]) / denom;
            Point2D res = Q(i, p - 1, t, value, d, knot) * temp2 + Q(i-1, p - 1, t, value, d, knot) * temp1;
            return res;
        }

        private void Copy(PointDouble[] a, PointDouble[] b, int i)
        {
            for (; i < a.Length; ++i)
            {
                a[i] = b[i];
            }
        }

        public Point2D DeBoorInterpolation(float t, List<Point2D> value, int d, List<float>knot)
        {
            PointDouble[] Q = new PointDouble[d + 1];
            PointDouble[] Q2 = new PointDouble[d + 1];
            Copy(Q, value.GetRange(0, d + 1));
            Q.CopyTo(Q2, 0);
            for (int r = 1; r <= d; ++r)
            {
                // With the interval index fixed at d, stage r updates indices r..d. At r = 1 it
                // reaches knot[2d], so the knot list needs at least 2d + 1 entries.
                for (int i = r; i <= d; ++i)
                {
                    double denom = knot[i + d - (r - 1)] - knot[i];
                    double temp1 = (knot[i + d - (r - 1)] - t) / denom;
                    double temp2 = (t - knot[i]) / denom;
                    Q2[i] = Q[i] * temp2 + Q[i - 1] * temp1;
                }
                // Indices below r are never written at stage r or later, so copying from r keeps Q
                // current.
                Copy(Q, Q2, r);
            }
            return new Point2D(Q2[d]);
        }
    }
}
