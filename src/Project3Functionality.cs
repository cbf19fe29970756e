/*
 * Interpolates the user's points with a polynomial curve in Newton form, treating x and y as
 * separate functions of a parameter whose nodes are 0, 1, ..., n-1. NewtonForm builds a
 * divided-difference table for each coordinate and evaluates the polynomial from the table's top
 * row. The mouse handlers edit pts_ and record in calculation how much of the tables the next
 * DrawScreen must rebuild. After an add or delete it rebuilds everything. During an optimized drag
 * it rebuilds only the entries that depend on the dragged point, which PreparePartialCalculation
 * moves to the last slot when the drag starts.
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
    class NewtonForm {
        /// <summary>
        /// table[i, j] holds the divided difference over nodes i..i+j; row 0 holds the Newton
        /// coefficients.
        /// </summary>
        double[,] table;
        /// <summary>
        /// Node array stored by reference from the caller; its length is the point count for AtTime
        /// and RecalculateLastElement.
        /// </summary>
        float[] t;

        /// <summary>
        /// Fills column 0 with the samples, then builds each column j from column j-1 over nodes i
        /// and i+j (step is j-1, so t[i+1+step] is t[i+j]). Expects length equal to g.Length and
        /// distinct nodes. Example: nodes 0,1,2 with samples 0,2,6 give column 1 = 2,4 and column 2
        /// = (4-2)/(2-0) = 1.
        /// </summary>
        public void CalculateNewtonExpression(int length, float[] t, float[] g) {
            this.t = t;

            table = new double[g.Length, g.Length];

            for (int i = 0; i < g.Length; i++) {
                table[i, 0] = g[i];
            }

            int steps = length-1;
            int step = 0;
            for (int j = 1; j < length; j++) {
                for (int i = 0; i < steps; i++) {
                    table[i, j] = (table[i + 1, j - 1] - table[i, j - 1]) / (t[i+1+step] - t[i]);
                }

                steps --;
                step++;
            }
        }

        /// <summary>
        /// Replaces the last sample and recomputes only table[length-1-j, j], each entry over
        /// t[length-1] - t[length-1-j]. No other entry involves the last sample, so n-1 divisions
        /// replace the whole triangle. Requires an earlier CalculateNewtonExpression.
        /// </summary>
        public void RecalculateLastElement(float g) {
            int length = t.Length;

            table[length - 1, 0] = g;

            int steps = length-2;
            int step = 0;
            for(int j = 1; j < length; j++) {
                table[steps, j] = (table[steps + 1, j - 1] - table[steps, j - 1]) / (t[steps + 1+step] - t[steps]);
                steps--;
                step++;
            }
        }

        /// <summary>
        /// Adds table[0, i] times the product of (_t - t[k]) for k &lt; i. With the example table,
        /// AtTime(3) = 0 + 2*3 + 1*3*2 = 12, which matches t^2 + t.
        /// </summary>
        public float AtTime(float _t) {
            double multiplier = 1;
            double value = table[0, 0];
            int length = t.Length;

            for (int i = 1; i < length; i++) {
                multiplier *= (_t - t[i-1]);
                value += table[0, i] * multiplier;
            }

            return (float)value;
        }
    }

    class Project3Functionality : IProjectFunctionality {
        List<Point2D> pts_;
        int selectedIndex = -1;

        NewtonForm newtonFormX;
        NewtonForm newtonFormY;

        Parameters parameters;

        public Project3Functionality(Parameters p) {
            parameters = p;

            pts_ = new List<Point2D>();

            newtonFormX = new NewtonForm();
            newtonFormY = new NewtonForm();
        }

        /// <summary>
        /// Nodes 0..max-1, so the curve runs over t in [0, Count-1].
        /// </summary>
        private float[] CreateTime(int max) {
            float[] time = new float[max];

            for (int i = 0; i < max; i++) {
                time[i] = i;
            }

            return time;
        }

        private float[] ExtractX() {
            float[] a = new float[pts_.Count];

            for (int i = 0; i < pts_.Count; i++) {
                a[i] = pts_[i].x;
            }

            return a;
        }

        private float[] ExtractY() {
            float[] a = new float[pts_.Count];

            for (int i = 0; i < pts_.Count; i++) {
                a[i] = pts_[i].y;
            }

            return a;
        }


        /// <summary>
        /// Full rebuild in the natural point order, with about n^2/2 divisions per coordinate.
        /// </summary>
        private void CalculateInterpolationTable() {
            int len = pts_.Count;
            float[] time = CreateTime(len);

            newtonFormX.CalculateNewtonExpression(len, time, ExtractX());
            newtonFormY.CalculateNewtonExpression(len, time, ExtractY());
        }

        private void Interchange(float [] arr, int a, int b) {
            float aux = arr[a];
            arr[a] = arr[b];
            arr[b] = aux;
        }


        /// <summary>
        /// After PreparePartialCalculation the dragged point sits in the last slot, so only the
        /// table entries involving it are recomputed.
        /// </summary>
        private void CalculateLastPoint() {
            newtonFormX.RecalculateLastElement(pts_[selectedIndex].x);
            newtonFormY.RecalculateLastElement(pts_[selectedIndex].y);
        }

        /// <summary>
        /// Moves the selected point's node and both coordinates to the last slot, then rebuilds the
        /// tables. Each sample keeps its own node, so the polynomial, and therefore the drawn
        /// curve, stays the same; only the order of the Newton terms changes.
        /// </summary>
        private void PreparePartialCalculation() {
            int len = pts_.Count;
            float[] time = CreateTime(len);
            float[] x = ExtractX();
            float[] y = ExtractY();

            Interchange(time, selectedIndex, len - 1);
            Interchange(x, selectedIndex, len - 1);
            Interchange(y, selectedIndex, len - 1);


            newtonFormX.CalculateNewtonExpression(len, time, x);
            newtonFormY.CalculateNewtonExpression(len, time, y);
        }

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
        /// How much of the tables DrawScreen must rebuild. The field starts as COMPLETE, the enum's
        /// first value, so the first paint builds everything.
        /// </summary>
        private enum Calculation { COMPLETE, PARTIAL, NONE };

        Calculation calculation;
        /// <summary>
        /// True from the first right-drag move until a move without the right button.
        /// </summary>
        bool movingPoint = false;

        public bool MouseMove(object sender, MouseEventArgs e) {
            if (pts_.Count != 0) {
                // An optimized drag keeps the point it started on, which the tables hold last.
                if (!(movingPoint && parameters.optimized && e.Button == MouseButtons.Right))
                    selectedIndex = PickPt(new Point2D(e.X, e.Y));
                // Hovering changes no point, so the tables are kept as they are.
                calculation = Calculation.NONE;
                if (e.Button == MouseButtons.Right) {
                    pts_[selectedIndex].x = e.X;
                    pts_[selectedIndex].y = e.Y;

                    // The reordering happens once, on the first move of a drag.
                    if (!movingPoint && parameters.optimized) {
                        PreparePartialCalculation();
                    }

                    movingPoint = true;

                    // With optimized off, PARTIAL still leads to a full rebuild in DrawScreen.
                    calculation = Calculation.PARTIAL;
                } else {
                    movingPoint = false;
                }

                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Adding or deleting a point changes the node count, so the tables must be rebuilt in
        /// full.
        /// </summary>
        public bool MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && pts_.Count <= 20) {
                pts_.Add(new Point2D(e.X, e.Y));
                calculation = Calculation.COMPLETE;
                return true;
            } else if (pts_.Count != 0 && e.Button == MouseButtons.Middle) {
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

            // The tables are brought up to date before any drawing, so the curve matches the
            // current points.
            switch (calculation) {
                case Calculation.COMPLETE:
                    CalculateInterpolationTable();
                    break;
                case Calculation.PARTIAL:
                    if (parameters.optimized)
                        CalculateLastPoint();
                    else CalculateInterpolationTable();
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

            Point2D old = Newton(0);
            for (float t = step; t < pts_.Count - 1; t += step) {
                Point2D p = old;
                old = Newton(t);
                g.DrawLine(blackSolid, p.P(), old.P());
            }

            g.DrawLine(blackSolid, old.P(), Newton(pts_.Count - 1).P());

            Font f = new Font("Arial", 12);
            g.DrawString(parameters.algorithm.ToString(), f, Brushes.Black, 0, 30);
            g.DrawString(pts_.Count.ToString(), f, Brushes.Black, 750, 30);

            // This note appears only while an optimized drag is being drawn.
            if (parameters.optimized && calculation == Calculation.PARTIAL) {
                g.DrawString("Calculating only the modified element", f, Brushes.Black, 60, 480);
            }
        }

        private Point2D Newton(float t) {
            float x = newtonFormX.AtTime(t);
            float y = newtonFormY.AtTime(t);
            return new Point2D(x, y);
        }
    }
}
