/*
 * Lets the user place, drag and delete control points with the mouse, then draws them, their
 * polyline and a curve evaluated by DeBoorGeneral at the current degree over MAT290.knot_. The
 * mouse handlers change pts_ and selectedIndex, and DrawScreen reads those together with the
 * shared Parameters to render each frame. The constructor stores the instance in the static
 * project7 field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace mat_290_framework
{
    class Project7Functionality : IProjectFunctionality
    {
        /// <summary>
        /// Holds the most recently constructed instance, since the constructor overwrites it each
        /// time.
        /// </summary>
        public static Project7Functionality project7;
        public int internalDegree = 3;

        public List<Point2D> pts_;
        DeBoorGeneral deBoorGeneral;
        Parameters parameters;

        /// <summary>
        /// Index into pts_ of the highlighted point, or -1 when none is highlighted; DrawScreen
        /// only fills a highlight when it is not -1.
        /// </summary>
        private int selectedIndex = -1;

        public Project7Functionality(Parameters p)
        {
            parameters = p;
            pts_ = new List<Point2D>();
            deBoorGeneral = new DeBoorGeneral();

            project7 = this;
        }

        /// <summary>
        /// Scans every point and returns the index with the smallest m % point value, keeping the
        /// first one on ties; pts_ must not be empty, because pts_[0] is read before the loop.
        /// </summary>
        public int PickPt(Point2D m)
        {
            float minSoFar = m % pts_[0];
            int minIdx = 0;
            for (int i = 1; i < pts_.Count; i++)
            {
                float mouseDist = m % pts_[i];
                if (mouseDist < minSoFar)
                {
                    minSoFar = mouseDist;
                    minIdx = i;
                }
            }
            return minIdx;
        }

        public void Clear()
        {
            pts_.Clear();
            selectedIndex = -1;
            // Besides emptying the points, this switches the algorithm back to BERNSTEIN.
            parameters.algorithm = Parameters.Algorithm.BERNSTEIN;
        }

        public bool MouseMove(object sender, MouseEventArgs e)
        {
            if (pts_.Count != 0)
            {
                // Any mouse move re-highlights the nearest point, and a move with the right button
                // held drags that point to the cursor.
                selectedIndex = PickPt(new Point2D(e.X, e.Y));
                if (e.Button == MouseButtons.Right)
                {
                    pts_[selectedIndex].x = e.X;
                    pts_[selectedIndex].y = e.Y;
                }
                return true;
            }

            return false;
        }

        public bool MouseDown(object sender, MouseEventArgs e)
        {
            // The check happens before the add, so the list can grow to 21 points: a point is
            // still added when the count is 20.
            if (e.Button == MouseButtons.Left && pts_.Count <= 20)
            {
                pts_.Add(new Point2D(e.X, e.Y));
                return true;
            }
            else if ((pts_.Count != 0) && (e.Button == MouseButtons.Middle))
            {
                int idx = PickPt(new Point2D(e.X, e.Y));
                pts_.RemoveAt(idx);
                // After removal the degree is reset to count minus one, so it is zero when only
                // one point remains, and stays zero when none does.
                parameters.degree = Math.Max(pts_.Count - 1, 0);
                // Resetting the highlight stops DrawScreen from indexing a point that may no
                // longer exist after the removal.
                selectedIndex = -1;

                return true;
            }

            return false;
        }

        public void DrawScreen(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            if (pts_.Count == 0)
                return;

            Pen grayDashed = new Pen(Color.Gray, 1f);
            Pen graySolid = new Pen(Color.Gray, 1f);

            Pen resultPen = new Pen(Color.Black, 1.5f);

            grayDashed.DashPattern = new float[] { 15f, 12f };

            if (parameters.polyline)
            {
                for (int i = 1; i < pts_.Count; i++)
                {
                    g.DrawLine(grayDashed, pts_[i - 1].P(), pts_[i].P());
                }
            }
            if (parameters.points)
                foreach (Point2D p in pts_)
                {
                    g.DrawEllipse(graySolid, p.x - 7f, p.y - 7f, 15f, 15f);
                }

            if (parameters.points && selectedIndex != -1)
            {
                g.FillEllipse(new SolidBrush(Color.Blue), pts_[selectedIndex].x - 6f, pts_[selectedIndex].y - 6f, 13f, 13f);
            }

            int numberOfSegments = 6;
            // The sample count grows with the number of points, e.g. 4 points give 24 samples and
            // a t-step of 1/24 ≈ 0.041667.
            float numOfPts = pts_.Count * numberOfSegments;
            float tstep = 1f / numOfPts;

            // The curve is drawn only between knot_[degree] and knot_[Count - 1 - degree]; when
            // that range is empty or inverted, nothing but the labels is drawn.
            float tMin = MAT290.knot_[parameters.degree];
            float tMax = MAT290.knot_[(MAT290.knot_.Count - 1 - parameters.degree)];
            Font font = new Font("Arial", 12f);

            if (tMin < tMax)
            {
                Point2D prev = new Point2D(DeBoorGeneralT(tMin));

                for (tMin += tstep; tMin < tMax; tMin += tstep)
                {
                    Point2D curr = prev;
                    prev = DeBoorGeneralT(tMin);

                    if(AnalizePoints(curr, prev))
                    {
                        resultPen.Color = Color.OrangeRed;
                    }
                    g.DrawLine(resultPen, curr.P(), prev.P());
                    resultPen.Color = Color.Black;
                }

                // The loop stops short of tMax, so this extra segment closes the curve up to tMax
                // - 0.01.
                Point2D curr2 = prev;
                prev = DeBoorGeneralT(tMax - 0.01f);
                if (AnalizePoints(curr2, prev))
                {
                    resultPen.Color = Color.OrangeRed;
                }
                g.DrawLine(resultPen, curr2.P(), prev.P());

                //if we have a shell position to draw, draw that
                tMin = parameters.shellPosition *
                    (
                        (tMax) - MAT290.knot_[parameters.degree] - 0.01f
                    ) + MAT290.knot_[parameters.degree];
                
                // tMin now holds shellPosition mapped linearly onto the range from knot_[degree]
                // to tMax - 0.01, e.g. with knot_[degree] = 3, tMax = 7 and shellPosition 0.5 it
                // is 0.5 * 3.99 + 3 = 4.995.
                if (parameters.shells)
                {
                    grayDashed.Color = Color.Red;
                    deBoorGeneral.DrawShells(g, grayDashed, tMin, pts_, parameters.degree, MAT290.knot_);
                }

                // The green dot marks the curve point at that mapped t, which is also the value
                // printed as the t-value.
                Point ep = DeBoorGeneralT(tMin).P();
                g.FillEllipse(new SolidBrush(Color.Green), ep.X - 6f, ep.Y - 6f, 13f, 13);
                g.DrawString("t-value: " + tMin.ToString("F"), 
                    font, Brushes.Black, 
                    500, 30);
            }

            g.DrawString(parameters.algorithm.ToString(), font, Brushes.Black, 0f, 30f);
            g.DrawString("t-step: " + tstep.ToString("F6"),
                font, Brushes.Black,
                600, 30);
            g.DrawString("d=" + parameters.degree.ToString(), 
                font, Brushes.Black, 
                750, 30);
        }

        private Point2D DeBoorGeneralT(float t)
        {
            return deBoorGeneral.DeBoorInterpolation(t, pts_, parameters.degree, MAT290.knot_);
        }

        /// <summary>
        /// Returns true when some pair of consecutive control points has a % value below 100
        /// against a and b, in that order; DrawScreen then draws the segment in OrangeRed. With
        /// fewer than two points the loop does not run and the result is false.
        /// </summary>
        private bool AnalizePoints(Point2D a, Point2D b)
        {
            for(int i = 0; i < (pts_.Count - 1); i++)
            {
                if((pts_[i] % a < 100f) && (pts_[i+1] % b < 100f))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
