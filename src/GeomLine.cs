/*
 * Holds a 2D segment as start and end points with a cached length and slope. The length is
 * computed at construction and recomputed by GetLength on every call, while the setters only
 * overwrite point coordinates, so the cached fields can lag behind until the getters run.
 */
using System.Collections.Generic;
using System.Windows;

namespace ValtaFen
{
    public class GeomLine
    {
        protected Point posStart;
        protected Point posEnd;
        protected double slope;
        protected double length;

        public GeomLine()
        {

        }
        public GeomLine(Point start, Point end)
        {
            this.posStart = start;
            this.posEnd = end;
            this.length = GeomCommon.get_point2point_dis(start, end);
        }

        public GeomLine(List<Point> points)
        {

        }

        public GeomLine(GeomLine l)
        {
            this.posStart = l.posStart;
            this.posEnd = l.posEnd;
            this.length = l.length;
            this.slope = l.slope;
        }

        public Point GetEndPoint()
        {
            return posEnd;
        }

        public double GetLength()
        {
            UpdateLength();
            return length;
        }

        public double GetSlope()
        {
            // Slope is rise over run and is recomputed on each call; for a vertical segment the
            // double division gives infinity, or NaN when both points coincide.
            this.slope = (this.posEnd.Y - this.posStart.Y) / (this.posEnd.X - this.posStart.X);
            return slope;
        }

        public Point GetStartPoint()
        {
            return posStart;
        }

        private void UpdateLength()
        {
            this.length = GeomCommon.get_point2point_dis(this.posStart, this.posEnd);
        }

        /// <summary>
        /// Point is a value type, so X and Y are copied and the caller's point is not shared;
        /// length is refreshed by the next GetLength call.
        /// </summary>
        public void SetEndPoint(Point p)
        {
            this.posEnd.X = p.X;
            this.posEnd.Y = p.Y;
           
        }

        public void SetLine(GeomLine l)
        {
            this.posStart = l.GetStartPoint();
            this.posEnd = l.GetEndPoint();
            this.length = l.GetLength();
            this.slope = l.GetSlope();
        }

        public void SetStartPoint(Point posStart)
        {
            this.posStart.X = posStart.X;
            this.posStart.Y = posStart.Y;
        }
      
    }
}
