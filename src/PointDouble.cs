/*
 * A double-precision 2D point with copy constructors from itself and Point2D. It supports
 * addition, scaling by a scalar on either side, squared distance and truncation to a
 * System.Drawing point.
 */
using mat_290_framework;
using System;

namespace mat_290_framework
{
    class PointDouble
    {
        public Double x;
        public Double y;

        public PointDouble(Double _x, Double _y)
        {
            x = _x;
            y = _y;
        }
        public PointDouble(PointDouble rhs)
        {
            x = rhs.x;
            y = rhs.y;
        }

        public PointDouble(Point2D rhs)
        {
            x = rhs.x;
            y = rhs.y;
        }

        #region Operators
        /// <summary>
        /// Returns a new point; neither operand is modified.
        /// </summary>
        public static PointDouble operator +(PointDouble lhs, PointDouble rhs)
        {
            return new PointDouble(lhs.x + rhs.x, lhs.y + rhs.y);
        }
        /// <summary>
        /// Squared Euclidean distance with no square root; (0,0) % (3,4) gives 25.
        /// </summary>
        public static Double operator %(PointDouble lhs, PointDouble rhs)
        {
            Double dx = lhs.x - rhs.x;
            Double dy = lhs.y - rhs.y;
            return (dx * dx) + (dy * dy);
        }
        public static PointDouble operator *(double t, PointDouble rhs)
        {
            return new PointDouble(rhs.x * t, rhs.y * t);
        }
        public static PointDouble operator *(PointDouble rhs, double t)
        {
            return new PointDouble(rhs.x * t, rhs.y * t);
        }

        /// <summary>
        /// The casts truncate toward zero, so (2.9, -1.7) becomes (2, -1).
        /// </summary>
        public System.Drawing.Point P()
        {
            return new System.Drawing.Point((int)x, (int)y);
        }

        #endregion

        public override string ToString()
        {
            return String.Format("[{0},{1}]", x, y);
        }

    }
}
