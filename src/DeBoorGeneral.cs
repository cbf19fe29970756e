/*
 * Evaluates a 2D B-spline curve over an arbitrary knot list with de Boor's triangular recurrence,
 * working on PointDouble copies of the control points. GetJ finds the knot interval holding t.
 * DeBoorInterpolation returns the curve point. DrawShells repeats the same stages, drawing each
 * intermediate point and the segments between points of one stage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace mat_290_framework
{
    class DeBoorGeneral
    {
        private void Copy(PointDouble[] a, Point2D[] b)
        {
            for(int i = 0; i < b.Length; ++i)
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

        private void Copy(PointDouble[] a, PointDouble[] b, int i)
        {
            for (; i < a.Length; ++i)
            {
                a[i] = b[i];
            }
        }

        /// <summary>
        /// Returns one less than the index of the first knot greater than t, so knot[j] &lt;= t
        /// &lt; knot[j + 1] for rising knots. It gives -1 when the first knot already exceeds t and
        /// -100 when no knot does.
        /// </summary>
        private int GetJ(float t, List<float> knot)
        {

            int length = knot.Count;
            for (int i = 0; i < length; ++i)
            {
                if (knot[i] > t)
                {
                    return i-1;
                }
            }
            return -100;
        }

        public Point2D DeBoorInterpolation
             (float t, List<Point2D> value, int d, List<float> knot)
        {
            PointDouble[] Q = new PointDouble[value.Count];
            PointDouble[] Q2 = new PointDouble[value.Count];
            Copy(Q, value);
            Q.CopyTo(Q2, 0);
            int j = GetJ(t, knot);
            for (int r = 1; r <= d; ++r)
            {
                // Stage r updates indices j - d + r through j and reads index i - 1, so j must be
                // at least d.
                for (int i = j - d + r; i <= j; ++i)
                {
                    double denom = knot[i + d - (r - 1)] - knot[i];
                    // temp2 is alpha = (t - knot[i]) / denom and temp1 is 1 - alpha. The span
                    // knot[i]..knot[i + d - r + 1] narrows by one knot at each stage.
                    double temp1 = (knot[i + d - (r - 1)] - t) / denom;
                    double temp2 = (t - knot[i]) / denom;
                    Q2[i] = Q[i] * temp2 + Q[i - 1] * temp1;
                }
                Copy(Q, Q2, 0);
            }
            // After d stages the one remaining point of the triangle sits at index j.
            return new Point2D(Q2[j]);
        }

        public void DrawShells
            (Graphics gfx, Pen pen, float t, List<Point2D> value, int d, List<float> knot)
        {
            PointDouble[] Q = new PointDouble[value.Count];
            PointDouble[] Q2 = new PointDouble[value.Count];
            Copy(Q, value);
            Q.CopyTo(Q2, 0);
            int j = GetJ(t, knot);
            for (int r = 1; r <= d; ++r)
            {
                for (int i = j - d + r; i <= j; ++i)
                {
                    double denom = knot[i + d - (r - 1)] - knot[i];
                    double temp1 = (knot[i + d - (r - 1)] - t) / denom;
                    double temp2 = (t - knot[i]) / denom;
                    Q2[i] = Q[i] * temp2 + Q[i - 1] * temp1;
                    // The first point of a stage has no earlier neighbour from that stage, so it
                    // only gets a circle. Later points also get a line back to the previous point.
                    if (i == j - d + r)
                    {
                        gfx.DrawEllipse(pen, (int)Q2[i].x - 3, (int)Q2[i].y - 3, 6, 6);
                        continue;
                    }
                    gfx.DrawLine(pen, Q2[i-1].P(), Q2[i].P());
                    gfx.DrawEllipse(pen, (int)Q2[i].x - 3, (int)Q2[i].y - 3, 6, 6);
                }
                // Copying from r is enough: with j >= d every stage r or later writes only indices
                // from j - d + r upward, so entries below r never change.
                Copy(Q, Q2, r);
            }
        }

    }
}
