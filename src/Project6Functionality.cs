/*
 * Runs an interactive Bézier curve editor. Clicks add, drag and delete control points in pts_, the
 * degree follows the point count, and DrawScreen samples the curve with the selected evaluator.
 * The de Boor option evaluates pts_ through DeBoorPoly with the shared knot list MAT290.knot_.
 * RecalculatePoints rewrites pts_ in place as de Boor points for a given knot list. The static
 * project6 field holds the most recently constructed instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace mat_290_framework
{
    class Project6Functionality : IProjectFunctionality
    {
        public static Project6Functionality project6;
        private int selectedIndex = -1;
        public List<Point2D>pts_;
        private DeCasteljauMethod_1 deCasteljau;
        private BB_formMethod_1 bb_form;
        private MPSubdivision mpSubdivision;
        private DeBoorPoly deBoorPoly;
        private Parameters parameters;

        public Project6Functionality(Parameters p)
        {
            parameters = p;
            pts_ = new List<Point2D>();//INPUT POINTS
            deCasteljau = new DeCasteljauMethod_1();
            bb_form = new BB_formMethod_1();
            mpSubdivision = new MPSubdivision();
            deBoorPoly = new DeBoorPoly();
            project6 = this;
        }
        /// <summary>
        /// Requires a non-empty list. With no distance threshold it always returns the point
        /// nearest by the % measure, however far away that point is.
        /// </summary>
        public int PickPt(Point2D m)
        {
            float closestD = m % pts_[0];
            int pt = 0;
            for (int i = 1; i < pts_.Count; i++)
            {
                float d = m % pts_[i];
                if (d < closestD)
                {
                    closestD = d;
                    pt = i;
                }
            }
            return pt;
        }

        public void Clear()
        {
            pts_.Clear();
            selectedIndex = -1;
            parameters.algorithm = Parameters.Algorithm.BERNSTEIN;
        }
        
        public bool MouseMove(object sender, MouseEventArgs e)
        {
            // Hovering selects the nearest point on every move, and a right-button drag moves that
            // point to the cursor.
            if (pts_.Count != 0)
            {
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

        public void RecalculatePoints(List<float> knot)
        {
            // The degree is Count - 1, so every point takes part, and the knot list must cover
            // every index PolarForm reads.
            deBoorPoly.RecalculatePoints(pts_, knot, pts_.Count - 1);
        }

        public bool MouseDown(object sender, MouseEventArgs e)
        {
            // The count test runs before the add, so up to 21 points are accepted, giving a degree
            // of at most 20.
            if (e.Button == MouseButtons.Left && pts_.Count <= 20)
            {
                /* left mouse button adds points */
                pts_.Add(new Point2D(e.X, e.Y));
                parameters.degree = pts_.Count - 1;
                return true;
            }
            else if (pts_.Count != 0 && e.Button == MouseButtons.Middle)
            {
                /* middle mouse button deletes points */
                int selected = PickPt(new Point2D(e.X, e.Y));
                pts_.RemoveAt(selected);
                parameters.degree = pts_.Count - 1;
                // The selection is reset because the old index may now lie past the end or name a
                // different point.
                selectedIndex = -1;
                return true;
            }
            return false;
        }

        public void DrawScreen(PaintEventArgs e)
        {
            Graphics gfx = e.Graphics;
            if (pts_.Count == 0)
                return;

            Pen grayDashed = new Pen(Color.Gray, 1);
            Pen graySolid = new Pen(Color.Gray, 1);
            Pen black = new Pen(Color.Black, 1.5F);
            float[] pattern = { 15, 12 };
            grayDashed.DashPattern = pattern;
            // For de Boor at degree 12 or above the polygon and point markers are skipped, and a
            // notice is drawn at the end instead.
            if(!(parameters.algorithm== Parameters.Algorithm.DE_BOOR && parameters.degree >= 12))
            {
            try
            { 
            if (parameters.polyline)
            {
                for (int i = 1; i < pts_.Count; ++i)
                {
                    gfx.DrawLine(grayDashed, pts_[i - 1].P(), pts_[i].P());
                }
            }
            if (parameters.points)
            {
                foreach (Point2D p in pts_)
                {
                    gfx.DrawEllipse(graySolid, p.x - 7, p.y - 7, 15, 15);
                }
            }
            if (parameters.points && selectedIndex != -1)
            {
                gfx.FillEllipse(new SolidBrush(Color.Blue), pts_[selectedIndex].x - 6, pts_[selectedIndex].y - 6, 13, 13);
            }
            }
            catch 
            {
                // An exception while drawing the polygon or markers shows this message. Clear then
                // removes every point and resets the algorithm to Bernstein, and this paint stops.
                MessageBox.Show("Overflow problem","2D Points have very high values", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Clear();
                return;
            }
            }
            int resolution = 6;
            // There are six samples per control point, so the step shrinks as the degree grows; 4
            // points give 24 intervals and a step of 1/24.
            int numberOfPts = pts_.Count * resolution;
            float step = 1.0f / numberOfPts;
            Point2D old = null, opt = null;
            switch (parameters.algorithm)
            {
                case Parameters.Algorithm.DE_CASTLEJAU:
                    opt = new Point2D(DeCastlejau(0f));
                    // Sums of float steps need not land exactly on 1, so the loop stops short and
                    // the closing line to t = 1 ends the curve at its endpoint.
                    for (float t = step; t<1;t+=step)
                    {
                        old = opt;
                        opt = DeCastlejau(t);
                        gfx.DrawLine(black, old.P(), opt.P());
                    }
                    gfx.DrawLine(black, opt.P(), DeCastlejau(1f).P());
                    
                    if(parameters.shells)
                    {
                        // The dashed pen is recoloured only after the polygon has already been
                        // drawn in gray with it.
                        grayDashed.Color = Color.Red;
                        deCasteljau.DrawShells(gfx, grayDashed, pts_.Count - 1, parameters.shellPosition, pts_);
                    }
                    break;
                case Parameters.Algorithm.BERNSTEIN:
                    opt = new Point2D(Bernstein(0f));
                    for (float t = step; t < 1; t += step)
                    {
                        old = opt;
                        opt = Bernstein(t);
                        gfx.DrawLine(black, old.P(), opt.P());
                    }
                    gfx.DrawLine(black, opt.P(), Bernstein(1f).P());
                    break;
                case Parameters.Algorithm.MID_POINT_SUBDIVISION:
                    // Midpoint subdivision takes resolution directly instead of stepping t here.
                    mpSubdivision.Draw(gfx, black, pts_, resolution);
                    break;
                case Parameters.Algorithm.DE_BOOR:
                    opt = new Point2D(DeBoorPolyT(0f));
                    for (float t = step; t < 1; t += step)
                    {
                        old = opt;
                        opt = DeBoorPolyT(t);
                        gfx.DrawLine(black, old.P(), opt.P());
                    }
                    gfx.DrawLine(black, opt.P(), DeBoorPolyT(1f).P());
                    break;
            }
            
            Font mFont = new Font("Arial", 12);
            gfx.DrawString(parameters.algorithm.ToString(), mFont, Brushes.Black, 0, 30);
            gfx.DrawString("t-value: " + parameters.shellPosition.ToString("F"), mFont, Brushes.Black, 500, 30);
            gfx.DrawString("t-step: " + step.ToString("F6"), mFont, Brushes.Black, 600, 30);
            gfx.DrawString("d=" + (pts_.Count-1).ToString(), mFont, Brushes.Black, 750, 30);
            if (parameters.degree >= 12 && parameters.algorithm == Parameters.Algorithm.DE_BOOR)
            {
                gfx.DrawString("The point informatin cannot be displayed. Pick a degree lower than 12.", mFont, Brushes.Black, 10, 60);
            }
        }
        #region Point
        private Point2D DeCastlejau(float t)
        {
            return deCasteljau.AtTime(pts_.Count - 1, t, pts_);
        }
        private Point2D Bernstein(float t)
        {
            return bb_form.AtTime(pts_.Count - 1, t, pts_);
        }
        private Point2D DeBoorPolyT(float t)
        {
            // The degree is Count - 1, so all points are used together with the shared knot list.
            return deBoorPoly.DeBoorInterpolation(t, pts_, pts_.Count - 1, MAT290.knot_);
        }
        #endregion
    }
}
