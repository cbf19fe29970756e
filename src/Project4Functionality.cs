/*
 * Draws a spline through the user's points, with x and y interpolated separately as functions of a
 * parameter running from 0 to Count-1. Spline.CalculateCoefficients is static and takes only the
 * point count, while each Spline instance's Interpolate takes one coordinate array. DrawScreen
 * therefore reruns the count-dependent step only after points are added or removed, and reruns the
 * per-coordinate step after any change. Left click adds up to 21 points, middle click removes the
 * nearest one and right drag moves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace mat_290_framework
{
    class Project4Functionality : IProjectFunctionality {
        List<Point2D> pts_;
        int selectedIndex = -1;

        /// <summary>
        /// One spline per coordinate, both fed the points in the same order.
        /// </summary>
        Spline splineX;
        Spline splineY;

        Parameters parameters;

        public Project4Functionality(Parameters p) {
            parameters = p;

            pts_ = new List<Point2D>();

            splineX = new Spline();
            splineY = new Spline();
        }

        private double[] ExtractX() {
            double[] a = new double[pts_.Count];

            for (int i = 0; i < pts_.Count; i++) {
                a[i] = pts_[i].x;
            }

            return a;
        }

        private double[] ExtractY() {
            double[] a = new double[pts_.Count];

            for (int i = 0; i < pts_.Count; i++) {
                a[i] = pts_[i].y;
            }

            return a;
        }


        /// <summary>
        /// Takes only the count, so it must run before Interpolate whenever the count changes.
        /// </summary>
        private void CalculateInterpolationTable() {
            Spline.CalculateCoefficients(pts_.Count);
        }

        /// <summary>
        /// Must follow CalculateInterpolationTable for the current count; the coordinates are
        /// passed as doubles.
        /// </summary>
        private void Interpolate() {
            splineX.Interpolate(ExtractX());
            splineY.Interpolate(ExtractY());
        }

        /// <summary>
        /// Finds the nearest point by squared distance with no radius limit. The list must not be
        /// empty, since pts_[0] is read first.
        /// </summary>
        public int PickPt(Point2D m) {
            float minDist = m % pts_[0];
            int index = 0;
            for (int i = 1; i < pts_.Count; i++) {
                float d = m % pts_[i];
                if (d < minDist) { minDist = d; index = i; }
            }
            return index;
        }

        public void Clear() {
            pts_.Clear();
            selectedIndex = -1;
        }

        private enum Calculation { COMPLETE, PARTIAL, NONE };

        /// <summary>
        /// Starts as COMPLETE, the enum's first value, so the first paint builds everything.
        /// </summary>
        Calculation calculation;

        public bool MouseMove(object sender, MouseEventArgs e) {
            if (pts_.Count != 0) {
                // Every move re-picks the nearest point, so a right drag moves whichever point is
                // currently nearest.
                selectedIndex = PickPt(new Point2D(e.X, e.Y));
                calculation = Calculation.NONE;
                if (e.Button == MouseButtons.Right) {
                    pts_[selectedIndex].x = e.X;
                    pts_[selectedIndex].y = e.Y;

                    // Moving a point keeps the count, so only the per-coordinate interpolation is
                    // redone.
                    calculation = Calculation.PARTIAL;
                }

                return true;
            } else {
                return false;
            }
        }

        public bool MouseDown(object sender, MouseEventArgs e) {
            // Requiring Count <= 20 before adding caps the list at 21 points.
            if (e.Button == MouseButtons.Left && pts_.Count <= 20) {
                pts_.Add(new Point2D(e.X, e.Y));
                calculation = Calculation.COMPLETE;
                return true;
            } else if (pts_.Count != 0 && e.Button == MouseButtons.Middle) {
                // Removing a point changes the count, so the next paint rebuilds everything; the
                // highlight is cleared because indices shift.
                int selected = PickPt(new Point2D(e.X, e.Y));
                pts_.RemoveAt(selected);
                selectedIndex = -1;
                calculation = Calculation.COMPLETE;
                return true;
            }

            return false;
        }

        public void DrawScreen(PaintEventArgs e) {
            Graphics g = e.Graphics;
            if (pts_.Count == 0) { return; }

            // NONE, which hovering sets, reuses the last result.
            switch (calculation) {
                case Calculation.COMPLETE:
                    CalculateInterpolationTable();
                    Interpolate();
                    break;
                case Calculation.PARTIAL:
                    Interpolate();
                    break;
                default:
                    break;
            }

            Pen grayDashed = new Pen(Color.Gray, 1);
            Pen graySolid = new Pen(Color.Gray, 1);
            Pen blackSolid = new Pen(Color.Black, 1.5f);

            float[] pattern = { 15.0f, 12.0f };
            grayDashed.DashPattern = pattern;

            if (parameters.polyline) {
                for (int i = 1; i < pts_.Count; i++)
                    g.DrawLine(grayDashed, pts_[i - 1].P(), pts_[i].P());
            }

            if (parameters.points) {
                foreach (Point2D p in pts_) {
                    g.DrawEllipse(graySolid, p.x - 7, p.y - 7, 15, 15);
                }
            }

            if (selectedIndex != -1) {
                g.FillEllipse(new SolidBrush(Color.Blue), pts_[selectedIndex].x - 6, pts_[selectedIndex].y - 6, 13, 13);
            }

            // 16 samples per unit of t: 5 points span t from 0 to 4, giving 64 segments. The loop
            // stops one step early, and the final segment to t = Count-1 is drawn after it.
            float subDivisions = 16;
            float step = 1.0f / subDivisions;

            Point2D old = SplineInterpolation(0);
            for (float t = step; t < pts_.Count - 1; t += step) {
                Point2D p = old;
                old = SplineInterpolation(t);
                g.DrawLine(blackSolid, p.P(), old.P());
            }

            g.DrawLine(blackSolid, old.P(), SplineInterpolation(pts_.Count - 1).P());

            Font f = new Font("Arial", 12);
            g.DrawString(parameters.algorithm.ToString(), f, Brushes.Black, 0, 30);
            g.DrawString(pts_.Count.ToString(), f, Brushes.Black, 750, 30);
            // This note appears only with the optimized flag set while a point is being moved.
            if (parameters.optimized && calculation == Calculation.PARTIAL) {
                g.DrawString("Optimizing calculations", f, Brushes.Black, 60, 480);
            }
        }

        /// <summary>
        /// Evaluates both coordinate splines at the same t to form one curve point.
        /// </summary>
        private Point2D SplineInterpolation(float t) {
            float x = splineX.AtTime(t);
            float y = splineY.AtTime(t);
            return new Point2D(x, y);
        }
    }
}
