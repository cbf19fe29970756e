/*
 * Drives the MAT290 form through the Window helpers the way a user would: open a project screen,
 * pick menu items, set numeric fields, click or drag with the mouse, then paint into a Bitmap and
 * check pixels near where a curve or shell must pass. Each test builds its own window and checks
 * state through private fields as well as through pixels. Point lists and knots that live in
 * static fields are read after each step, which is why parallel runs are turned off above.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The screens and the knots are reached through static fields, and each window runs on the test's
// thread: the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace mat_290_framework
{
    /// <summary>
    /// Pixel checks use Window.Near with a radius of 1 to 8 pixels so that anti-aliasing and
    /// rounding of the drawn curve do not decide a result.
    /// </summary>
    public class WindowTests
    {
        [Fact]
        public void OpensOnProject5AndTheMenuAndMouseReachTheScreen()
        {
            // A fresh form must open on Project 5, and the parameters object read here is the one
            // the menu updates below.
            MAT290 window = new MAT290();
            Parameters parameters = (Parameters)Window.Field(window, "parameters");
            Assert.IsType<Project5Functionality>(Window.Field(window, "project"));

            // Choosing a project swaps the project object and also sets parameters.project, so
            // both are asserted.
            Window.Menu(window, "Project", "Project1");
            Assert.IsType<Project1Functionality>(Window.Field(window, "project"));
            Assert.Equal(Parameters.Project.Project1, parameters.project);
            Window.Menu(window, "Algorithm", "DE_CASTLEJAU");
            // Two points on y = 300 give a degree-1 curve lying on that row from x = 100 to 500.
            Window.Add(window, 100, 300, 500, 300);
            Bitmap screen = Window.Paint(window);
            // The polyline beneath is dashed; only the curve leaves no gap.
            for (int x = 110; x < 490; x++)
                Assert.NotEqual(Color.White.ToArgb(), screen.GetPixel(x, 300).ToArgb());
            // A black pixel on the row shows the curve itself is drawn, not only the grey or
            // dashed polyline.
            Assert.True(Window.Black(screen.GetPixel(200, 300)));
        }

        [Fact]
        public void AlgorithmItemSwitchesProject1ToBernstein()
        {
            MAT290 window = Window.Open("Project1");
            // Three points (100, 400), (500, 100), (900, 400) give a quadratic whose middle is
            // easy to compute by hand.
            Window.Add(window, 100, 400, 500, 100, 900, 400);
            // Project 5 left DIVIDED_DIFF, which Project 1 does not draw.
            Assert.False(Window.Near(Window.Paint(window), 500, 250, 1, Window.Black));
            // x = (100 + 1000 + 900) / 4 = 500 and y = (400 + 200 + 400) / 4 = 250, so a black
            // pixel at (500, 250) appears only once the curve is drawn.
            Window.Menu(window, "Algorithm", "BERNSTEIN");
            // B(1/2) = (P0 + 2 P1 + P2) / 4
            Assert.True(Window.Near(Window.Paint(window), 500, 250, 1, Window.Black));
        }

        [Fact]
        public void ShellPositionAndShellsOptionOnProject2()
        {
            MAT290 window = Window.Open("Project2");
            Window.Menu(window, "Algorithm", "DE_CASTLEJAU");
            Window.Add(window, 100, 400, 500, 100, 900, 400);
            // The first shell level at t stands on P1 + t (P2 - P1).
            Window.Set(window, "shellPosition", 0.25m);
            Assert.True(Window.Near(Window.Paint(window), 600, 175, 4, Window.Red));
            // t = 0.75 gives (800, 325), and the old position at (600, 175) must no longer be red,
            // so the shell moves rather than piling up.
            Window.Set(window, "shellPosition", 0.75m);
            Bitmap screen = Window.Paint(window);
            Assert.False(Window.Near(screen, 600, 175, 4, Window.Red));
            Assert.True(Window.Near(screen, 800, 325, 4, Window.Red));
            // Clicking the shells item turns it off here, and the red point at (800, 325) then
            // disappears.
            Window.Menu(window, "Options", "shells");
            Assert.False(Window.Near(Window.Paint(window), 800, 325, 4, Window.Red));
        }

        [Fact]
        public void DegreeChangesProject0Handles()
        {
            MAT290 window = Window.Open("Project0");
            Project0Functionality screen = (Project0Functionality)Window.Field(window, "project");
            // Paint must run after each degree change so that the handle array is rebuilt before
            // PickPt is asked.
            Window.Set(window, "degree", 4);
            Window.Paint(window);
            // The handle at index 2 only exists when the degree is at least 2, which makes it a
            // probe for the degree change.
            Point2D middle = new Point2D(((Point2D[])Window.Field(screen, "points"))[2]);
            Assert.Equal(2, screen.PickPt(middle));
            Window.Set(window, "degree", 1);
            Window.Paint(window);
            // At degree 1 no handle sits at that spot, so picking returns -1.
            Assert.Equal(-1, screen.PickPt(middle));
        }

        /// <summary>
        /// Counts the handles Project 5 holds in its points list after each change.
        /// </summary>
        static int Project5Handles(MAT290 window)
        {
            return ((List<Point2D>)Window.Field(Window.Field(window, "project"), "points")).Count;
        }

        [Fact]
        public void NAndDegreeGiveProject5NMinusDegreeHandles()
        {
            MAT290 window = Window.Open("Project5");
            // Starting at degree 1, n = 15 leaves 15 - 1 = 14 handles.
            Window.Set(window, "n", 15);
            Assert.Equal(14, Project5Handles(window));
            Window.Set(window, "degree", 4);
            Assert.Equal(11, Project5Handles(window));
            // n = 8 at degree 4 leaves 8 - 4 = 4.
            Window.Set(window, "n", 8);
            Assert.Equal(4, Project5Handles(window));
            Window.Set(window, "degree", 2);
            Assert.Equal(6, Project5Handles(window));
            // Clear resets the degree to 1 but keeps n = 8, so 8 - 1 = 7 handles.
            Window.Menu(window, "Clear");
            Assert.Equal(1, ((NumericUpDown)Window.Field(window, "degree")).Value);
            Assert.Equal(7, Project5Handles(window));
        }

        [Fact]
        public void ScreenSwitchKeepsADegreeAboveProject5sDefaultHandles()
        {
            MAT290 window = Window.Open("Project0");
            Window.Set(window, "degree", 12);
            // Switching screens must neither clip the degree to Project 5's handle count nor reset
            // it.
            Window.Menu(window, "Project", "Project5");
            Assert.Equal(12, ((NumericUpDown)Window.Field(window, "degree")).Value);
            // With degree 12 the handle count stays at 10 instead of n minus degree.
            Assert.Equal(10, Project5Handles(window));
        }

        [Fact]
        public void Project3CurvePassesThroughADraggedPointInBothModes()
        {
            MAT290 window = Window.Open("Project3");
            // Three collinear points start the Project 3 curve as a straight line along y = 300.
            Window.Add(window, 100, 300, 500, 300, 900, 300);
            // An optimized drag goes on with its point when the mouse comes nearer another one.
            Window.Move(window, MouseButtons.Right, 600, 200);
            Window.Move(window, MouseButtons.Right, 800, 250);
            Bitmap dragged = Window.Paint(window);
            // Every stored point must lie on the painted curve, so the curve interpolates its
            // points after the drag.
            foreach (Point2D p in (List<Point2D>)Window.Field(Window.Field(window, "project"), "pts_"))
                Assert.True(Window.Near(dragged, p.x, p.y, 1, Window.Black));

            window = Window.Open("Project3");
            // The optimized option is turned on before any point is added, so every click goes
            // through that mode.
            Window.Menu(window, "Options", "optimized");
            Window.Add(window, 100, 300, 500, 300, 900, 300);
            // A hover right after a click must not lose the table the click asked for.
            Window.Move(window, MouseButtons.None, 90, 300);
            Assert.True(Window.Near(Window.Paint(window), 300, 300, 1, Window.Black));
            // Two right drags move the middle point from (500, 300) to (500, 100) in two steps.
            Window.Move(window, MouseButtons.Right, 500, 200);
            Window.Move(window, MouseButtons.Right, 500, 100);
            Bitmap screen = Window.Paint(window);
            // The parabola through (100, 300), (500, 100), (900, 300) at t = 1/2.
            Assert.True(Window.Near(screen, 300, 150, 1, Window.Black));
            // Nothing black may appear around (150, 490), where the optimized message would be
            // drawn.
            Assert.False(Window.Near(screen, 150, 490, 8, Window.Black), "the optimized message");
        }

        [Fact]
        public void Project4SplineFollowsADraggedPoint()
        {
            MAT290 window = Window.Open("Project4");
            // The spline has to pass through its middle point (500, 100) before the drag.
            Window.Add(window, 100, 300, 500, 100, 900, 300);
            Assert.True(Window.Near(Window.Paint(window), 500, 100, 1, Window.Black));
            Window.Move(window, MouseButtons.Right, 500, 200);
            Bitmap screen = Window.Paint(window);
            Assert.True(Window.Near(screen, 500, 200, 1, Window.Black));
            // After the drag to (500, 200), no black pixel may stay within 3 pixels of the old
            // spot.
            Assert.False(Window.Near(screen, 500, 100, 3, Window.Black));
        }

        [Fact]
        public void ClearEmptiesProject1()
        {
            MAT290 window = Window.Open("Project1");
            Window.Add(window, 300, 300, 600, 300);
            Window.Menu(window, "Clear");
            // A circle of radius 280 around (500, 312) covers both added points and the whole
            // segment between them, and it must be all white after Clear.
            Assert.False(Window.Near(Window.Paint(window), 500, 312, 280, c => c.ToArgb() != Color.White.ToArgb()));
        }

        /// <summary>
        /// Five points given as x, y pairs: (100, 400), (250, 100), (450, 100), (650, 450), (900,
        /// 300).
        /// </summary>
        static readonly int[] polygon = { 100, 400, 250, 100, 450, 100, 650, 450, 900, 300 };

        static MAT290 Project7WithPolygon()
        {
            MAT290 window = Window.Open("Project7");
            Window.Add(window, polygon);
            return window;
        }

        [Fact]
        public void Project7DrawsItsBSplineOverDefaultKnotsAndTypedKnotsReshapeIt()
        {
            MAT290 window = Project7WithPolygon();
            Assert.Equal(3, ((NumericUpDown)Window.Field(window, "degree")).Value);
            // Five points at degree 3 need 5 + 3 + 1 = 9 knots, listed by default as 0 to 8.
            Assert.Equal("0 1 2 3 4 5 6 7 8", ((TextBox)Window.Field(window, "knots")).Text);
            // Over uniform knots the curve starts at (P0 + 4 P1 + P2) / 6.
            Bitmap uniform = Window.Paint(window);
            // (100 + 4 · 250 + 450) / 6 ≈ 258 and (400 + 4 · 100 + 100) / 6 = 150.
            Assert.True(Window.Near(uniform, 258, 150, 2, Window.Black));
            // Over uniform knots the curve does not reach P0, and the clamped case below is set
            // against this.
            Assert.False(Window.Near(uniform, 100, 400, 2, Window.Black));

            // Clamped knots make it start at P0.
            Window.TypeKnots(window, "0 0 0 0 1 2 2 2 2");
            Assert.True(Window.Near(Window.Paint(window), 100, 400, 2, Window.Black));

            Window.Menu(window, "Clear");
            // Clear puts the algorithm choice back on BERNSTEIN.
            Assert.True(Window.Item(window, "Algorithm", "BERNSTEIN").Checked);
        }

        [Fact]
        public void KnotsFollowPointsAndDegreeAndKeepThroughBadEntries()
        {
            MAT290 window = Project7WithPolygon();
            TextBox knots = (TextBox)Window.Field(window, "knots");
            float[] clamped = { 0, 0, 0, 0, 1, 2, 2, 2, 2 };
            // Knots typed with commas are read the same as knots separated by spaces.
            Window.TypeKnots(window, "0, 0, 0, 0, 1, 2, 2, 2, 2");
            Assert.Equal(clamped, MAT290.knot_);
            // Too few knots, a word that is not a number, and an empty entry are each refused: the
            // stored knots stay clamped and the box text is restored with spaces.
            foreach (string entry in new[] { "0 1 2", "0 0 0 0 1 2 2 2 x", "" })
            {
                Window.TypeKnots(window, entry);
                Assert.Equal(clamped, MAT290.knot_);
                Assert.Equal("0 0 0 0 1 2 2 2 2", knots.Text);
            }

            // Removing a point leaves 4 points at degree 3: eight knots.
            Window.Down(window, MouseButtons.Middle, 900, 300);
            // Middle-clicking (900, 300) removes that point, and the knots are rebuilt as uniform
            // 0 to 7, dropping the typed clamped ones.
            Assert.Equal(Enumerable.Range(0, 8).Select(i => (float)i), MAT290.knot_);
            Window.Set(window, "degree", 2);
            // Lowering the degree to 2 gives 4 + 2 + 1 = 7 knots.
            Assert.Equal(Enumerable.Range(0, 7).Select(i => (float)i), MAT290.knot_);

            // With every point gone and one added again the screen still draws.
            for (int i = 0; i < 4; i++)
                Window.Down(window, MouseButtons.Middle, 500, 300);
            // Four middle clicks remove every point, then a left click adds one back at the same
            // spot.
            Window.Down(window, MouseButtons.Left, 500, 300);
            Window.Paint(window);
            // With a single point the screen still paints, and the knots are 0 and 1.
            Assert.Equal(new float[] { 0, 1 }, MAT290.knot_);
        }

        [Fact]
        public void Project6KnotsGiveTheDeBoorPointsOfTheBernsteinCurve()
        {
            MAT290 window = Window.Open("Project6");
            // The first eight numbers give four points, the control points of a cubic.
            Window.Add(window, polygon.Take(8).ToArray());
            List<Point2D> original = Project6Functionality.project6.pts_.Select(p => new Point2D(p)).ToList();
            // Eight knots, 2 · 3 + 2 for degree 3, turn the Bernstein points into de Boor points;
            // the second point must move, so the conversion changed the list.
            Window.TypeKnots(window, "-2 -1 -0.5 0 1 1.5 2 3");
            List<Point2D> deBoorPoints = Project6Functionality.project6.pts_;
            Assert.NotEqual(original[1].x, deBoorPoints[1].x);

            Window.Menu(window, "Algorithm", "DE_BOOR");
            BB_formMethod_1 bernstein = new BB_formMethod_1();
            DeBoorPoly deBoor = new DeBoorPoly();
            for (float t = 0; t <= 1; t += 0.25f)
            {
                // On [0, 1] the de Boor curve over the typed knots must equal the cubic Bernstein
                // curve of the original points, checked to 2 decimals at t = 0, 0.25, 0.5, 0.75
                // and 1.
                Point2D expected = bernstein.AtTime(3, t, original), actual = deBoor.DeBoorInterpolation(t, deBoorPoints, 3, MAT290.knot_);
                Assert.Equal(expected.x, actual.x, 2);
                Assert.Equal(expected.y, actual.y, 2);
                // Points past the first d + 1 are not read.
                Assert.Equal(actual.x, deBoor.DeBoorInterpolation(t, deBoorPoints.Concat(original).ToList(), 3, MAT290.knot_).x);
            }
            // After painting, a black pixel near the Bernstein midpoint shows the screen draws the
            // same curve.
            Point2D middle = bernstein.AtTime(3, 0.5f, original);
            Assert.True(Window.Near(Window.Paint(window), middle.x, middle.y, 1, Window.Black));
        }
    }
}
