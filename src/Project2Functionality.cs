/*
 * Lets the user edit up to 21 control points with the mouse (left click adds, middle click deletes
 * the nearest, right drag moves it) and draws their Bezier curve. The curve is drawn by de
 * Casteljau or Bernstein evaluation, but only once there are at least three points. pts_ is the
 * only state the handlers change, and DrawScreen reads it on each paint after drawing the optional
 * polyline, markers and highlight. The evaluators always get Count-1 as the degree.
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
    class Project2Functionality : IProjectFunctionality {
        List<Point2D> pts_;
        int selectedIndex = -1;

        DeCasteljauMethod_1 deCasteljau;
        BB_formMethod_1 bb_form;

        Parameters parameters;

        public Project2Functionality(Parameters p) {
            parameters = p;

            pts_ = new List<Point2D>();

            deCasteljau = new DeCasteljauMethod_1();
            bb_form = new BB_formMethod_1();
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

        /// <summary>
        /// Every move re-picks the nearest point for highlighting, so a right drag moves whichever
        /// point is currently nearest. Returns true whenever points exist.
        /// </summary>
        public bool MouseMove(object sender, MouseEventArgs e) {
            if (pts_.Count != 0) {
                selectedIndex = PickPt(new Point2D(e.X, e.Y));
                if (e.Button == MouseButtons.Right) {
                    pts_[selectedIndex].x = e.X;
                    pts_[selectedIndex].y = e.Y;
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
                return true;
            } else if (pts_.Count != 0 && e.Button == MouseButtons.Middle) {
                int selected = PickPt(new Point2D(e.X, e.Y));
                pts_.RemoveAt(selected);
                selectedIndex = -1;
                return true;
            }

            return false;
        }

        public void DrawScreen(PaintEventArgs e) {
            Graphics g = e.Graphics;
            // Drawing stops early with no points, because picking and evaluation read pts_[0].
            if (pts_.Count == 0) { return; }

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

            // 6 samples per point: 5 points give 30 segments, a step of 1/30, about 0.033333.
            int subDivisions = 6;
            float solution = pts_.Count * subDivisions;
            float step = 1.0f / solution;

            switch (parameters.algorithm) {
                case Parameters.Algorithm.DE_CASTLEJAU:
                    // With fewer than three points no curve is drawn, although the polyline,
                    // markers and header still are.
                    if (pts_.Count < 3) break;

                    Point2D old = new Point2D(DeCastlejau(0));
                    // Float accumulation may stop just short of 1, so the final segment to t = 1
                    // is drawn separately after the loop.
                    for (float t = step; t < 1; t += step) {
                        Point2D p = old;
                        old = DeCastlejau(t);
                        g.DrawLine(blackSolid, p.P(), old.P());
                    }

                    g.DrawLine(blackSolid, old.P(), DeCastlejau(1).P());

                    if (parameters.shells) {
                        graySolid.Color = Color.Red;
                        // Passes the degree, the shell t from parameters.shellPosition and the
                        // points, with the solid pen recoloured red.
                        deCasteljau.DrawShells(g, graySolid, pts_.Count - 1, parameters.shellPosition, pts_);
                    }

                    break;
                case Parameters.Algorithm.BERNSTEIN:
                    if (pts_.Count < 3) break;

                    Point2D oldBer = new Point2D(Bernstein(0));
                    for (float t = step; t < 1; t += step) {
                        Point2D p = oldBer;
                        oldBer = Bernstein(t);
                        g.DrawLine(blackSolid, p.P(), oldBer.P());
                    }

                    g.DrawLine(blackSolid, oldBer.P(), Bernstein(1).P());

                    break;
                // Other algorithm choices draw no curve in this view.
                default: break;
            }

            Font f = new Font("Arial", 12);
            g.DrawString(parameters.algorithm.ToString(), f, Brushes.Black, 0, 30);
            // The header shows the algorithm, the shell t, the sampling step and the point count.
            g.DrawString("t-value: " + parameters.shellPosition.ToString("F"), f, Brushes.Black, 500, 30);
            g.DrawString("t-step: " + step.ToString("F6"), f, Brushes.Black, 600, 30);
            g.DrawString(pts_.Count.ToString(), f, Brushes.Black, 750, 30);
        }

        private Point2D DeCastlejau(float t) {
            return deCasteljau.AtTime(pts_.Count - 1, t, pts_);
        }

        private Point2D Bernstein(float t) {
            return bb_form.AtTime(pts_.Count - 1, t, pts_);
        }
    }
}
