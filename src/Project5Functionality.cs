/*
 * Runs an interactive editor for a one-dimensional B-spline: each coefficient in value is drawn as
 * a draggable point, and the curve is sampled through whichever evaluator parameters.algorithm
 * selects. value is the source data and points holds their screen positions, which CalculatePoints
 * recomputes from value and the current clip at each paint. SetN resizes both lists together.
 * MouseMove writes dragged heights back into value through CalculateValue, the inverse of the
 * drawing map.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
namespace mat_290_framework
{
    class Project5Functionality : IProjectFunctionality
    {
        static readonly int marginX = 50;
        static readonly int marginY = 30;
        static readonly float distancePicking = 40;
        static readonly float pointSize = 15;
        /// <summary>
        /// The plot shows values from -MAXIMUM_Y to MAXIMUM_Y in the vertical space between the
        /// margins.
        /// </summary>
        static readonly int MAXIMUM_Y = 3;
        /// <summary>
        /// SetN keeps N equal to coefficient count + degree, the parameter span over which the
        /// points and the curve are laid out.
        /// </summary>
        private int N = 10;
        private int selectedIndex = -1;
        private List<Point2D> points;
        private List<double> value;
        /// <summary>
        /// All three evaluators share this signature, so DrawScreen can swap between them by
        /// rebinding fillTime.
        /// </summary>
        delegate void FillTime(Point2D[] result, List<double> value, int degree);
        /// <summary>
        /// Holds 200 curve samples, x in 0..1 and y in value units, refilled on every paint.
        /// </summary>
        private Point2D[] ticks;
        private Rectangle clip;
        /// <summary>
        /// Set while a point is being dragged, so motion keeps moving the same point even when the
        /// cursor passes closer to another.
        /// </summary>
        private bool holding = false;
        private FillTime fillTime;
        private BSplineCrammersRule bSplineCrammersRule;
        private DeBoor deBoor;
        private DividedDiff dividedDiff;
        private Parameters parameters;
        public Project5Functionality(Parameters p)
        {
            parameters = p;
            // Using degree + 10 as N leaves 10 coefficients once SetN runs.
            parameters.N = p.degree + 10;
            points = new List<Point2D>(parameters.N - parameters.degree);
            value = new List<double>(parameters.N - parameters.degree);
            ticks = new Point2D[200];
            SetN(parameters.degree + 10);
            for (int i = 0; i < ticks.Length; ++i)
            {
                ticks[i] = new Point2D(0, 0);
            }
            bSplineCrammersRule = new BSplineCrammersRule();
            deBoor = new DeBoor();
            dividedDiff = new DividedDiff();
            fillTime = new FillTime(dividedDiff.FillArray);
            parameters.algorithm = Parameters.Algorithm.DIVIDED_DIFF;
            // This default clip serves until the first paint supplies the real one.
            clip = new Rectangle(0, 24, 792, 549);
            CalculatePoints(points);
        }

        public void DrawScreen(PaintEventArgs e)
        {
            clip = e.ClipRectangle;
            CalculatePoints(points);
            Graphics gfx = e.Graphics;
            Pen pointShade = new Pen(Color.Gray, 1);
            Pen ticksShade = new Pen(Color.Gray, 0.5F);
            Pen drawShade = new Pen(Color.Black, 1.5F);
            Pen lightPen = new Pen(Color.LightGray, 0.25F);
            Font text = new Font("Arial", 10);
            int yCenter = CalculateCentralY();
            float factor = CalculateFactor();
            int gridMargin = clip.Left + marginX - 30;
            int tickStart = 25;
            int tickEnd = 30;
            int labelOffset = 7;
            #region HorizontalLine
            // k runs from 3.0 down to -3.0 in 0.5 steps, giving 13 labelled grid lines mapped with
            // the same yCenter and factor as the points.
            for (float k = MAXIMUM_Y; k >= -MAXIMUM_Y; k-=0.5F)
            {
                float horizontal = yCenter - k * factor;
                gfx.DrawString(k.ToString("0.0"), text, Brushes.Gray, gridMargin, horizontal - labelOffset);
                gfx.DrawLine(ticksShade, gridMargin + tickStart, horizontal, gridMargin+tickEnd, horizontal);
                gfx.DrawLine(lightPen, clip.Left + marginX, horizontal, clip.Right-marginX, horizontal);
            }
            #endregion
            gfx.DrawLine(ticksShade, clip.Left + marginX, clip.Top + marginY, clip.Left + marginX, clip.Bottom - marginY);
            gfx.DrawLine(ticksShade, clip.Left + marginX, yCenter, clip.Right - marginX, yCenter);
            #region DrawCircles
            for (int i = 0; i < points.Count; ++i)
            {
                gfx.DrawEllipse(pointShade, points[i].x - pointSize / 2, points[i].y - pointSize / 2, pointSize, pointSize);
                gfx.DrawString(value[i].ToString("0.00"), text, Brushes.Black, points[i].x, points[i].y - 20);
            }
            if (selectedIndex != -1)
            {
                gfx.FillEllipse(new SolidBrush(Color.Blue), points[selectedIndex].x - pointSize / 2 + 2, points[selectedIndex].y - pointSize / 2 + 2, pointSize - 4, pointSize - 4);
            }
            #endregion
            #region FillSpline
            // An algorithm value outside these three leaves the previously bound delegate in
            // place.
            switch (parameters.algorithm)
            {
                case Parameters.Algorithm.CRAMMERS:
                    fillTime = new FillTime(bSplineCrammersRule.FillArray);
                    break;
                case Parameters.Algorithm.DE_BOOR:
                    fillTime = new FillTime(deBoor.FillArray);
                    break;
                case Parameters.Algorithm.DIVIDED_DIFF:
                    fillTime = new FillTime(dividedDiff.FillArray);
                    break;
            }
            #endregion
            #region DrawCurve
            fillTime(ticks, value, parameters.degree);
            // This equals the width used by CalculatePoints, so a sample at parameter s lands at
            // the same screen x as a point placed at s.
            float lengthOfLine = clip.Right - marginX-(clip.Left + marginX);
            for (int i = 1; i < ticks.Length; ++i)
            {
                gfx.DrawLine(drawShade,
                    ticks[i - 1].x*lengthOfLine + clip.Left + marginX, yCenter - ticks[i - 1].y * factor,
                    ticks[i].x*lengthOfLine + clip.Left + marginX, yCenter - ticks[i].y * factor);
            }
            #endregion
            gfx.DrawString(parameters.algorithm.ToString(), text, Brushes.Black, 0, clip.Bottom - 20);
        }
        public bool MouseDown(object sender, MouseEventArgs e)
        {
            return false;
        }
        
        public bool MouseMove(object sender, MouseEventArgs e)
        {
            if (holding)
            {
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    // The new height is clamped to the plot's top and bottom margins before it is
                    // turned back into a value.
                    points[selectedIndex].y = e.Y;
                    if (e.Y < clip.Top + marginY)
                    {
                        points[selectedIndex].y = clip.Top + marginY;
                    }
                    if (e.Y > clip.Bottom - marginY)
                    {
                        points[selectedIndex].y = clip.Bottom - marginY;
                    }
                    value[selectedIndex] = CalculateValue(points[selectedIndex]);
                    return true;
                }
                else
                {
                    // Releasing the button ends the drag, and the move then falls through to
                    // ordinary hover picking.
                    holding = false;
                }

            }
            int temp = selectedIndex;
            selectedIndex = PickPt(new Point2D(e.X, e.Y));
            if (selectedIndex != -1)
            {
                // Pressing over a point snaps it to the cursor height and starts a drag.
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    points[selectedIndex].y = e.Y;
                    value[selectedIndex] = CalculateValue(points[selectedIndex]);
                    holding = true;
                }
                return true;
            }
            // Also returns true when the hover was just lost, since the selection still changed.
            if (temp != selectedIndex)
            {
                return true;
            }
            return false;
            
        }

        private double CalculateValue(Point2D p)
        {
            int yCenter = CalculateCentralY();
            float factor = CalculateFactor();
            // This inverts the y map in CalculatePoints: with factor 81 and yCenter 298, y = 136
            // gives (136 - 298) / -81 = 2.0.
            return (p.y - yCenter) / (-factor);
        }

        public void Clear()
        {
            selectedIndex = -1;
            // Only the degree and the values are reset; both lists keep their length.
            parameters.degree = 1;
            for (int i = 0; i < value.Count; ++i)
            {
                value[i] = 1;
            }
        }

        public int PickPt(Point2D m)
        {
            // Requires at least one point. The point nearest by the % measure wins, but only
            // within distancePicking; otherwise the result is -1.
            float closestD = m % points[0];
            int pt = 0;
            for (int i = 0; i < points.Count; i++)
            {
                float d = m % points[i];
                if (d < closestD)
                {
                    closestD = d;
                    pt = i;
                }
            }
            if (closestD <= distancePicking)
                return pt;
            return -1;
        }
        private float CalculateFactor()
        {
            // Gives pixels per value unit. Both operands are ints, so the quotient is truncated: a
            // height of 549 gives 489 / 6 = 81.
            return (clip.Height - marginY*2)/(MAXIMUM_Y*2);
        }
        private int CalculateCentralY()
        {
            return (clip.Top + clip.Bottom) / 2;
        }
        private void CalculatePoints(List<Point2D> p)
        {
            int c = p.Count;
            int width = clip.Width - 2 * marginX;
            int leftMargin = clip.Left + marginX;
            int yCenter = CalculateCentralY();
            float factor = CalculateFactor();
            double distance = (double)width/N;
            for (int i = 0; i < c; ++i)
            {
                // Coefficient i drives the basis function on [i, i + d + 1], so its point sits
                // above that support's centre i + (d + 1)/2; with d = 2, point 0 sits at parameter
                // 1.5.
                float _i = i + (float)(parameters.degree + 1) / 2;
                points[i].x = (float)(leftMargin + _i * distance);
                points[i].y = (float)(yCenter - value[i] * factor);
            }
        }

        public void SetN(int n)
        {
            // The coefficient count for n is n - degree. Missing entries are appended with value
            // 1, and surplus entries are removed from the end.
            if (points.Count < n - parameters.degree)
            {
                for (int c = n - parameters.degree, i = points.Count; i < c; ++i)
                {
                    points.Add(new Point2D(0, 1));
                    value.Add(1);
                }
            }
            else
            {
                for (int c = n - parameters.degree, i = points.Count - 1; i >= c; --i)
                {
                    points.RemoveAt(i);
                    value.RemoveAt(i);
                }
            }
            N = n;
        }
    }
}
