/*
 * Classifies a closed figure made of stroke lines into a GEOMSHAPE_TYPE by line count, side
 * lengths and corner angles. The constructor copies the line list and runs set_type once, which
 * tries the predicates in a fixed order and keeps the first match, so the stored type does not
 * follow later edits to the lines. The static helpers measure angles and compare lengths across a
 * list, and reshape lines in place by snapping coordinates or reassigning endpoints from a point
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ValtaFen
{
    public class GeomShape
    {
        public enum GEOMSHAPE_TYPE
        {
            TRIANGLE = 0,
            EQUILATERAL_TRIANGLE = 1,
            ISOSCELES_TRIANGLE = 2,
            QUADRILATERAL = 3,
            SQUARE = 4,
            RECTANGLE = 5,
            RHOMBUS = 6,
            PARALLELOGRAM = 7,
            ISOSCELES_TRAPEZOID = 8,
            RIGHT_TRAPEZOID = 9,
            POLYGON = 10,
            REGULAR_POLYGON = 11,
            CIRCLE = 12,
            ELLIPSE = 13,
            OTHER = 14
        }

        

        /// <summary>
        /// Length tolerance: equal_line and is_isosceles_triangle treat it as a percentage of a
        /// reference length, while is_parallelogram and is_rectangle compare raw length differences
        /// against it.
        /// </summary>
        private const double MIN_THRED_EQUAL_LONG = 30;
        /// <summary>
        /// Tolerance for two corner angles to count as matching in is_isosceles_trapezoid.
        /// </summary>
        private const double MAX_THRED_IS_TP_ANGLE = 15;
        /// <summary>
        /// Tolerance for an angle being near 90, or a direction difference being near 180.
        /// </summary>
        private const double MAX_THRED_ANGLE_RANGE = 10;
        /// <summary>
        /// Per-axis distance that adjust_point_coord uses to decide whether two points are close on
        /// one axis.
        /// </summary>
        private const double MAX_THRED_EQUAL_COORD = 30;

        private List<GeomStrokeLine> m_lines;
        private GEOMSHAPE_TYPE m_type;

        private GeomShape()
        {
           m_lines = new List<GeomStrokeLine>();
           m_type = GEOMSHAPE_TYPE.OTHER;
        }

        public GeomShape(List<GeomStrokeLine> lines)
        {
            // The list is copied, so later changes to the caller's list do not change this shape,
            // though the line objects themselves are shared.
            m_lines = new List<GeomStrokeLine>(lines);
            set_type();
            Console.WriteLine("GeomShape type: {0}", m_type.ToString());
        }

        /// <summary>
        /// Rewrites the lines as a chain through the points: line i runs from points[i] to
        /// points[i+1], so n lines need exactly n+1 points, for example 3 lines and 4 points. Any
        /// other count leaves the lines untouched and returns false.
        /// </summary>
        public static bool adjust_figure_by_order(List<GeomStrokeLine> figure, List<Point> points)
        {
	        bool ret;	
	        if ((figure.Count + 1) == points.Count)
	        {
		        int count = figure.Count;
                for (int i = 0; i < count; ++i)
		        {
			        figure[i].SetStartPoint(points[i]);
                    figure[i].SetEndPoint(points[i + 1]);
		        }
		        ret = true;
	        }
	        else
	        {
		        ret = false;
	        }
	        return ret;
        }

        /// <summary>
        /// Snaps p2 onto one axis of p1 when the points are close on that axis but far on the
        /// other. With p1 (0,0) and p2 (10,100), deltaX 10 is within 30 and deltaY 100 is not, so
        /// p2.X becomes 0 and true is returned; if both deltas are within 30 or both exceed it, p2
        /// is unchanged and false is returned.
        /// </summary>
        public static bool adjust_point_coord(Point p1, ref Point p2)
        {
	        bool ret;	
	        double deltaX = Math.Abs(p1.X - p2.X);
	        double deltaY = Math.Abs(p1.Y - p2.Y);
	        if (!((deltaX > MAX_THRED_EQUAL_COORD) || (deltaY <= MAX_THRED_EQUAL_COORD)))
	        {
		        p2.X = p1.X;
		        ret = true;
	        }
	        else if ((deltaX <= MAX_THRED_EQUAL_COORD) || (deltaY > MAX_THRED_EQUAL_COORD))
	        {
		        ret = false;
	        }
	        else
	        {
		        p2.Y = p1.Y;
		        ret = true;
	        }
	        return ret;
        }

        /// <summary>
        /// Only a four-line figure already classified as RECTANGLE is straightened; other counts
        /// and types are left as they are.
        /// </summary>
        public static void adjust_quadrangle(List<GeomStrokeLine> lines, GEOMSHAPE_TYPE type)
        {
	        if ((lines.Count == 4) && (type == GEOMSHAPE_TYPE.RECTANGLE))
	        {
		        force_adjust_point_coord(lines);
	        }
        }

        public static void adjust_triangle(Point p1, Point p2, Point p3, GEOMSHAPE_TYPE type)
        {
            if (type != GEOMSHAPE_TYPE.EQUILATERAL_TRIANGLE)
	        {
		
	        }
        }

        /// <summary>
        /// Converts radians to degrees, for example Math.PI / 2 gives 90.
        /// </summary>
        public static double arc_to_angle(double arc)
        {
	        return (arc * 180.0 / Math.PI);
        }

        /// <summary>
        /// Each line's length is compared with its own and every later line's length, using 30
        /// percent of the earlier line as tolerance. For lengths 100, 120, 125 the first pass
        /// allows 30 and the second 36, so all match and the result is true. Lists of zero or one
        /// line return true.
        /// </summary>
        public static bool equal_line(List<GeomStrokeLine> lines)
        {
	        bool isEqual = true;	
	        int size = lines.Count;
	        for (int i = 0; i < size - 1; i++)
	        {
		        double dis = lines[i].GetLength();
                int j =  i;
		        while (j < size)
		        {
                    if (Math.Abs(dis - lines[j].GetLength()) <= MIN_THRED_EQUAL_LONG * dis / 100)
			        {
				        j++;
			        }
			        else
			        {
				        isEqual = false;
				        break;
			        }
		        }
		
	        }
	        return isEqual;
        }

        /// <summary>
        /// Straightens each line's start point against the previous line's start, in list order so
        /// each step uses the already adjusted predecessor. If the offset is mostly vertical, X is
        /// copied, otherwise Y is: from (0,0) to (5,100), deltaX 5 is not above 100, so the start
        /// becomes (0,100). End points are not changed.
        /// </summary>
        public static void force_adjust_point_coord(List<GeomStrokeLine> lines)
        {
	        int count = lines.Count;
	        for (int i = 1; i < count; ++i)
	        {
                double x1 = lines[i - 1].GetStartPoint().X;
                double y1 = lines[i - 1].GetStartPoint().Y;
                double x2 = lines[i].GetStartPoint().X;
                double y2 = lines[i].GetStartPoint().Y;
                double deltaX = Math.Abs(x1 - x2);
                double deltaY = Math.Abs(y1 - y2);
		        if (deltaX <= deltaY)
		        {
			        lines[i].SetStartPoint(new Point(x1, y2));
		        }
		        else if (deltaX > deltaY)
		        {
			        lines[i].SetStartPoint(new Point(x2, y1));
		        }
	        }
        }

        /// <summary>
        /// Returns the angle at cen between the rays to first and second, as Math.Acos of the dot
        /// product over the product of the ray lengths, so the result lies between 0 and pi
        /// radians. If either ray has zero length it returns -1, which arc_to_angle turns into
        /// about -57.3.
        /// </summary>
        public static double get_include_angle(Point first, Point cen, Point second)
        {
	        double m, n, a, b, c, d;
	        a = first.X - cen.X;
	        b = first.Y - cen.Y;
	        c = second.X - cen.X;
	        d = second.Y - cen.Y;
	        m = (first.X - cen.X) * (second.X - cen.X) + (first.Y - cen.Y) * (second.Y - cen.Y);
	        n = Math.Sqrt(a * a + b * b) * Math.Sqrt(c * c + d * d);
	        double ret;
	        if (n != 0)
	        {
		        ret = Math.Acos(m / n);
	        }
	        else
	        {
		        ret = -1;
	        }
	        return ret;
        }

        public static Point get_mid_point(Point p1, Point p2)
        {
	        return new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
        }

        public GEOMSHAPE_TYPE get_type()
        {
	        return m_type;
        }

        public bool is_circle()
        {
	        return false;
        }

        public bool is_ellipse()
        {
	        return false;
        }

        public bool is_equilateral_triangle()
        {
	        bool ret;	
	        if (!is_triangle() || (!equal_line(m_lines)))
	        {
		        ret =  false;
	        }
	        else
	        {
				        ret = true;
	        }
	        return ret;
        }

        /// <summary>
        /// Compares the four corner angles from GeomCommon.get_include_angle in adjacent pairs. It
        /// returns true at once when corners 0 and 1 match, corners 2 and 3 match, each within 15,
        /// and corner 0 is not within 10 of 90; otherwise corners 0 with 3 and 1 with 2 must match
        /// under the same 90 exclusion. It expects four lines and logs each angle to the console.
        /// </summary>
        public bool is_isosceles_trapezoid()
        {
	        bool ret;
	        double angle0 = GeomCommon.get_include_angle(this.m_lines[0].GetEndPoint(), this.m_lines[0].GetStartPoint(), this.m_lines[3].GetStartPoint());
	        double angle1 = GeomCommon.get_include_angle(this.m_lines[0].GetStartPoint(), this.m_lines[0].GetEndPoint(), this.m_lines[1].GetEndPoint());
	        double angle2 = GeomCommon.get_include_angle(this.m_lines[1].GetStartPoint(), this.m_lines[1].GetEndPoint(), this.m_lines[2].GetEndPoint());
	        double angle3 = GeomCommon.get_include_angle(this.m_lines[2].GetStartPoint(), this.m_lines[2].GetEndPoint(), this.m_lines[3].GetEndPoint());
	        Console.WriteLine("angle0:" + angle0);
	        Console.WriteLine("angle1:" + angle1);
	        Console.WriteLine("angle2:" + angle2);
	        Console.WriteLine("angle3:" + angle3);	
	        if (
		        (Math.Abs(angle0 - angle1) > MAX_THRED_IS_TP_ANGLE) ||
		        (Math.Abs(angle2 - angle3) > MAX_THRED_IS_TP_ANGLE) ||
		        (Math.Abs(angle0 - 90) <= MAX_THRED_ANGLE_RANGE)
			        )
	        {
		        if (
			        (Math.Abs(angle0 - angle3) <= MAX_THRED_IS_TP_ANGLE) &&
			        (Math.Abs(angle1 - angle2) <= MAX_THRED_IS_TP_ANGLE) &&
			        !(Math.Abs(angle0 - 90) <= MAX_THRED_ANGLE_RANGE)
			        )
		        {
			        ret =  true;
		        }
		        else
		        {
			        ret = false;
		        }
	        }
	        else
	        {
		        ret = true;
	        }
	        return ret;
        }

        /// <summary>
        /// True when exactly one pair of the three sides matches within 30 percent of side 0. For
        /// sides 100, 100, 150 the tolerance is 30; sides 0 and 1 differ by 0 and the other pairs
        /// by 50, so the first test returns true. If two pairs match but the third does not, none
        /// of the tests pass and the result is false.
        /// </summary>
        public bool is_isosceles_triangle()
        {
	        bool isTriangle = is_triangle();	
	
	        if (isTriangle)
	        {
		        double distance0 = m_lines[0].GetLength();
		        double distance1 = m_lines[1].GetLength();
		        double distance2 = m_lines[2].GetLength();
		
                if (!((Math.Abs(distance0 - distance1) > MIN_THRED_EQUAL_LONG * distance0 / 100)
                    || (Math.Abs(distance0 - distance2) <= MIN_THRED_EQUAL_LONG * distance0 / 100)
                    || (Math.Abs(distance1 - distance2) <= MIN_THRED_EQUAL_LONG * distance0 / 100)))
                {
                    return true;
                }
                else if (!((Math.Abs(distance0 - distance1) <= MIN_THRED_EQUAL_LONG * distance0 / 100)
                    || (Math.Abs(distance0 - distance2) <= MIN_THRED_EQUAL_LONG * distance0 / 100)
                    || (Math.Abs(distance1 - distance2) > MIN_THRED_EQUAL_LONG * distance0 / 100)))
                {
                    return true;
                }
                else if ((Math.Abs(distance0 - distance1) > MIN_THRED_EQUAL_LONG * distance0 / 100)
                    && (Math.Abs(distance0 - distance2) <= MIN_THRED_EQUAL_LONG * distance0 / 100)
                    && (Math.Abs(distance1 - distance2) > MIN_THRED_EQUAL_LONG * distance0 / 100))
                {
                    return true;
                } 
	        }	
	        return false;
        }

        public bool is_parallelogram()
        {
	        double angle = arc_to_angle(get_include_angle(m_lines[0].GetStartPoint(), m_lines[0].GetEndPoint(), m_lines[1].GetEndPoint()));
	
	        if (is_quadrangle(m_lines)
				        && !(Math.Abs(angle - 90) <= MAX_THRED_ANGLE_RANGE) 
				        && ((Math.Abs(m_lines[0].GetLength() - m_lines[2].GetLength()) <= MIN_THRED_EQUAL_LONG) && (Math.Abs(m_lines[1].GetLength() - m_lines[3].GetLength()) <= MIN_THRED_EQUAL_LONG)))
	        {
		        return true;
	        }
	        return false;
        }

        public bool is_polygon()
        {
	        if (m_lines.Count > 4)
	        {
		        return true;
	        }
	        return false;
        }

        public static bool is_quadrangle(List<GeomStrokeLine> lines)
        {
	        if (lines.Count == 4)
	        {
		        return true;
	        }
	        return false;
        }

        /// <summary>
        /// Each corner is measured at the end of a line, between its start and the next line's end,
        /// and all four must be within 10 degrees of 90. Sides 0 and 1 must also differ by more
        /// than 30 units, as in a 200 by 100 figure, which keeps near-squares out.
        /// </summary>
        public static bool is_rectangle(List<GeomStrokeLine> lines)
        {
	        if (is_quadrangle(lines))
	        {
		        double angle0 = arc_to_angle(get_include_angle(lines[0].GetStartPoint(), lines[0].GetEndPoint(), lines[1].GetEndPoint()));
		        double angle1 = arc_to_angle(get_include_angle(lines[1].GetStartPoint(), lines[1].GetEndPoint(), lines[2].GetEndPoint()));
		        double angle2 = arc_to_angle(get_include_angle(lines[2].GetStartPoint(), lines[2].GetEndPoint(), lines[3].GetEndPoint()));
		        double angle3 = arc_to_angle(get_include_angle(lines[3].GetStartPoint(), lines[3].GetEndPoint(), lines[0].GetEndPoint()));
		
		        if ((Math.Abs(angle0 - 90) <= MAX_THRED_ANGLE_RANGE)
			        && (Math.Abs(angle1 - 90) <= MAX_THRED_ANGLE_RANGE)
			        && (Math.Abs(angle2 - 90) <= MAX_THRED_ANGLE_RANGE)
                    && (Math.Abs(angle3 - 90) <= MAX_THRED_ANGLE_RANGE)
                    && (Math.Abs(lines[0].GetLength() - lines[1].GetLength()) > MIN_THRED_EQUAL_LONG))
		        {
			        return true;
		        }
	        }
	        return false;
        }

        public bool is_regular_polygon()
        {
	        if (is_polygon() && (equal_line(m_lines)))
	        {
		        return true;
	        }
	        return false;
        }

        /// <summary>
        /// Four sides of similar length by equal_line whose first corner is more than 10 degrees
        /// from 90; near-right corners are left to is_square, which set_type tries first.
        /// </summary>
        public bool is_rhombus()
        {
	        double angle = arc_to_angle(get_include_angle(m_lines[0].GetStartPoint(), m_lines[0].GetEndPoint(), m_lines[1].GetEndPoint()));
	
	        if (is_quadrangle(m_lines) && (equal_line(m_lines)) && !(Math.Abs(angle - 90) <= MAX_THRED_ANGLE_RANGE))
	        {
		        return true;
	        }
	        return false;
        }

        /// <summary>
        /// Needs at least one corner within 10 degrees of 90, then exactly one pair of opposite
        /// sides, 0 and 2 or 1 and 3, whose GeomCommon.get_angle values differ by 180 within 10. If
        /// both pairs pass or neither does, the result is false.
        /// </summary>
        public bool is_right_trapezoid()
        {
	        double angle0 = arc_to_angle(get_include_angle(m_lines[0].GetStartPoint(), m_lines[0].GetEndPoint(), m_lines[1].GetEndPoint()));
	        double angle1 = arc_to_angle(get_include_angle(m_lines[1].GetStartPoint(), m_lines[1].GetEndPoint(), m_lines[2].GetEndPoint()));
	        double angle2 = arc_to_angle(get_include_angle(m_lines[2].GetStartPoint(), m_lines[2].GetEndPoint(), m_lines[3].GetEndPoint()));
	        double angle3 = arc_to_angle(get_include_angle(m_lines[3].GetStartPoint(), m_lines[3].GetEndPoint(), m_lines[0].GetEndPoint()));
	
	        if ((Math.Abs(angle0 - 90) <= MAX_THRED_ANGLE_RANGE)
		        || (Math.Abs(angle1 - 90) <= MAX_THRED_ANGLE_RANGE)
		        || (Math.Abs(angle2 - 90) <= MAX_THRED_ANGLE_RANGE)
		        || (Math.Abs(angle3 - 90) <= MAX_THRED_ANGLE_RANGE))
	        {
		        if ((Math.Abs(Math.Abs(GeomCommon.get_angle(m_lines[0]) - GeomCommon.get_angle(m_lines[2])) - 180) <= MAX_THRED_ANGLE_RANGE) 
			        && !(Math.Abs(Math.Abs(GeomCommon.get_angle(m_lines[1]) - GeomCommon.get_angle(m_lines[3])) - 180) <= MAX_THRED_ANGLE_RANGE))
		        {
			        return true;
		        }
		        else if (!(Math.Abs(Math.Abs(GeomCommon.get_angle(m_lines[0]) - GeomCommon.get_angle(m_lines[2])) - 180) <= MAX_THRED_ANGLE_RANGE) 
			        && (Math.Abs(Math.Abs(GeomCommon.get_angle(m_lines[1]) - GeomCommon.get_angle(m_lines[3])) - 180) <= MAX_THRED_ANGLE_RANGE))
		        {
			        return true;
		        }
	        }
	        return false;
        }

        /// <summary>
        /// First corner within 10 degrees of 90 plus four similar sides; as in is_parallelogram,
        /// the angle is taken before the count check.
        /// </summary>
        public static bool is_square(List<GeomStrokeLine> lines)
        {
	        double angle = arc_to_angle(get_include_angle(lines[0].GetStartPoint(), lines[0].GetEndPoint(), lines[1].GetEndPoint()));
	        if (is_quadrangle(lines) && equal_line(lines) && Math.Abs(angle - 90) <= MAX_THRED_ANGLE_RANGE)
	        {
		        return true;
	        }
	        return false;
        }

        public bool is_triangle()
        {
	        if (m_lines.Count == 3)
	        {
		        return true;
	        }
	        return false;
        }

        /// <summary>
        /// Branches on the line count and keeps the first predicate that holds, so the order
        /// settles overlaps: a figure passing is_square never reaches is_rectangle or is_rhombus.
        /// Counts of 0 and 2 become OTHER, and a single line also ends as OTHER since is_circle and
        /// is_ellipse return false.
        /// </summary>
        public void set_type()
        { 
	        if (m_lines.Count == 3)
	        {
		        if (is_equilateral_triangle())
		        {
			        m_type = GEOMSHAPE_TYPE.EQUILATERAL_TRIANGLE;
		        }
		        else if (is_isosceles_triangle())
		        {
			        m_type = GEOMSHAPE_TYPE.ISOSCELES_TRIANGLE;
		        }
		        else
		        {
			        m_type = GEOMSHAPE_TYPE.TRIANGLE;
		        }
	        }
	        else if (m_lines.Count > 4)
	        {
		        if (is_regular_polygon())
		        {
			        m_type = GEOMSHAPE_TYPE.REGULAR_POLYGON;
		        }
		        else
		        {
			        m_type = GEOMSHAPE_TYPE.POLYGON;
		        }
	        }
	        else if (m_lines.Count == 1)
	        {
		        if (is_circle())
		        {
			        m_type = GEOMSHAPE_TYPE.CIRCLE;
		        }
		        else if (is_ellipse())
		        {
			        m_type = GEOMSHAPE_TYPE.ELLIPSE;
		        }
		        else
		        {
			        m_type = GEOMSHAPE_TYPE.OTHER;
		        }
	        }
	        else if (m_lines.Count == 4)
	        {
		        if (is_square(m_lines))
		        {
			        m_type = GEOMSHAPE_TYPE.SQUARE;
		        }
		        else if (is_rectangle(m_lines))
		        {
			        m_type = GEOMSHAPE_TYPE.RECTANGLE;
		        }
		        else if (is_rhombus())
		        {
			        m_type = GEOMSHAPE_TYPE.RHOMBUS;
		        }
		        else if (is_parallelogram())
		        {
			        m_type = GEOMSHAPE_TYPE.PARALLELOGRAM;
		        }
		        else if (is_isosceles_trapezoid())
		        {
			        m_type = GEOMSHAPE_TYPE.ISOSCELES_TRAPEZOID;
		        }
		        else if (is_right_trapezoid())
		        {
			        m_type = GEOMSHAPE_TYPE.RIGHT_TRAPEZOID;
		        }
		        else
		        {
			        m_type = GEOMSHAPE_TYPE.QUADRILATERAL;
		        }
	        }
	        else
	        {
		        m_type = GEOMSHAPE_TYPE.OTHER;
	        }
        }  

    }
}
