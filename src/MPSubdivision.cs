/*
 * Approximates a Bezier curve by midpoint subdivision. Calculate sizes one shared output array and
 * starts Recursion on a copy of the control points. Recursion halves each control polygon until
 * the requested depth and writes the final polygons into that array. Draw then joins the stored
 * points with line segments. Calculate must run before AtPosition, which reads that array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace mat_290_framework
{
    class MPSubdivision
    {
        /// <summary>
        /// Final polygons, each written starting at index*n, where n+1 is the number of control
        /// points. Neighbours overlap on their shared endpoint, so 4 control points and 6
        /// iterations fill 64*3+1 = 193 slots.
        /// </summary>
        private Point2D[] calculations;
        private int maximumIterations;

        /// <summary>
        /// Splits values at t = 0.5 with de Casteljau's scheme and overwrites values in place.
        /// After each level, values[0] is the next left point and values[i-1] the next right one,
        /// so left fills front to back and right back to front. Both halves recurse with
        /// iteration+1, the left at 2*index and the right at 2*index+1.
        /// </summary>
        public void Recursion(Point2D[] values, int index, int iteration) {
            if (iteration == maximumIterations) {
                int pos = index * (values.Length - 1);
                values.CopyTo(calculations, pos);
            } else {
                Point2D[] left = new Point2D[values.Length];
                Point2D[] right = new Point2D[values.Length];

                int number = values.Length - 1;
                left[0] = values[0];
                right[number] = values[number];

                for (int i = number; i > 0; i--) {
                    for (int j = 0; j < i; j++) {
                        values[j] = (values[j] + values[j + 1]) * 0.5f;
                    }

                    left[number - i+1] = values[0];
                    right[i-1] = values[i-1];
                }
                int _index = index * 2;
                Recursion(left, _index, ++iteration);
                Recursion(right, _index + 1, iteration);
            }

        }

        /// <summary>
        /// The array is sized before the recursion starts. ToArray gives Recursion a separate
        /// array, so its in-place writes leave the caller's list untouched.
        /// </summary>
        public void Calculate(List<Point2D> value, int iterations) {
            maximumIterations = iterations;

            calculations = new Point2D[(int)(Math.Pow(2, iterations) * (value.Count - 1) + 1)];

            Recursion(value.ToArray(), 0, 0);
        }

        public void Draw(Graphics gfx, Pen p, List<Point2D> value, int iterations) {
            Calculate(value, iterations);

            int last = calculations.Length - 1;

            for (int i = 0; i < last; i++) {
                gfx.DrawLine(p, AtPosition(i).P(), AtPosition(i + 1).P());
            }
        }

        public Point2D AtPosition(int p) {
            return calculations[p];
        }
    }
}
