/*
 * Evaluates a 2D Bezier curve by de Casteljau's repeated linear interpolation, and FillArray
 * samples it evenly over t in 0..1. DrawShells repeats the same interpolation while drawing every
 * intermediate level.
 */
using System.Collections.Generic;
using System.Linq;

namespace mat_290_framework
{
    class DeCasteljauMethod_1
    {
        public Point2D AtTime(int d, float t, List<Point2D> value)
        {
            // Each pass overwrites slots of this array copy, so the caller's list is left
            // untouched.
            Point2D[] _value = value.ToArray();
            for (int i = d; i > 0; --i)
            {
                for (int j = 0; j < i; ++j)
                {
                    // For d=2, t=0.5 and points A, B, C, the first pass gives (A+B)/2 and (B+C)/2,
                    // and the second gives their average.
                    _value[j] = (_value[j] * (1 - t)) + (_value[j + 1] * t);
                }
            }
            return _value[0];
        }

        public void FillArray(Point2D[] result, List<Point2D> value, int degree)
        {
            int last = result.Length - 1;
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = AtTime(degree, (float)i/last, value);
            }
        }

        public void DrawShells(System.Drawing.Graphics gfx, System.Drawing.Pen p, int d, float t, List<Point2D> value)
        {
            Point2D[] _value = value.ToArray();
            for (int i = d; i > 0; --i)
            {
                for (int j = 0; j < i; ++j)
                {
                    _value[j] = (_value[j] * (1 - t)) + (_value[j + 1] * t);
                    if (j == 0)
                    {
                        // Each new point gets a 6x6 circle centred on it, and later points in a
                        // pass are also joined to their predecessor.
                        gfx.DrawEllipse(p, _value[j].x - 3, _value[j].y - 3, 6, 6);
                    }
                    else
                    {
                        gfx.DrawLine(p, _value[j - 1].P(), _value[j].P());
                        gfx.DrawEllipse(p, _value[j].x - 3, _value[j].y - 3, 6, 6);
                    }
                }
            }
        }
    }
}
