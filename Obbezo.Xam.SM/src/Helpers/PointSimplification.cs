/*
 * Thins a stroke in up to two passes that compare squared distances, so no square root is taken. A
 * radial pass, skipped for highestQuality, drops points bunched near the last kept one. A
 * recursive Douglas-Peucker pass then keeps a point only when it lies beyond tolerance from the
 * segment joining its kept neighbours. Output stays in input order and starts with the first
 * point.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Models.Tools
{
    /// <summary>
    /// Reduces a drawn stroke to fewer points while keeping its shape within a tolerance.
    /// </summary>
    public static class PointSimplification
    {
        /// <summary>
        /// Drops points that lie within tolerance of the line the others make (Douglas-Peucker).
        /// Unless highestQuality, points closer than tolerance to the previous kept point are
        /// dropped first, which is faster. Strokes of two points or fewer are returned as they are.
        /// </summary>
        public static Point[] SimplifyArray(this Point[] points, double tolerance = 1.0, bool highestQuality = false)
        {
            // For two points or fewer the same array comes back, not a copy, and null comes back
            // as null.
            if (points == null || points.Length <= 2)
                return points;

            double sqTolerance = tolerance * tolerance;
            var kept = highestQuality ? points : SimplifyRadialDistance(points, sqTolerance);
            return SimplifyDouglasPeucker(kept, sqTolerance);
        }

        private static Point[] SimplifyRadialDistance(Point[] points, double sqTolerance)
        {
            var previous = points[0];
            var result = new List<Point> { previous };
            Point point = previous;

            for (int i = 1; i < points.Length; i++)
            {
                point = points[i];
                // With tolerance 1, from (0,0) the point (0.5,0) is 0.25 away squared and is
                // dropped, while (2,0) at 4 is kept and becomes the new reference.
                if (SquareDistance(point, previous) > sqTolerance)
                {
                    result.Add(point);
                    previous = point;
                }
            }

            // Keeps the stroke's end point when the loop dropped it for lying too close to the
            // previous kept point.
            if (previous != point)
                result.Add(point);

            return result.ToArray();
        }

        private static Point[] SimplifyDouglasPeucker(Point[] points, double sqTolerance)
        {
            int last = points.Length - 1;
            var result = new List<Point> { points[0] };
            SimplifyStep(points, 0, last, sqTolerance, result);
            result.Add(points[last]);
            return result.ToArray();
        }

        private static void SimplifyStep(Point[] points, int first, int last, double sqTolerance, List<Point> result)
        {
            // Starting at sqTolerance means a point must lie strictly beyond tolerance to be
            // chosen; if none does, index stays -1 and every point between first and last is
            // dropped.
            double maxSqDistance = sqTolerance;
            int index = -1;

            for (int i = first + 1; i < last; i++)
            {
                double sqDistance = SquareSegmentDistance(points[i], points[first], points[last]);
                if (sqDistance > maxSqDistance)
                {
                    index = i;
                    maxSqDistance = sqDistance;
                }
            }

            if (index < 0)
                return;

            if (index - first > 1)
                SimplifyStep(points, first, index, sqTolerance, result);
            // Recursing left, then adding the split point, then recursing right keeps result in
            // stroke order.
            result.Add(points[index]);
            if (last - index > 1)
                SimplifyStep(points, index, last, sqTolerance, result);
        }

        private static double SquareDistance(Point a, Point b)
        {
            double dx = a.X - b.X, dy = a.Y - b.Y;
            return dx * dx + dy * dy;
        }

        private static double SquareSegmentDistance(Point p, Point start, Point end)
        {
            double x = start.X, y = start.Y;
            double dx = end.X - x, dy = end.Y - y;

            if (dx != 0 || dy != 0)
            {
                // t is where p projects onto the line, as a fraction of the segment: start (0,0),
                // end (4,0) and p (2,3) give t = 8/16 = 0.5, nearest point (2,0) and squared
                // distance 9; t ≤ 0 keeps start and t > 1 uses end.
                double t = ((p.X - x) * dx + (p.Y - y) * dy) / (dx * dx + dy * dy);
                if (t > 1)
                {
                    x = end.X;
                    y = end.Y;
                }
                else if (t > 0)
                {
                    x += dx * t;
                    y += dy * t;
                }
            }

            dx = p.X - x;
            dy = p.Y - y;
            return dx * dx + dy * dy;
        }
    }
}
