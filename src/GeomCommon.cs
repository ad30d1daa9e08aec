/*
 * Recognises hand-drawn shapes from lists of stroke points and snaps them to regular geometry.
 * get_lines cuts a stroke into straight GeomStrokeLine sides at corners and links neighbouring
 * sides through their joined lists. find_figure and add_joined_line collect every side reachable
 * through those links. The two is_closed overloads test whether the sides form a closed loop of
 * three to eight sides, and figure_correction then rewrites the vertex list in place. getArrow,
 * getLine, judge_circle and judge_ellipse each test one other shape on raw points. The only
 * mutable shared state is the static ID counter, which get_id advances under a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ValtaFen
{
    /// <summary>
    /// Every member except get_figure and the constructor is static, so most callers use it without
    /// an instance.
    /// </summary>
    public class GeomCommon
    {
        /*
         * 相邻边夹角最小角度
         */
        public const double MIN_ANGLE_INFLECTION = 40;
        /*
         * 相邻边夹角最大角度
         */
        public const double MAX_ANGLE_INFLECTION = 90;
        /*
         * 相邻边最大角度内重新判定图形边是否相交
         */
        public const double MAX_ANGLE_REJUDGE_INFLECTION = 10;
        /*
         * 可连接线间最大距离
         */
        public const double MAX_DIS_JOINED_LINES = 40;
        /*
         * 最小线长度
         */
        public const double MIN_LENGTH_OF_LINE = 30;
        /*
         * 最小线长度和线总段长度比
         */
        public const double MIN_LENGTH_RATE_OF_LINE = 30;
        /*
         * 同线间最小夹角角度
         */
        public const double MIN_ANGLE_SAME_LINE = 20;
        /*
         * 同线间最大夹角角度
         */
        public const double MAX_ANGLE_SAME_LINE = 25;
        
        /*
         * 点到中心最大距离
         */
        public const double MAX_POINT_TO_CENTER_DIS = 20;
        /*
         * 椭圆点到中心最大距离
         */
        public const double MAX_POINT_TO_CENTER_DIS_ELLIPSE = 10;
        /*
         * 最小等边长度阈值
         */
        public const double MIN_THRED_EQUAL_LONG_RATE = 20;
        /// <summary>
        /// Next value handed out by get_id; it is read and advanced only inside the lock on LOCK.
        /// </summary>
        private static int ID = 0;
        /// <summary>
        /// Guards ID so that concurrent get_id calls never return the same number.
        /// </summary>
        private static object LOCK = new Object();

        /// <summary>
        /// Minimum length for a straight line or an arrow shaft, and the divisor that turns
        /// MIN_LENGTH_OF_LINE and MAX_DIS_JOINED_LINES into ratios (30/100 and 40/100) in get_lines
        /// and is_closed.
        /// </summary>
        public const double MIN_LINE_LENGTH = 100;

        /// <summary>
        /// Largest distance any point may lie from the fitted line in getLine before the stroke
        /// stops counting as straight.
        /// </summary>
        public const double MAX_POINT_LINE_DIS = 10;

        /// <summary>
        /// Largest distance, in the same units as the points, from the arrow's corner point to the
        /// last point of the stroke.
        /// </summary>
        public const int MAX_ARROW_LENGTH = 130;

        public GeomCommon()
        {

        }

        /// <summary>
        /// Depth-first walk over joined links that appends each line not yet in figure, compared by
        /// id. A line is added before its own links are followed, so cycles of mutually joined
        /// lines end. The starting line itself is not added here.
        /// </summary>
        public static void add_joined_line(List<GeomStrokeLine> figure, GeomStrokeLine line)
        {
            List<GeomStrokeLine> joined_lines = line.get_joined_lines();
            for (int i = 0; i < joined_lines.Count; i++)
            {
                if (!is_list_contains_line(figure, joined_lines[i]))
                {
                    figure.Add(joined_lines[i]);
                    add_joined_line(figure, joined_lines[i]);
                }
            }
        }

        /// <summary>
        /// points must be a closed vertex list whose last point repeats the first, as is_closed
        /// builds it, so Count-1 is the number of sides. Vertices are replaced in place. The
        /// repeated closing point is never rewritten, so only corrections that keep points[0] fixed
        /// keep the loop closed.
        /// </summary>
        public static void figure_correction(List<Point> points)
        {
            int size = points.Count-1;
            List<GeomStrokeLine> lines = new List<GeomStrokeLine>();
            // Side i runs from points[i] to points[i+1]; for a triangle, lines[2] runs from
            // points[2] back to the closing copy of points[0].
            for(int i=0; i<points.Count-1; i++)
            {
                GeomStrokeLine gsl = new GeomStrokeLine();
                gsl.SetStartPoint(points[i]);
                gsl.SetEndPoint(points[i+1]);
                lines.Add(gsl);
            }
            GeomShape gs = new GeomShape(lines);
            // 判断为三角形时，矫正图形
            switch (size)
            {
                case 3:
                    // 假如是等边三角形
                    if (gs.is_equilateral_triangle())
                    {
                        Console.WriteLine("图形为等边三角形！");
                        // Rotating points[0] about points[1] by +60 or -60 degrees gives the two
                        // possible third corners of an equilateral triangle on side 0. The
                        // candidate nearer the drawn points[2] is kept.
                        Point p1 = get_rotate_vector(points[0],points[1],60);
                        Point p2 = get_rotate_vector(points[0],points[1],300);
                        if (get_point2point_dis(points[2],p1) < get_point2point_dis(points[2],p2))
                        {
                            points[2] = p1;
                        }
                        else
                        {
                            points[2] = p2;
                        }
                    }
                    // 假如是等腰三角形
                    else if (gs.is_isosceles_triangle())
                    {
                        Console.WriteLine("图形为等腰三角形！");
                        // Differences between each pair of side lengths; the smallest picks the
                        // two sides treated as equal. Index 0 pairs sides p0p1 and p1p2, index 1
                        // pairs p0p1 and p2p0, index 2 pairs p1p2 and p2p0.
                        double[] length_diff = { Math.Abs(lines[0].GetLength() - lines[1].GetLength()),
                                                       Math.Abs(lines[0].GetLength() - lines[2].GetLength()),
                                                       Math.Abs(lines[1].GetLength() - lines[2].GetLength())};
                        double min_diff = length_diff[0];
                        for (int i = 1; i < 3; i++)
                        {
                            if (length_diff[i] < min_diff)
                            {
                                min_diff = length_diff[i];
                            }
                        }
                        double angle = 0;
                        Point p1;
                        Point p2;
                        // Equality with the stored values picks the branch. When two differences
                        // tie, the earlier branch wins.
                        if (min_diff == length_diff[0])
                        {
                            // Equal sides meet at points[1]. Rotating points[0] about points[1] by
                            // the measured apex angle puts the new points[2] at the same distance
                            // from points[1] as points[0]. The turn direction whose result is
                            // closer to the drawn points[2] is kept.
                            angle = get_include_angle(points[0], points[1], points[2]);
                            p1 = get_rotate_vector(points[0], points[1], angle);
                            p2 = get_rotate_vector(points[0], points[1], 360 - angle);
                            if ((get_point2point_dis(p1, points[2]) - get_point2point_dis(p2, points[2])) >= 0)
                            {
                                points[2] = p2;
                            }
                            else
                            {
                                points[2] = p1;
                            }
                        }
                        else if (min_diff == length_diff[1])
                        {
                            // Equal sides meet at points[0], so points[1] is rotated about
                            // points[0] by the angle there to get the replacement points[2].
                            angle = get_include_angle(points[1], points[0], points[2]);
                            p1 = get_rotate_vector(points[1], points[0], angle);
                            p2 = get_rotate_vector(points[1], points[0], 360 - angle);
                            if ((get_point2point_dis(p1, points[2]) - get_point2point_dis(p2, points[2])) >= 0)
                            {
                                points[2] = p2;
                            }
                            else
                            {
                                points[2] = p1;
                            }
                        }
                        else if (min_diff == length_diff[2])
                        {
                            // Equal sides meet at points[2]. Here points[1] is the vertex that
                            // moves, rebuilt by rotating points[0] about points[2].
                            angle = get_include_angle(points[0], points[2], points[1]);
                            p1 = get_rotate_vector(points[0], points[2], angle);
                            p2 = get_rotate_vector(points[0], points[2], 360 - angle);
                            if ((get_point2point_dis(p1, points[1]) - get_point2point_dis(p2, points[1])) >= 0)
                            {
                                points[1] = p2;
                            }
                            else
                            {
                                points[1] = p1;
                            }
                        }
                    }
                    break;
                case 4:
                    {
                        // A square keeps side 0 and rebuilds points[2] and points[3] at a distance
                        // equal to side 0's length. A rectangle uses side 1's length as that
                        // distance.
                        if (GeomShape.is_square(lines))
                        {
                            get_translate_vector(points, lines[0].GetLength());
                            break;
                        }
                        if (GeomShape.is_rectangle(lines))
                        {
                            get_translate_vector(points, lines[1].GetLength());
                            break;
                        }
                        if (gs.is_rhombus())
                        {
                            // Angle at points[1]. Rotating points[0] about it gives a points[2]
                            // whose side matches side 0 in length, which a rhombus needs.
                            double angle = get_include_angle(points[0], points[1], points[2]);
                            Point p1 = get_rotate_vector(points[0], points[1], angle);
                            Point p2 = get_rotate_vector(points[0], points[1], 360 - angle);
                            if (get_point2point_dis(points[2], p1) >= get_point2point_dis(points[2], p2))
                            {
                                points[2] = p2;
                                // The last free corner comes from rotating points[1] about the new
                                // points[2], using 180 plus or minus the same angle to match the
                                // direction picked above.
                                points[3] = get_rotate_vector(points[1], points[2], 180 + angle);
                            }
                            else
                            {
                                points[2] = p1;
                                points[3] = get_rotate_vector(points[1], points[2], 180 - angle);
                            }
                            break;
                        }
                        // 判断是否为平行四边形
                        if (gs.is_parallelogram())
                        {
                            // Fourth vertex of a parallelogram: points[1] + (points[0]-points[1])
                            // + (points[2]-points[1]). For example, p0=(0,0), p1=(10,0), p2=(15,5)
                            // gives p3=(5,5).
                            Point start = new Point(points[0].X - points[1].X, points[0].Y - points[1].Y);
                            Point end = new Point(points[2].X - points[1].X, points[2].Y - points[1].Y);
                            Point subtract = new Point(start.X + end.X, start.Y + end.Y);
                            points[3] = new Point(points[1].X + subtract.X, points[1].Y + subtract.Y);
                            break;
                        }
                        if (gs.is_isosceles_trapezoid())
                        {
                            Console.WriteLine("校正为等腰梯形！");
                            // build starts from the parallelogram fourth vertex, the same sum as
                            // in the branch above.
                            Point start = new Point(points[0].X - points[1].X, points[0].Y - points[1].Y);
                            Point end = new Point(points[2].X - points[1].X, points[2].Y - points[1].Y);
                            Point subtract = new Point(start.X + end.X, start.Y + end.Y);
                            Point build = new Point(points[1].X + subtract.X, points[1].Y + subtract.Y);
                            // Angles at points[0], points[1] and points[2], each measured between
                            // the two sides meeting there.
                            double angle0 = get_include_angle(points[1], points[0], points[3]);
                            double angle1 = get_include_angle(points[0], points[1], points[2]);
                            double angle2 = get_include_angle(points[1], points[2], points[3]);
                            Point inflection_point = new Point();
                            // Picks points[0] or points[2] when its angle is on the same side of
                            // 90 degrees as the angle at points[1]. If both qualify, points[2]
                            // wins because it is tested second.
                            if (angle1 > MAX_ANGLE_INFLECTION)
                            {
                                if (angle0 > MAX_ANGLE_INFLECTION)
                                {
                                    inflection_point = points[0];
                                }
                                if (angle2 > MAX_ANGLE_INFLECTION)
                                {
                                    inflection_point = points[2];
                                }
                            }
                            if (angle1 < MAX_ANGLE_INFLECTION)
                            {
                                if (angle0 < MAX_ANGLE_INFLECTION)
                                {
                                    inflection_point = points[0];
                                }
                                if (angle2 < MAX_ANGLE_INFLECTION)
                                {
                                    inflection_point = points[2];
                                }
                            }
                            // Rotating build about the chosen point by 180 minus or plus twice the
                            // angle at points[1] gives two candidates. The one nearer the drawn
                            // points[3] replaces it.
                            Point p1 = get_rotate_vector(build, inflection_point, 180 - 2 * angle1);
                            Point p2 = get_rotate_vector(build, inflection_point, 180 + 2 * angle1);
                            if (get_point2point_dis(points[3], p1) >= get_point2point_dis(points[3], p2))
                            {
                                points[3] = p2;
                            }
                            else
                            {
                                points[3] = p1;
                            }
                            break;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Starts from a copy of lines, so the caller's list is never changed. Any empty or null
        /// input returns just that copy.
        /// </summary>
        public static List<GeomStrokeLine> find_figure(List<GeomStrokeLine> lines, List<GeomStrokeLine> all_lines)
        {
            List<GeomStrokeLine> figure = new List<GeomStrokeLine>(lines);

            if (all_lines != null)
            {
                int lines_size = lines.Count;
                int all_lines_size = all_lines.Count;
                if (lines_size != 0 && all_lines_size != 0)
                {
                    for (int i = 0; i < lines_size; i++)
                    {
                        for(int j = 0; j < all_lines_size; j++)
                        {
                            // For each side of lines that is joined to some side of all_lines,
                            // everything reachable from that side's own links is added. Repeat
                            // matches add nothing new because add_joined_line skips ids already
                            // present.
                            if (lines[i].is_joined(all_lines[j]))
                                add_joined_line(figure, lines[i]);
                        }
                    }
                    return figure;
                }
                return figure;
            }
            return figure;
        }

        /**
         * 获取直线的角度
         * 
         */
        public static double get_angle(GeomStrokeLine l)
        {
            // Direction of the line from start to end in degrees, in the range -180 to 180.
            // Negative values mean the end has a smaller Y than the start.
            Point start = l.GetStartPoint(), end = l.GetEndPoint();
            double x = end.X - start.X,
                   y = end.Y - start.Y;
            // A zero-length line divides 0 by 0 on the next line, so the result is NaN.
            double angle_length = Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
            double angle_cos = x / angle_length;
            // Same as Math.Acos(angle_cos) * 180 / PI. For example, the vector (0,-5) gives
            // acos(0)=90, which the sign step turns into -90.
            double angle = 180 / (Math.PI / Math.Acos(angle_cos));
            if (y < 0)
                angle = -angle;
            else if (y == 0 && x < 0)
                angle = 180;
            return angle;
        }

        /**
         * 获取不在同一直线的三点的圆心坐标
         * px1,px2,px3顺时针或逆时针
         */
        private static Point get_circle_center_point(Point px1,Point px2,Point px3)
        {
            // Circumcentre of three points, found by solving the two perpendicular-bisector
            // equations a*x+b*y=r and l*x+k*y=p with Cramer's rule.
            Point out_point = new Point();
            double x1 = px1.X;
            double y1 = px1.Y;
            double x2 = px2.X;
            double y2 = px2.Y;
            double x3 = px3.X;
            double y3 = px3.Y;
            double a = 2 * (x2 - x1);
            double b = 2 * (y2 - y1);
            double r = x2 * x2 - x1 * x1 + y2 * y2 - y1 * y1;
            double l = 2 * (x3 - x2);
            double k = 2 * (y3 - y2);
            double p = x3 * x3 - x2 * x2 + y3 * y3 - y2 * y2;
            // Collinear points make both denominators zero, giving an infinite or NaN centre.
            // Example: (0,0), (2,0), (0,2) give a=4, b=0, r=4, l=-4, k=4, p=0, so the centre is
            // (1,1).
            double x = (r * k - p * b) / (a * k - l * b);
            double y = (l * r - p * a) / (l * b - k * a);
            out_point.X = x;
            out_point.Y = y;
            return out_point;
        }

        /// <summary>
        /// Joins consecutive points into sides, so n points give n-1 lines; fewer than two points
        /// give an empty list.
        /// </summary>
        public List<GeomStrokeLine> get_figure(List<Point> points)
        {
            List<GeomStrokeLine> lines = new List<GeomStrokeLine>();
            int size = points.Count;
            for (int i = 1; i < size; i++)
            {
                GeomStrokeLine l = new GeomStrokeLine(points[i - 1], points[i]);
                lines.Add(l);
            }
            return lines;
        }

        /// <summary>
        /// Sum of side lengths; an empty figure gives 0.
        /// </summary>
        public static double get_figure_perimeter(List<GeomStrokeLine> figure)
        {
            double length = 0;
            int num = figure.Count;

            for (int i = 0; i < num; i++)
            {
                length += figure[i].GetLength();
            }

            return length;
        }

        /// <summary>
        /// Orders the shared corners into a polyline, whichever way each side was drawn. A vertex is
        /// accepted within MAX_DIS_JOINED_LINES, and null is returned when a side does not touch the
        /// previous end. The figure needs at least two sides.
        /// </summary>
        public static List<Point>get_figure_points(List<GeomStrokeLine> figure)
        {
            // The result has size+1 points, and its first and last entries are the same closing
            // corner.
            List<Point> points = new List<Point>();
            int size = figure.Count;
            Point p;
            // The corner shared by sides 0 and 1 becomes points[1]. The free end of side 0 is a
            // placeholder at points[0], and the far end of side 1 follows. Side 0's start is
            // tested before its end.
            if (intersect_point(figure[0].GetStartPoint(), figure[1].GetStartPoint()))
            {
                points.Add(figure[0].GetEndPoint());
                points.Add(figure[0].GetStartPoint());
                points.Add(figure[1].GetEndPoint());
            }
            else if (intersect_point(figure[0].GetStartPoint(), figure[1].GetEndPoint()))
            {
                points.Add(figure[0].GetEndPoint());
                points.Add(figure[0].GetStartPoint());
                points.Add(figure[1].GetStartPoint());
            }
            else if (intersect_point(figure[0].GetEndPoint(), figure[1].GetStartPoint()))
            {
                points.Add(figure[0].GetStartPoint());
                points.Add(figure[0].GetEndPoint());
                points.Add(figure[1].GetEndPoint());
            }
            else if (intersect_point(figure[0].GetEndPoint(), figure[1].GetEndPoint()))
            {
                points.Add(figure[0].GetStartPoint());
                points.Add(figure[0].GetEndPoint());
                points.Add(figure[1].GetStartPoint());
            }
            else
            {
                return null;
            }
            // Sides 2 to size-2 must each touch the latest point at either end; their other end is
            // appended. With two sides this loop is skipped.
            for (int i = 2; i < size - 1; i++)
            {
                if (intersect_point(points.Last(), figure[i].GetStartPoint()))
                {
                    points.Add(figure[i].GetEndPoint());
                }
                else if (intersect_point(points.Last(), figure[i].GetEndPoint()))
                {
                    points.Add(figure[i].GetStartPoint());
                }
                else
                {
                    return null;
                }
            }
            // The last side's far end overwrites the placeholder at points[0] and is appended too,
            // closing the polyline.
            if (intersect_point(points.Last(), figure[size - 1].GetStartPoint()))
            {
                p = figure[size - 1].GetEndPoint();
                points[0] = new Point(p.X,p.Y);
                points.Add(p);
                return points;
            }
            else if (intersect_point(points.Last(), figure[size - 1].GetEndPoint()))
            {
                p = figure[size - 1].GetStartPoint();
                points[0] = new Point(p.X, p.Y);
                points.Add(p);
                return points;
            }
            else
            {
                return null;
            }
        }

        /**
         * 产生ID
         */
        public static int get_id()
        {
            // Post-increment inside the lock, so ids start at 0 and each call gets the next unused
            // value.
            int id;
            lock(LOCK)
            {
                id = ID++;
            }
            return id;
        }
        /**
         * 计算具公共边p2的两个直线的夹角
         */
        public static double get_include_angle(Point p1, Point p2, Point p3)
        {
            // Angle at p2 between the arms p2-p1 and p2-p3, in degrees from 0 to 180, via the dot
            // product. A straight run through p2 gives 180.
            double angle = 0;
            double length1 = get_point2point_dis(p1,p2);
            double length2 = get_point2point_dis(p2,p3);
            // If either arm has zero length the angle stays 0, which avoids dividing by zero.
            if(length1>0 && length2 >0)
                angle = Math.Acos(((p1.X-p2.X)*(p3.X-p2.X)+(p1.Y-p2.Y)*(p3.Y-p2.Y)) / (length1 * length2)) /Math.PI*180;
            return angle;
        }

        /// <summary>
        /// Combines the angles at p2 and at p3 to compare the direction of p1p2 with p3p4 across
        /// the link p2p3.
        /// </summary>
        public static double get_include_angle(Point p1,Point p2,Point p3, Point p4)
        {
            double include_angle1 = get_include_angle(p1, p2, p3);
            double include_angle2 = get_include_angle(p2, p3, p4);

            // Example: p1=(0,0), p2=(10,0), p3=(20,0), p4=(30,0) gives 180+180-180=180. Moving p4
            // to (20,10) makes the angle at p3 90, so the result is 90.
            return (include_angle1+include_angle2-180) ;
        }

        /// <summary>
        /// Orders the endpoints of the two lines so that their closest pair becomes the middle
        /// points of the four-point form. A line that goes straight on from the other then gives
        /// about 180.
        /// </summary>
        public static double get_include_angle(GeomLine l1,GeomLine l2)
        {
            // dis0..dis3 cover the four endpoint pairings: start-start, start-end, end-start and
            // end-end.
            double dis0 = get_point2point_dis(l1.GetStartPoint(), l2.GetStartPoint());
            double dis1 = get_point2point_dis(l1.GetStartPoint(), l2.GetEndPoint());
            double dis2 = get_point2point_dis(l1.GetEndPoint(), l2.GetStartPoint());
            double dis3 = get_point2point_dis(l1.GetEndPoint(), l2.GetEndPoint());

            // Strict comparisons mean a tie keeps the earlier pairing.
            double min_dis = dis0;
            int nearest = 0;
            if (min_dis > dis1)
            {
                min_dis = dis1;
                nearest = 1;
            }
            if (min_dis > dis2)
            {
                min_dis = dis2;
                nearest = 2;
            }
            if (min_dis > dis3)
            {
                min_dis = dis3;
                nearest = 3;
            }
            double angle = 0;
            switch (nearest)
            {
                case 0:
                    angle = GeomCommon.get_include_angle(l1.GetEndPoint(), l1.GetStartPoint(), l2.GetStartPoint(), l2.GetEndPoint());
                    break;
                case 1:
                    angle = GeomCommon.get_include_angle(l1.GetEndPoint(), l1.GetStartPoint(), l2.GetEndPoint(), l2.GetStartPoint());
                    break;
                case 2:
                    angle = GeomCommon.get_include_angle(l1.GetStartPoint(), l1.GetEndPoint(), l2.GetStartPoint(), l2.GetEndPoint());
                    break;
                case 3:
                    angle = GeomCommon.get_include_angle(l1.GetStartPoint(), l1.GetEndPoint(), l2.GetEndPoint(), l2.GetStartPoint());
                    break;
            }

            return angle;
        }

        public static void get_line_from_points(List<Point> points)
        {
            
        }
        /*
         * 根据笔迹获取线段
         */
        public static List<GeomStrokeLine> get_lines(List<Point> points)
        {
            // Cuts one stroke into straight sides. Each new side is linked both ways with the side
            // before it through add_joined_line. Returns null for three or fewer points.
            List<GeomStrokeLine> lines = new List<GeomStrokeLine>();
            int size = points.Count;
            if (size <= 3) return null;

            // 定义拐点区
            GeomStrokeLine line_first = new GeomStrokeLine();
            line_first.SetStartPoint(points[0]);
            bool isInflectionArea = false;
            // 长度阈值，当判断拐点只是在阈值范围内存在，则判断不为拐点
            double thred_length = size * MIN_LENGTH_OF_LINE / MIN_LINE_LENGTH;
            // Outside an inflection area the current side grows to points[i-1] and points[i] is
            // classified. Flag 0 is a corner, flag 2 a possible corner checked again with the next
            // point, and flag 1 just continues.
            for (int i = 2; i < size; i++)
            {
                if (!isInflectionArea)
                {
                    line_first.SetEndPoint(points[i - 1]);
                    int flag = is_inflection(line_first, points[i]);
                    if (flag == 0)
                    {

                        // A corner found before the side reaches thred_length is ignored. The side
                        // keeps its start and goes on growing.
                        if (line_first.GetLength() >= thred_length)
                        {
                            // 检查上一次的直线是否和这次的直线拥有同一条边
                            if (lines.Count == 0 || !same_line(line_first, lines.Last()))
                            {
                                lines.Add(line_first);
                            }
                            else
                            {
                                // When the new side runs on along the previous one, the previous
                                // side is stretched to the new end. The link made when the current
                                // side was created is dropped, and the current side is discarded.
                                lines.Last().SetEndPoint(line_first.GetEndPoint());
                                lines.Last().remove_joined_line(line_first);
                            }
                            // 第二条边起点和上一条起点相同
                            line_first = new GeomStrokeLine();
                            line_first.SetStartPoint(points[i - 1]);
                            lines.Last().add_joined_line(line_first);
                            line_first.add_joined_line(lines.Last());
                        }
                    }
                    else
                    {
                        // Flag 2 only marks the area. The end is already at points[i-1] and is
                        // left there so the next pass can test both following points.
                        if (flag == 2)
                        {
                            isInflectionArea = true;
                        }
                    }
                }
                else
                {
                    // Here the current side still ends at points[i-2], so points[i-1] and
                    // points[i] are both tested against it. A confirmed corner starts the next
                    // side at points[i-2].
                    if (is_inflection(line_first, points[i - 1], points[i]))
                    {
                        if (line_first.GetLength() >= thred_length)
                        {
                            // 检查上一次的直线是否和这次的直线拥有同一条边
                            if (lines.Count == 0 || !same_line(line_first, lines.Last()))
                            {
                                lines.Add(line_first);
                            }
                            else
                            {
                                lines.Last().SetEndPoint(line_first.GetEndPoint());
                                lines.Last().remove_joined_line(line_first);
                            }

                            line_first = new GeomStrokeLine();
                            line_first.SetStartPoint(points[i - 2]);
                            lines.Last().add_joined_line(line_first);
                            line_first.add_joined_line(lines.Last());
                        }
                    }
                    // The area lasts one point: whatever the result, the next pass goes back to
                    // the two-point test.
                    isInflectionArea = false;
                }
            }

            // The leftover piece is merged into the last side when it is shorter than
            // thred_length, or when its end still equals (0,0).
            bool merge_last_piece;
            if (line_first.GetLength() < thred_length)
                merge_last_piece = true;
            else
                merge_last_piece = line_first.GetEndPoint().Equals(new Point(0, 0));
            if (!merge_last_piece) lines.Add(line_first);
            else if (lines.Count != 0)
            {
                // Merging stretches the last side over the leftover piece and drops the link to
                // it. If no side was kept, an empty list is returned.
                lines.Last().SetEndPoint(line_first.GetEndPoint());
                lines.Last().remove_joined_line(line_first);
            }
            if (lines.Count >= 4) Console.WriteLine("wrong");
            return lines;
        }
        /*
         * 判断点到某个笔画的距离，若距离小于阈值，则可以连接，否则不可以
         */
        public static double get_point_shortest_distance(List<Point>points, Point point)
        {
            // Shortest distance from point to the first 20 points of the stroke. Strokes under 20
            // points return -1. An empty list throws ArgumentOutOfRangeException from the first
            // index, before the count check.
            double min_dis = get_point2point_dis(points[0], point);
            double dis;
            if (points.Count < 20)
                return -1;
            for (int i = 1; i < 20; i++)
            {
                dis = get_point2point_dis(points[i], point);
                if (dis < min_dis)
                {
                    min_dis = dis;
                }
            }
            return min_dis;
        }
        /*
         * 计算两点之间的距离
         */
        public static double get_point2point_dis(Point p1, Point p2) {
            // Euclidean distance.
            double x = p1.X - p2.X;
            double y = p1.Y - p2.Y;
            return Math.Sqrt(x*x + y*y);

        }
        /*
         * 得到两点之间的旋转指定夹角的向量
         * 
         */
        public static Point get_rotate_vector(Point p1,Point p2, double angle)
        {
            // Rotates p1 about p2 by angle degrees with the standard rotation matrix:
            // counter-clockwise in a y-up frame, clockwise on screen when y points down. Example:
            // (10,0) about (0,0) by 90 gives (0,10).
            Point p = new Point();
            // Same as angle*PI/180; an angle of 0 gives PI/infinity, which is 0.
            double radian = Math.PI / (180 / angle);
            double x = p1.X - p2.X ;
            double y = p1.Y - p2.Y ;
            p.X = x * Math.Cos(radian) - y * Math.Sin(radian) + p2.X;
            p.Y = y * Math.Cos(radian) + x * Math.Sin(radian) + p2.Y;
            return p;
        }
        /// <summary>
        /// Keeps the side points[0]-&gt;points[1] and rebuilds points[2] and points[3] at distance
        /// width, perpendicular to it, so the four corners form a rectangle. Lists of fewer than
        /// four points are left as they are.
        /// </summary>
        public static void get_translate_vector(List<Point> points, double width)
        {

            if (points.Count < 4) return;
            GeomStrokeLine l1 = new GeomStrokeLine(points[0],points[1]);
            // Direction of side 0 in radians. Its sine and cosine give the unit perpendicular
            // (sin, -cos) used for the offsets below.
            double radian = Math.PI / (180 / get_angle(l1));
            GeomStrokeLine l2 = new GeomStrokeLine();
            Point p1 = new Point();
            Point p2 = new Point();
            Point p3 = new Point();
            // Two candidates for points[2], one on each side of the base. Example: p0=(0,0),
            // p1=(10,0) and width w give (10,-w) and (10,w).
            p1.X = (l1.GetEndPoint().X + width * Math.Sin(radian));
            p1.Y = (l1.GetEndPoint().Y - width * Math.Cos(radian));
            p2.X = (l1.GetEndPoint().X - width * Math.Sin(radian));
            p2.Y = (l1.GetEndPoint().Y + width * Math.Cos(radian));
            // The candidate nearer the drawn points[2] wins. points[3] is offset from points[0] in
            // the same direction so the two new corners stay parallel to the base.
            if (get_point2point_dis(p1, points[2]) >= get_point2point_dis(p2, points[2]))
            {
                points[2] = p2;
                p3.X = (l1.GetStartPoint().X - width * Math.Sin(radian));
                p3.Y = (l1.GetStartPoint().Y + width * Math.Cos(radian));
                points[3] = p3;
            }
            else
            {
                points[2] = p1;
                p3.X = (l1.GetStartPoint().X + width * Math.Sin(radian));
                p3.Y = (l1.GetStartPoint().Y - width * Math.Cos(radian));
                points[3] = p3;
            }
        }
        /// <summary>
        /// Angle at B of triangle ABC in degrees, found with the law of cosines.
        /// </summary>
        private static double getAngle(Point A, Point B, Point C)
        {
            double angle;
            double a, b, c;
            a = Math.Sqrt(Math.Pow(B.X - A.X, 2) + Math.Pow(B.Y - A.Y, 2));
            b = Math.Sqrt(Math.Pow(C.X - B.X, 2) + Math.Pow(C.Y - B.Y, 2));
            c = Math.Sqrt(Math.Pow(C.X - A.X, 2) + Math.Pow(C.Y - A.Y, 2));
            // When A equals B, a is 0 and b equals c, so res is 0/0 = NaN. NaN fails the next
            // test, so the result is 0.
            double res = (a * a + b * b - c * c) / 2 / a / b;
            // Results outside -1..1 from rounding are clamped: 1 or more gives 0 and -1 or less
            // gives 180.
            if (res < 1)
            {
                angle = res > -1 ? Math.Acos(res) / Math.PI * 180 : 180;
            }
            else angle = 0;
            return angle;
        }

        /// <summary>
        /// Accepts a stroke with exactly one corner: a shaft at least MIN_LINE_LENGTH long, then a
        /// head stroke that turns back by at most 75 degrees. index returns the corner's position,
        /// and p1 and p2 return two wing points around it.
        /// </summary>
        public static bool getArrow(List<Point> points,out int index, out Point p1, out Point p2)
        {
            p1=new Point();
            p2=new Point();
            index = 0;
            int size = points.Count;
            if (size <= 3) return false;

            // 定义拐点区
            GeomStrokeLine line_first = new GeomStrokeLine();
            line_first.SetStartPoint(points[0]);
            bool isInflectionArea = false;
            // Counts accepted corners; a second one rejects the stroke at once.
            int inflection_count = 0;
            for (int i = 2; i < size; i++)
            {
                if (!isInflectionArea)
                {
                    // Corner detection is the same as in get_lines, but a side must reach the
                    // fixed MIN_LINE_LENGTH instead of a length scaled by point count.
                    line_first.SetEndPoint(points[i - 1]);
                    int flag = is_inflection(line_first, points[i]);
                    if (flag == 0)
                    {
                        // A corner before the shaft is 100 long rejects the stroke instead of
                        // being ignored as in get_lines.
                        if (line_first.GetLength() < MIN_LINE_LENGTH)
                        {
                            GalvorioMeetingCommLib.ModGlobalCtl.Log("小于直线最小长度范围内就有拐点，不为箭头", GalvorioMeetingCommLib.ModGlobalCtl.DebugLevelType.Important);
                            return false;
                        }
                        // Angle at the shaft end between the shaft and the next point. Above 75
                        // degrees the head does not turn back sharply enough.
                        if (get_include_angle(line_first.GetStartPoint(), line_first.GetEndPoint(), points[i]) > 75)
                        {
                            GalvorioMeetingCommLib.ModGlobalCtl.Log("拐点角度太大，不是箭头", GalvorioMeetingCommLib.ModGlobalCtl.DebugLevelType.Important);
                            return false;
                        }
                        // Corner index: points[i-1] in the two-point test, points[i-2] in the area
                        // test below.
                        index = i - 1;
                        inflection_count++;
                        // 第二条边起点和上一条起点相同，也可以考虑直接结束循环
                        if (inflection_count <= 1)
                        {
                            line_first = new GeomStrokeLine();
                            line_first.SetStartPoint(points[i - 1]);
                        }
                        else
                        {
                            GalvorioMeetingCommLib.ModGlobalCtl.Log("不止一个拐点，不是箭头", GalvorioMeetingCommLib.ModGlobalCtl.DebugLevelType.Important);
                            return false;
                        }

                    }
                    else
                    {
                        if (flag == 2)
                        {
                            isInflectionArea = true;
                        }
                    }
                }
                else
                {
                    // Second test for a possible corner, done with the shaft still ending at
                    // points[i-2]; the checks match the branch above.
                    if (is_inflection(line_first, points[i - 1], points[i]))
                    {
                        if (line_first.GetLength() < MIN_LINE_LENGTH)
                        {
                            GalvorioMeetingCommLib.ModGlobalCtl.Log("小于直线最小长度范围内就有拐点，不为箭头", GalvorioMeetingCommLib.ModGlobalCtl.DebugLevelType.Important);
                            return false;
                        }
                        if (get_include_angle(line_first.GetStartPoint(), line_first.GetEndPoint(), points[i - 1]) > 75)
                        {
                            GalvorioMeetingCommLib.ModGlobalCtl.Log("拐点角度太大，不是箭头", GalvorioMeetingCommLib.ModGlobalCtl.DebugLevelType.Important);
                            return false;
                        }
                        index = i - 2;
                        inflection_count++;
                        if (inflection_count <= 1)
                        {
                            line_first = new GeomStrokeLine();
                            line_first.SetStartPoint(points[i - 2]);
                        }
                        else
                        {
                            GalvorioMeetingCommLib.ModGlobalCtl.Log("不止一个拐点，不是箭头", GalvorioMeetingCommLib.ModGlobalCtl.DebugLevelType.Important);
                            return false;
                        }
                    }
                    isInflectionArea = false;
                }
            }
            //判断与最后一个点间距离是否在只能箭头最长长度内
            if (get_point2point_dis(points[index], points.Last()) <= MAX_ARROW_LENGTH)
            {
                // getArrowPoint runs before the final test, so p1 and p2 are filled in even when
                // the stroke is then rejected.
                getArrowPoint(points[0], points[index], out p1, out p2);
                // Rejects a stroke with no corner. In that case index is still 0, and the length
                // check above measured from points[0].
                if (inflection_count != 1 || index == 0)
                {
                    GalvorioMeetingCommLib.ModGlobalCtl.Log("不符合条件，不是箭头", GalvorioMeetingCommLib.ModGlobalCtl.DebugLevelType.Important);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                GalvorioMeetingCommLib.ModGlobalCtl.Log("箭头长度太长，不识别为箭头", GalvorioMeetingCommLib.ModGlobalCtl.DebugLevelType.Important);
                return false;
            }

        }
        /// <summary>
        /// Builds two wing points about 42.4 units from end (offsets of 30 on each axis), pointing
        /// back toward start at 45 degrees on each side of the shaft.
        /// </summary>
        private static void getArrowPoint(Point start, Point end, out Point p1, out Point p2)
        {
            // Angle at end between the direction to start and the +X axis, from 0 to 180.
            double angle = getAngle(start, end, new Point(end.X + 50, end.Y));
            // Only an exactly horizontal or exactly vertical shaft reaches the two special cases;
            // the wings are set directly on the side facing start.
            if (angle == 0)
            {
                if (end.X <= start.X)
                {
                    p1 = new Point(end.X + 30, end.Y - 30);
                    p2 = new Point(end.X + 30, end.Y + 30);
                }
                else
                {
                    p1 = new Point(end.X - 30, end.Y - 30);
                    p2 = new Point(end.X - 30, end.Y + 30);
                }
                return;
            }
            if (angle == 90)
            {
                if (end.Y <= start.Y)
                {
                    p1 = new Point(end.X - 30, end.Y + 30);
                    p2 = new Point(end.X + 30, end.Y + 30);
                }
                else
                {
                    p1 = new Point(end.X - 30, end.Y - 30);
                    p2 = new Point(end.X + 30, end.Y - 30);
                }
                return;
            }
            // Base wings face +X from end. When start has the larger Y they are first flipped 180
            // degrees and the angle is mirrored, then both are turned by the angle.
            p1 = new Point(end.X + 30, end.Y + 30);
            p2 = new Point(end.X + 30, end.Y - 30);
            if (start.Y > end.Y)
            {
                angle = 180 - angle;

                p1 = pointRotate(end, p1, 180);
                p2 = pointRotate(end, p2, 180);

            }
            p1 = pointRotate(end, p1, angle);
            p2 = pointRotate(end, p2, angle);
            return;
        }

        //思路：假设有三点A，B，C，分别做出AB、BC的垂直平分线，其交点即为圆心O，再由圆心到任一点的距离得到半径。

        //已知点ABC不在同一条直线，算出圆心坐标x，y。
        //同得到了公式（x-X）2+（y-Y）2=R2，
        //圆上任何一个点到圆心的距离都是半径R。

        //这里需要注意的是，要求ABC绕圆周顺时针或逆时针排列。

        private static double getCircleRadius(Point px1, Point px2, Point px3)
        {
            // Radius of the circle through three points: the same bisector solution as
            // get_circle_center_point, then the distance from the centre to px1. Example: (0,0),
            // (2,0), (0,2) give centre (1,1) and radius sqrt(2).
            double x1 = px1.X;
            double y1 = px1.Y;
            double x2 = px2.X;
            double y2 = px2.Y;
            double x3 = px3.X;
            double y3 = px3.Y;
            double a = 2 * (x2 - x1);
            double b = 2 * (y2 - y1);
            double c = x2 * x2 - x1 * x1 + y2 * y2 - y1 * y1;
            double d = 2 * (x3 - x2);
            double e = 2 * (y3 - y2);
            double f = x3 * x3 - x2 * x2 + y3 * y3 - y2 * y2;
            double x = (c * e - f * b) / (a * e - d * b);
            double y = (a * f - d * c) / (a * e - b * d);
            return Math.Sqrt((x - x1) * (x - x1) + (y - y1) * (y - y1));
        }

        /// <summary>
        /// Least-squares line fit. type 1 means horizontal (y=b), type 2 vertical (x=b), type 3
        /// sloped (y=k*x+b). Returns true only if every point lies within MAX_POINT_LINE_DIS of the
        /// fitted line.
        /// </summary>
        public static bool getLine(List<Point> points, out double k, out double b, out int type)
        {
            k = 0;
            b = 0;
            type = 0;
            //首末点间距离太小
            if (points.Count < 2) return false;
            // The first and last points must be at least 100 apart, so short or closed strokes are
            // rejected.
            if (get_point2point_dis(points[0], points.Last()) < MIN_LINE_LENGTH) return false;

            double sumX = 0, sumY = 0, avgX = 0, avgY = 0;
            double size = points.Count;
            foreach (var p in points)
            {
                sumX += p.X;
                sumY += p.Y;
            }
            avgX = sumX / size;
            avgY = sumY / size;
            double numerator = 0;
            double denominator = 0;
            foreach (var p in points)
            {
                numerator += (p.X - avgX) * (p.Y - avgY);
                denominator += (p.X - avgX) * (p.X - avgX);
            }
            // A zero denominator means all X values are equal, so the line is vertical through the
            // mean X. A zero numerator means a zero slope, so the line is horizontal through the
            // mean Y.
            if (denominator == 0)
            {
                b = avgX;
                type = 2;
            }
            else if (numerator == 0)
            {
                b = avgY;
                type = 1;
            }
            else
            {
                // Example: (0,0), (50,1), (100,0) give a numerator of 0, so the result is
                // horizontal at y=1/3. The largest deviation is 2/3, so the stroke is accepted.
                type = 3;
                k = numerator / denominator;
                b = avgY - k * avgX;
            }
            foreach (var p in points)
            {
                if (getPointToLineDis(p, k, b, type) > MAX_POINT_LINE_DIS)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Distance from p to the line described by getLine's k, b and type. Any type other than 1
        /// or 2 uses the sloped formula |k*x - y + b| / sqrt(k*k + 1).
        /// </summary>
        private static double getPointToLineDis(Point p, double k, double b, int type)
        {
            double dis;
            if (type == 1)
            {
                dis = Math.Abs(p.Y - b);
            }
            else if (type == 2)
            {
                dis = Math.Abs(p.X - b);
            }
            else
            {
                double x = k * p.X - p.Y + b;
                double y = k*k+1;
                dis = Math.Abs(x)/Math.Sqrt(y);
            }
            return dis;
        }

        /**
         * 判断 两个直线是否相交
         */
        public static bool have_intersect_point(ref GeomStrokeLine l1,ref GeomStrokeLine l2)
        {
            // True when any endpoint of l1 lies within 40% of l1's length of any endpoint of l2.
            // Only l1's length sets the limit, so swapping the arguments can change the result.
            // For example, a 100-long l1 allows 40.
            double max_joined_size = 0.4 * l1.GetLength();
            if (max_joined_size >= get_point2point_dis(l1.GetStartPoint(), l2.GetStartPoint()))
            {
                return true;
            }
            else if (max_joined_size >= get_point2point_dis(l1.GetStartPoint(), l2.GetEndPoint())) 
            {
                return true;
            }
            else if (max_joined_size >= get_point2point_dis(l1.GetEndPoint(), l2.GetStartPoint()))
            {
                return true;
            }
            else if (max_joined_size >= get_point2point_dis(l1.GetEndPoint(), l2.GetEndPoint()))
            {
                return true;
            }

            return false;
        }
        /*
         * 判断两点之间的距离是否满足笔锋宽度
         */
        public static bool intersect_point(Point p1,Point p2)
        {
            // Two points count as the same corner when they are strictly less than
            // MAX_DIS_JOINED_LINES (40) apart.
            double dis = GeomCommon.get_point2point_dis(p1, p2);
            if (dis < GeomCommon.MAX_DIS_JOINED_LINES)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Only 3 to 8 sides can pass. Each side needs exactly one other side, compared by id, near
        /// its start and exactly one near its end.
        /// </summary>
        public static bool is_closed(List<GeomStrokeLine>figure)
        {
            if (figure.Count > 8 || figure.Count <= 2)
                return false;
            int num = figure.Count;
            for(int i = 0; i < num; i++)
            {
                Point start_p = figure[i].GetStartPoint();
                Point end_p = figure[i].GetEndPoint();
                int start_joined = 0;
                int end_joined = 0;
                for(int j = 0; j < num; j++)
                {
                    if (figure[i].get_id()!= figure[j].get_id())
                    {
                        // Because of the else-if, a side near both ends of this side is counted
                        // only at the start, which leaves end_joined short and fails the test.
                        if (get_point2point_dis (start_p, figure[j].GetStartPoint()) < MAX_DIS_JOINED_LINES || get_point2point_dis(start_p, figure[j].GetEndPoint()) < MAX_DIS_JOINED_LINES)
                            start_joined++;
                        else if (get_point2point_dis(end_p ,figure[j].GetStartPoint()) < MAX_DIS_JOINED_LINES 
                            || get_point2point_dis(end_p, figure[j].GetEndPoint()) < MAX_DIS_JOINED_LINES)
                            end_joined++;
                    }
                }
                if (start_joined == 1 && end_joined == 1)
                    continue;
                else
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Walks the loop from side to side. It collects one corner per side into points, closes
        /// the list, checks the perimeter and then snaps the shape with figure_correction. On any
        /// exception it returns false with an empty list.
        /// </summary>
        public static bool is_closed(List<GeomStrokeLine>figure, out List<Point> points)
        {
            try
            {
                points = new List<Point>();
                if (figure.Count > 8 || figure.Count <= 2)
                    return false;
                int num = figure.Count;
                // 下一条直线的下标
                int start_subscript = 0;
                // 存储当前直线
                int current=0;
                // 假设反方向
                bool isReverse = true;

                // The walk starts on side 0 in its drawn direction. first is the corner being
                // entered and last is the corner being left.
                Point first = figure[0].GetStartPoint();
                Point last = figure[0].GetEndPoint();

                for (int i = 0; i < num; i++)
                {
                    current = start_subscript;
                    points.Add(first);
                    int start_joined = 0;
                    int end_joined = 0;
                    // Joining distance is 40% of the current side's length, so longer sides allow
                    // larger gaps. A side 200 long allows 80.
                    double joined_dis = figure[current].GetLength()*MAX_DIS_JOINED_LINES/MIN_LINE_LENGTH;
                    for (int j = 0; j < num; j++)
                    {
                        // The self-check compares against figure[current], the side reached on the
                        // previous pass, not figure[i]. The walk follows the chain of joins rather
                        // than list order.
                        if (figure[current].get_id() != figure[j].get_id())
                        {
                            // A side touching first counts toward the start. A side touching last
                            // becomes the next side, and which of its ends touched decides whether
                            // it is walked reversed.
                            if (get_point2point_dis(first, figure[j].GetStartPoint()) < joined_dis || get_point2point_dis(first, figure[j].GetEndPoint()) < joined_dis)
                                start_joined++;
                            else if (get_point2point_dis(last, figure[j].GetStartPoint()) < joined_dis)
                            {
                                end_joined++;
                                start_subscript = j;
                                isReverse = false;
                            }
                            else if (get_point2point_dis(last, figure[j].GetEndPoint()) < joined_dis)
                            {
                                isReverse = true;
                                end_joined++;
                                start_subscript = j;
                            }

                        }
                    }
                    // Needs exactly one neighbour at each end. If several sides touch last,
                    // end_joined goes above 1 and the figure is rejected.
                    if (start_joined == 1 && end_joined == 1)
                    {
                        if (!isReverse)
                        {
                            first = figure[start_subscript].GetStartPoint();
                            last = figure[start_subscript].GetEndPoint();
                        }
                        else
                        {
                            first = figure[start_subscript].GetEndPoint();
                            last = figure[start_subscript].GetStartPoint();
                        }
                        continue;
                    }
                    else
                    {
                        Console.WriteLine("start_joined:" + start_joined + ",end_joined:" + end_joined + ",i:" + i);
                        return false;
                    }
                }
                // 和第一个值相同可先不替换
                if (points.Last().X != figure[current].GetEndPoint().X || points.Last().Y != figure[current].GetEndPoint().Y)
                {
                    // The closing corner is written over points[0] and appended again, so the list
                    // starts and ends with the same point, as figure_correction expects.
                    points[0] = new Point(figure[current].GetEndPoint().X, figure[current].GetEndPoint().Y);
                    points.Add(new Point(figure[current].GetEndPoint().X, figure[current].GetEndPoint().Y));
                }
                else
                {

                    points[0] = new Point(figure[current].GetStartPoint().X, figure[current].GetStartPoint().Y);
                    points.Add(new Point(figure[current].GetStartPoint().X, figure[current].GetStartPoint().Y));
                }
                
                double perimeter = get_figure_perimeter(figure);
                // Perimeter must be between 50 and 1080 per side; four sides allow 200 to 4320.
                if (perimeter >= 50 * figure.Count && perimeter <= 1080 * figure.Count)
                {
                    figure_correction(points);
                    return true;
                }
                else
                    return false;
            }
            catch(Exception)
            {
                points = new List<Point>();
                return false;
            }


        }

        /*
         * 判断直线l到点p的夹角是否为拐点，三种情况
         * 1. 大于MIN_ANGLE_INFLECTION度，小于MAX_ANGLE_INFLECTION度 返回2拐点
         * 2. 不足MIN_ANGLE_INFLECTION度，继续往下画 返回1
         * 3. 大于MAX_ANGLE_INFLECTION度，可以确定一条边 返回0
         * 
         */
        public static int is_inflection(GeomLine l, Point p)
        {
            int flag;
            // Turning angle at the line's end: 0 when p continues straight on and 180 when it
            // doubles back. Examples: 30 gives 1, 90 gives 2 and 120 gives 0. A zero-length line
            // makes the included angle 0, so the turn is 180 and the result is 0.
            double include_angle = 180 - get_include_angle(l.GetStartPoint(),l.GetEndPoint(),p);

            if (include_angle >= MIN_ANGLE_INFLECTION)
            {
                // 可能已经为拐点
                if (include_angle <= MAX_ANGLE_INFLECTION)
                {
                    return 2;
                }
                else
                {
                    flag = 0;
                }
            }
            else
            {
                flag = 1;
            }

            return flag;
        }

        /*
         * 判断三个点是否为拐点
         */
        public static bool is_inflection(GeomLine l,Point p1,Point p2)
        {
            // Both angles are included angles at the line's end, not turning angles, so 180 means
            // straight on.
            double include_angle = get_include_angle(l.GetStartPoint(), l.GetEndPoint(), p1);
            double include_angle2 = get_include_angle(l.GetStartPoint(), l.GetEndPoint(), p2);
            // 与最小角度关系检查
            if (include_angle2 < GeomCommon.MIN_ANGLE_INFLECTION && include_angle - include_angle2 > GeomCommon.MAX_ANGLE_REJUDGE_INFLECTION)
            {
                return false;
            }
            return true;
        }

        /*
         * 笔画组是否存在笔画
         */
        public static bool is_list_contains_line(List<GeomStrokeLine> list, GeomStrokeLine l)
        {
            // Matches by get_id, not by reference, so two lines with the same id count as the same
            // line.
            int size = list.Count;
            for (int i = 0; i < size; i++)
            {
                if (list[i].get_id() == l.get_id())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A stroke counts as closed when its end comes within MAX_DIS_JOINED_LINES of one of its
        /// first 20% of points, and its start comes within that distance of one of its last 20%.
        /// Strokes under 20 points return false.
        /// </summary>
        private static bool isCloseFigure(List<Point> points)
        {
            Point start = points[0];
            Point end = points.Last();
            if (points.Count > 10)
            {
                int size = points.Count;
                // Example: 50 points give bound 10, so the end is compared with points 0-9 and the
                // start with points 49 down to 40.
                int bound = points.Count * 20 / 100;
                if(size >= 20)
                {
                    double min = get_point2point_dis(points[0], end);
                    for (int i = 1; i < bound; i++)
                    {
                        var now = get_point2point_dis(points[i], end);
                        if (now < min) min = now;
                    }
                    if (min <= MAX_DIS_JOINED_LINES)
                    {
                        min = get_point2point_dis(points[size - 1], start);
                        for (int i = 1; i < bound; i++)
                        {
                            var now = get_point2point_dis(points[size - 1 - i], start);
                            if (now < min) min = now;
                        }
                        return min <= MAX_DIS_JOINED_LINES;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
        /*
         * 根据1/6，1/2，5/6处的笔画点判断是否为圆
         * 步骤：
         * 1.判断首末笔画距离是否满足阈值
         * 2.判断1/6 1/2 5/6处笔画三点距离是否满足阈值
         * 
         */
        public static bool judge_circle(List<Point> points, out Point center, out double xr, out double yr)
        {
            // Fits a circle through the points at 1/6, 1/2 and 5/6 of the stroke, then checks
            // sample points against it. On success xr and yr both hold the radius.
            center = new Point();
            xr = 0;
            yr = 0;
            if (!isCloseFigure(points))
                return false;
            int size = points.Count;
            int mid = size * 50 / 100;
            if (size < mid)
                return false;
            Point arc1 = points[size / 6];
            Point arc2 = points[size / 2];
            Point arc3 = points[size * 5 / 6];
            // Rejects the stroke when any two of the three sample points are within 100 of each
            // other on both axes, since points that close give a poor circle.
            if ((Math.Abs(arc1.X - arc2.X) < MIN_LINE_LENGTH && Math.Abs(arc1.Y - arc2.Y) < MIN_LINE_LENGTH) ||
                (Math.Abs(arc1.X - arc3.X) < MIN_LINE_LENGTH && Math.Abs(arc1.Y - arc3.Y) < MIN_LINE_LENGTH) ||
                (Math.Abs(arc3.X - arc2.X) < MIN_LINE_LENGTH && Math.Abs(arc3.Y - arc2.Y) < MIN_LINE_LENGTH))
                return false;
            center = get_circle_center_point(arc1, arc2, arc3);
            xr = getCircleRadius(arc1, arc2, arc3);
            // The radius must lie between 50 and 1000.
            if (xr > 1000 || xr < MIN_LINE_LENGTH / 2)
                return false;
            yr = xr;
            //判断所有圆心和首末点距离
            for (int i=0;i<mid;i++)
            {
                if ((Math.Abs(get_point2point_dis(center, points[size * i / mid]) - xr))/xr <= 0.2)
                    continue;
                else
                    return false;
            }
            return true;
        }
        /*
         * 椭圆识别算法
         * 1.画笔和终点画笔的距离小于阈值则进入判定
         * 2.将画笔分为20段
         * 3.获得画笔最远的四个点，分别为最左，最右，最上，最下
         * 4.根据各段点到两焦点的距离之和判断
         */
        public static bool judge_ellipse(List<Point> points, out Point center, out double xr, out double yr)
        {
            // Fits an axis-aligned ellipse from the stroke's bounding box and checks 20 evenly
            // spaced points against it. Equal half-width and half-height are rejected.
            int bound = 20;
            center = new Point();
            xr = 0;
            yr = 0;
            if (!isCloseFigure(points))
                return false;
            int size = points.Count;
            if (size < bound)
                return false;
            double topX = points[0].X;
            double botX = points[0].X;
            double topY = points[0].Y;
            double botY = points[0].Y;
            for (int i =0;i<size;i++)
            {
                if (points[i].X < topX) topX = points[i].X;
                if (points[i].X > botX) botX = points[i].X;
                if (points[i].Y < topY) topY = points[i].Y;
                if (points[i].Y > botY) botY = points[i].Y;
            }
            // Centre and semi-axes come from the extreme X and Y values: xr is half the width and
            // yr half the height.
            center.X = (topX + botX) / 2;
            center.Y = (topY + botY) / 2;
            xr = center.X - topX;
            yr = center.Y - topY;
            if (xr == yr)
                return false;
            // The longer semi-axis must lie between 50 and 1000.
            double long_half = xr > yr ? xr : yr;
            if (long_half > 1000 || long_half < MIN_LINE_LENGTH/2)
                return false;
            Point f1 = new Point();
            Point f2 = new Point();
            double dis = 0;
            double dis2 = 0;
            // Foci lie on the longer axis at sqrt(a*a - b*b) from the centre. dis is the
            // focal-distance sum 2a, and dis2 is the shorter semi-axis.
            if (xr > yr)
            {
                f1.X = (center.X - Math.Sqrt((xr * xr - yr * yr)));
                f1.Y = (center.Y);
                f2.X = (center.X + Math.Sqrt((xr * xr - yr * yr)));
                f2.Y = (center.Y);
                dis = 2*xr;
                dis2 = yr;
            }
            if (yr > xr)
            {
                f1.X = (center.X);
                f1.Y = (center.Y - Math.Sqrt((yr * yr - xr * xr)));
                f2.X = (center.X);
                f2.Y = (center.Y + Math.Sqrt((yr * yr - xr * xr)));
                dis = 2 * yr;
                dis2 = xr;
            }
            for (int i = 0; i < bound; i++)
            {
                Point cur = points[size*i/bound];
                // Each sample's focal-distance sum must be within 10% of 2a. Example: xr=100 and
                // yr=60 put the foci at +/-80, so sums from 180 to 220 pass.
                if((Math.Abs(get_point2point_dis(f1,cur) + get_point2point_dis(f2, cur) - dis)/dis)<=0.1)
                {
                    var dis_center = get_point2point_dis(center, cur);
                    // The sample must also be no closer to the centre than 10% below the short
                    // semi-axis, which is 54 in that example.
                    if (dis_center >= dis2 || (dis2 - dis_center) / dis2 <= 0.1)
                        continue;
                    else
                        return false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rotates p1 about center by angle degrees in the opposite direction to get_rotate_vector.
        /// Example: (40,0) about the origin by 90 gives (0,-40).
        /// </summary>
        private static Point pointRotate(Point center, Point p1, double angle)
        {
            Point result = new Point();
            double radian = angle * Math.PI / 180.0;
            double x = (p1.X - center.X) * Math.Cos(radian) + (p1.Y - center.Y) * Math.Sin(radian) + center.X;
            double y = -(p1.X - center.X) * Math.Sin(radian) + (p1.Y - center.Y) * Math.Cos(radian) + center.Y;
            // Casting to int truncates each coordinate toward zero.
            result.X = (int)x;
            result.Y = (int)y;
            return result;
        }

        /*
         * 判断两直线是否为同一条直线
         */
        public static bool same_line(GeomStrokeLine l1, GeomStrokeLine l2)
        {
            // The lines must share a nearby endpoint, as have_intersect_point measures with l1's
            // length, before direction or length is compared.
            if (have_intersect_point(ref l1, ref l2))
            {
                // 与最小角度关系检查
                double diff = Math.Abs(get_angle(l1) - get_angle(l2));
                // Direction difference with wrap-around. Directions of 10 and 355 give a
                // difference of 345, so the smaller gap is 15, at most 20, and the lines count as
                // one.
                if (Math.Min(diff, 360 - diff) <= MIN_ANGLE_SAME_LINE)
                    return true;
                else
                {
                    // 长度
                    if ((l1.GetLength() / l2.GetLength() < 0.2) || (l2.GetLength() / l1.GetLength() < 0.2))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
