/*
 * Mutable float point with the vector arithmetic the curve code needs: addition, scaling by a
 * float from either side, and conversion to a pixel Point.
 */
using System.Windows.Forms;
using System.Drawing;
namespace mat_290_framework
{
    class Point2D {
	public float x, y;
	public Point2D(float _x, float _y) { x = _x; y = _y; }
        public Point2D(Point2D rhs) { x = rhs.x; y = rhs.y; }
        public Point2D(PointDouble rhs) { x = (float)rhs.x; y = (float)rhs.y; }
	public override string ToString() { return string.Format("[{0},{1}]", x, y); }
	public static Point2D operator+ (Point2D lhs, Point2D rhs) { return new Point2D(lhs.x + rhs.x, lhs.y + rhs.y); }
	/// <summary>
	/// Returns the squared distance, not the distance, so pick thresholds are compared in squared
	/// pixels.
	/// </summary>
	public static float operator% (Point2D lhs, Point2D rhs) { float a = lhs.x - rhs.x, b = lhs.y - rhs.y; return a*a + b*b; }
        public static float operator% (Point2D lhs, Point rhs) { float a = lhs.x - rhs.X, b = lhs.y - rhs.Y; return a*a + b*b; }
	public static Point2D operator* (float t, Point2D rhs) { return new Point2D(rhs.x * t, rhs.y * t); }
	public static Point2D operator* (Point2D rhs, float t) { return new Point2D(rhs.x * t, rhs.y * t); }
	/// <summary>
	/// The casts truncate toward zero, so 10.9 becomes 10 and -0.5 becomes 0.
	/// </summary>
	public Point P() { return new Point((int)x, (int)y); }
    };
}
