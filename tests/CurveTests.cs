/*
 * Checks that separate ways of computing the same curves give the same numbers: de Casteljau
 * against the Bernstein form and midpoint subdivision, Project 0's two coefficient evaluators, and
 * Project 5's three B-spline evaluators. It also checks that the Newton form passes through its
 * nodes and that its one-value update matches a full rebuild, that the spline passes through its
 * values, that the matrix inverse copes with a zero first pivot, and how far from a handle a pick
 * still finds it. Private fields are read through Window.Field.
 */
using System.Collections.Generic;
using Xunit;

namespace mat_290_framework
{
    public class CurveTests
    {
        /// <summary>
        /// An array of count points at the origin, handed to a FillArray evaluator to write into.
        /// </summary>
        static Point2D[] Ticks(int count)
        {
            Point2D[] ticks = new Point2D[count];
            for (int i = 0; i < count; i++)
                ticks[i] = new Point2D(0, 0);
            return ticks;
        }

        static void Close(Point2D expected, Point2D actual)
        {
            // xUnit rounds both values to two decimal places before comparing them.
            Assert.Equal(expected.x, actual.x, 2);
            Assert.Equal(expected.y, actual.y, 2);
        }

        [Fact]
        public void BezierEvaluatorsAgree()
        {
            List<Point2D> pts = new List<Point2D> { new Point2D(0, 0), new Point2D(100, 300), new Point2D(400, -50), new Point2D(500, 200), new Point2D(650, 80) };
            // Five control points give degree 4.
            int d = pts.Count - 1;
            DeCasteljauMethod_1 deCasteljau = new DeCasteljauMethod_1();
            BB_formMethod_1 bernstein = new BB_formMethod_1();
            MPSubdivision subdivision = new MPSubdivision();
            // Three levels: the polygons meet on the curve at t = j / 8, every d entries.
            subdivision.Calculate(pts, 3);
            for (int j = 0; j <= 8; j++)
            {
                // The de Casteljau value is the reference for both other evaluators; for
                // subdivision, j = 8 reads entry 8 * 4 = 32.
                Point2D expected = deCasteljau.AtTime(d, j / 8f, pts);
                Close(expected, bernstein.AtTime(d, j / 8f, pts));
                Close(expected, subdivision.AtPosition(j * d));
            }

            // Project 0's evaluators of one polynomial's coefficients.
            double[] values = { 1, -2, 0.5, 3, -1, 2 };
            Point2D[] a = Ticks(50), b = Ticks(50);
            // The values hold six coefficients, one more than the 5 passed alongside them.
            new DeCasteljau_0().FillArray(a, values, 5);
            new BB_form_0().FillArray(b, values, 5);
            for (int i = 0; i < a.Length; i++)
                Close(a[i], b[i]);
        }

        [Fact]
        public void NewtonInterpolatesAndItsPartialRecalculationMatchesAFullOne()
        {
            // Nodes out of order, as after Project 3 moves the dragged point to the end.
            float[] t = { 3, 1, 0, 4, 2 };
            float[] g = { 5, -1, 2, 7, 0 };
            NewtonForm partial = new NewtonForm();
            // Each node must then give back its own value, within three decimals.
            partial.CalculateNewtonExpression(t.Length, t, g);
            for (int i = 0; i < t.Length; i++)
                Assert.Equal(g[i], partial.AtTime(t[i]), 3);

            partial.RecalculateLastElement(-3);
            // The array gets the same new last value, so the full rebuild below interpolates the
            // same data as the partial update.
            g[4] = -3;
            NewtonForm full = new NewtonForm();
            full.CalculateNewtonExpression(t.Length, t, g);
            // Steps of 0.5 are exact in float, so s reaches 4 and nine parameters are compared.
            for (float s = 0; s <= 4; s += 0.5f)
                Assert.Equal(full.AtTime(s), partial.AtTime(s), 3);
        }

        [Fact]
        public void SplinePassesThroughItsPoints()
        {
            double[] values = { 10, -4, 7, 7, 0, 12 };
            Spline.CalculateCoefficients(values.Length);
            Spline spline = new Spline();
            spline.Interpolate(values);
            // One value is checked at each integer parameter 0 to 5.
            for (int i = 0; i < values.Length; i++)
                Assert.Equal(values[i], spline.AtTime(i), 3);
        }

        [Fact]
        public void InverseInterchangesRowsPastAZeroPivot()
        {
            // The first column starts with 0, so the inverse has to take another row as pivot; the
            // product must then be the identity to nine decimals.
            double[,] a = { { 0, 2, 1 }, { 1, 1, 0 }, { 3, 0, 1 } };
            Matrix product = new Matrix(a) * Matrix.Inverse(new Matrix(a));
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    Assert.Equal(i == j ? 1 : 0, product[i, j], 9);
        }

        [Fact]
        public void Project5BSplineEvaluatorsAgree()
        {
            List<double> values = new List<double> { 1, -2, 0.5, 3, -1, 2, 0 };
            // Degrees 1 to 4 over the same seven values.
            for (int degree = 1; degree <= 4; degree++)
            {
                Point2D[] deBoor = Ticks(200), dividedDiff = Ticks(200), cramer = Ticks(200);
                new DeBoor().FillArray(deBoor, values, degree);
                new DividedDiff().FillArray(dividedDiff, values, degree);
                new BSplineCrammersRule().FillArray(cramer, values, degree);
                for (int i = 0; i < deBoor.Length; i++)
                {
                    // Only y is compared between the evaluators.
                    Assert.Equal(deBoor[i].y, dividedDiff[i].y, 3);
                    Assert.Equal(deBoor[i].y, cramer[i].y, 3);
                }
            }
            // The basis sums to one where d + 1 functions overlap.
            Assert.Equal(1, new DeBoor().AtTime(4.5f, new List<double> { 1, 1, 1, 1, 1, 1 }, 3), 4);
        }

        [Fact]
        public void Project0And5PickHandlesWithinTheirDistance()
        {
            Parameters parameters = new Parameters();
            Project0Functionality project0 = new Project0Functionality(parameters);
            Point2D handle = ((Point2D[])Window.Field(project0, "points"))[1];
            // Squared distances: 36 is within 40, 49 is not.
            Assert.Equal(1, project0.PickPt(new Point2D(handle.x, handle.y + 6)));
            Assert.Equal(-1, project0.PickPt(new Point2D(handle.x, handle.y + 7)));

            // The same Parameters object is reused for Project 5.
            Project5Functionality project5 = new Project5Functionality(parameters);
            handle = ((List<Point2D>)Window.Field(project5, "points"))[3];
            // This time the offset is along x: 6 pixels is picked, 7 is not.
            Assert.Equal(3, project5.PickPt(new Point2D(handle.x + 6, handle.y)));
            Assert.Equal(-1, project5.PickPt(new Point2D(handle.x + 7, handle.y)));
        }
    }
}
