/*
 * Lets the user edit a one-dimensional function by dragging degree+1 of 21 handles vertically,
 * then plots the curve that a chosen filler computes from their heights. The value array is the
 * state the mouse edits. On each paint, DrawScreen recomputes the handle positions from value,
 * draws the grid and axes, picks the filler from parameters.algorithm and plots the 200 returned
 * samples. MouseMove picks a handle within a small radius. While a button stays down, it keeps
 * dragging that handle and converts its pixel height back into a value.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace mat_290_framework
{
    class Project0Functionality: IProjectFunctionality
    {
	//valores a manipular, el usuario asigna la altura de cada punto
	//valores válidos son -3..3
	private Point2D[] points;
	private double[] value;

        //Ticks resultantes
        private Point2D[] ticks;

	//region de la pantalla en la que se esta dibujando...
        private Rectangle clip;
	//margenes del area en la que se dibuja la funcion
        static readonly int marginX = 50;
        static readonly int marginY = 30;
        /// <summary>
        /// This threshold is compared with the squared distance from operator %, so the pick radius
        /// is about 6.3 pixels.
        /// </summary>
        static readonly float distancePicking = 40.0f;
        static readonly float pointSize = 15.0f;
        /// <summary>
        /// The grid runs from -MAXIMUM_Y to MAXIMUM_Y in steps of 0.5, giving 13 lines, and
        /// CalculateFactor fits 2*MAXIMUM_Y units into the drawable height.
        /// </summary>
        static readonly int MAXIMUM_Y = 3;
        

        /// <summary>
        /// -1 means no handle is selected; otherwise this is an index into both points and value.
        /// </summary>
        private int selectedIndex = -1;
        /// <summary>
        /// True while a button stays down after a pick, so MouseMove keeps moving the same handle
        /// even if the cursor leaves the pick radius.
        /// </summary>
        private bool holding = false;
        private BB_form_0 bbForm;
        /// <summary>
        /// Both fillers' FillArray methods match this signature: output array, heights, degree.
        /// </summary>
        private delegate void FillTime(Point2D[] result, double[] value, int degree);
        /// <summary>
        /// Starts as the de Casteljau filler. It keeps its last choice when parameters.algorithm is
        /// neither DE_CASTLEJAU nor BERNSTEIN.
        /// </summary>
        private FillTime fillTime;
        private DeCasteljau_0 deCasteljau;
        private Parameters parameters;



        public Project0Functionality(Parameters p)
        {
            parameters = p;
            points = new Point2D[21];
            value = new double[21];

            ticks = new Point2D[200];

            // Starts the shared parameters at degree 1, which means two handles.
            parameters.degree = 1;

            for (int i = 0; i <= 20; i++) {
                points[i] = new Point2D(0, 0);
                value[i] = 1;
            }

            for (int i = 0; i < ticks.Length; i++) {
                ticks[i] = new Point2D(0, 0);
            }

            bbForm = new BB_form_0();
            deCasteljau = new DeCasteljau_0();

            fillTime = deCasteljau.FillArray;
            
            // Default region, so that handle positions and the value scale exist before the first
            // paint supplies a clip rectangle.
            clip = new Rectangle(0, 24, 792, 549);

            CalculatePoints(points,parameters.degree+1);
        }

        public void DrawScreen(PaintEventArgs e) {

            // Every layout value below is derived from this rectangle, so the handles follow the
            // window size.
            clip = e.ClipRectangle;

            // Handle positions are rebuilt from value on every paint, so value stays the source of
            // truth.
            CalculatePoints(points, parameters.degree+1);

            Graphics g = e.Graphics;

            Pen important = new Pen(Color.Gray, 1);
            Pen grid = new Pen(Color.Gray, 0.5f);
            Pen axis = new Pen(Color.Black, 1.5f);
            Pen gray = new Pen(Color.LightGray, 0.25f);

            Font f = new Font("Arial", 10);

            int centralY = CalculateCentralY();
            float factor = CalculateFactor();

            // Labels start 20 px right of the clip edge. The tick marks span the last 5 px before
            // the vertical axis at marginX.
            int gridMargin = clip.Left + marginX - 30;

            for (float gridValue = MAXIMUM_Y; gridValue >= -MAXIMUM_Y; gridValue-= 0.5f) {
                float gridY = centralY - gridValue * factor;
                g.DrawString(gridValue.ToString("0.0"), f, Brushes.Gray, gridMargin, gridY-7);
                g.DrawLine(grid, gridMargin + 25, gridY, gridMargin + 30, gridY);
                g.DrawLine(gray, clip.Left + marginX, gridY, clip.Right - marginX, gridY);
            }

            g.DrawLine(grid, clip.Left + marginX, clip.Top + marginY, clip.Left + marginX, clip.Bottom - marginY);
            g.DrawLine(grid, clip.Left + marginX, centralY, clip.Right - marginX, centralY);

            // Only the first degree+1 handles are drawn and pickable, and the arrays hold 21, so
            // degree has to stay at most 20.
            for (int i = 0; i <= parameters.degree; i++) {
                g.DrawEllipse(important, points[i].x - pointSize / 2, points[i].y - pointSize / 2, pointSize, pointSize);
                g.DrawString(value[i].ToString("0.00"), f, Brushes.Black, points[i].x, points[i].y-20);
            }

            if (selectedIndex != -1) {
                g.FillEllipse(new SolidBrush(Color.Blue), points[selectedIndex].x - pointSize / 2 + 2, points[selectedIndex].y - pointSize / 2 + 2, pointSize-4, pointSize-4);
            }

            switch (parameters.algorithm) {
                case Parameters.Algorithm.DE_CASTLEJAU:
                    fillTime = deCasteljau.FillArray;
                    break;
                case Parameters.Algorithm.BERNSTEIN:
                    fillTime = bbForm.FillArray;
                    break;
                default:
                    break;
            }

            // The filler overwrites ticks. Each x is scaled by the whole plot width, so an x of 1
            // lands on the right margin, and each y is scaled by factor around centralY.
            fillTime(ticks, value, parameters.degree);
            

            float distance = (clip.Right - marginX) - (clip.Left + marginX);
            for (int i = 1; i < ticks.Length; i++) {
                g.DrawLine(axis, ticks[i - 1].x * distance + clip.Left + marginX, centralY - ticks[i-1].y*factor, ticks[i].x * distance + clip.Left + marginX, centralY-ticks[i].y*factor);
            }

            g.DrawString(parameters.algorithm.ToString(), f, Brushes.Black, 0, clip.Bottom - 20);

        }

        /// <summary>
        /// Clicks do nothing here; picking and dragging happen in MouseMove while a button is held.
        /// </summary>
        public bool MouseDown(object sender, MouseEventArgs e) {
            return false;
        }

        /// <summary>
        /// Returns true when a handle was moved, is under the cursor, or the cursor has just left
        /// one, so the highlight can change.
        /// </summary>
        public bool MouseMove(object sender, MouseEventArgs e) {
            if (holding) {
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) {
                    
                    points[selectedIndex].y = e.Y;

                    // Clamps the handle to the plot area between the top and bottom margins.
                    if (e.Y < clip.Top + marginY)
                        points[selectedIndex].y = clip.Top + marginY;

                    if (e.Y > clip.Bottom - marginY)
                        points[selectedIndex].y = clip.Bottom - marginY;

                    value[selectedIndex] = CalculateValue(points[selectedIndex]);
                    return true;
                } else {
                    // Releasing the button ends the drag, and the code falls through to plain
                    // hover picking.
                    holding = false;
                }
            } 
            
            int i = selectedIndex;
            selectedIndex = PickPt(new Point2D(e.X, e.Y));
            if (selectedIndex != -1) {
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) {
                    // Pressing on a handle moves it to the cursor's height at once and starts
                    // holding it.
                    points[selectedIndex].y = e.Y;
                    value[selectedIndex] = CalculateValue(points[selectedIndex]);
                    holding = true;
                }

                return true;
            } else if (i != selectedIndex) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inverts the plot mapping. With clip top 24, bottom 573 and height 549, centralY is 298
        /// and factor is 81, so a handle at y 217 gives (217-298)/-81 = 1.0.
        /// </summary>
        private double CalculateValue(Point2D p) {
            int centralY = CalculateCentralY();
            float factor = CalculateFactor();

            return (p.y - centralY) / -factor;
        }


        /// <summary>
        /// Resets all 21 heights to 1 and the degree to 1; the handle positions follow on the next
        /// CalculatePoints.
        /// </summary>
        public void Clear() {
            selectedIndex = -1;
            parameters.degree = 1;

            for (int i = 0; i < value.Length; i++) {
                value[i] = 1;
            }
        }

        public int PickPt(Point2D m)
        {
            // Scans handles 0 through degree for the nearest one and returns -1 if even that one
            // lies outside the pick radius.
            float minDist = m % points[0];
            int index = 0;
            for (int i = 0; i <= parameters.degree; i++) {
                float d = m % points[i];
                if (d < minDist) { minDist = d; index = i; }
            }
            if (minDist <= distancePicking) { return index; } else { return -1; }
        }

        private float CalculateFactor() {
            // Integer division: a 549-pixel clip gives (549-60)/6 = 81 pixels per unit, with the
            // remainder dropped.
            return (clip.Height - marginY * 2) / (MAXIMUM_Y*2);
        }

        private int CalculateCentralY() {
            return (clip.Top + clip.Bottom) / 2; 
        }

        /// <summary>
        /// Spreads cant handles evenly across the plot width and sets each y from its value. cant
        /// must be at least 2, because the spacing divides by cant-1. A 792-wide clip and cant 4
        /// give a width of 692 and a spacing of 692/3 = 230 after integer division.
        /// </summary>
        private void CalculatePoints(Point2D[] p, int cant) {

            int xM = clip.Left + marginX;
            int width = clip.Width - 2 * marginX;
            float space = width / (cant - 1);

            int centralY = CalculateCentralY();

            float factor = CalculateFactor();

            for (int i = 0; i < cant; i++) {
                points[i].x = xM + space*i;
                points[i].y = (float)(centralY - value[i] * factor);
            }
        }
    }
}
