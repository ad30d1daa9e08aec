/*
 * Ink fakes pen input, either straight runs sampled at most 10 units apart or points around an
 * ellipse, and judges positions to within 0.5; FigureTests uses it too. StrokeTests feeds such
 * strokes to each stroke recogniser in turn. It checks what each one finds, such as slopes,
 * centres, radii, arrow corners and split sides, and which strokes each one refuses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ValtaFen;
using Xunit;

namespace ValtaFen.Tests
{
    // What a pen gives: points every 10 units or less along a polyline, or around an ellipse.
    static class Ink
    {
        /// <summary>
        /// Each segment is cut into n = ceil(length / 10) equal steps and only their ends are
        /// added, so no point repeats; (100,100) to (400,160) is about 305.9 long, giving 31 steps
        /// and 32 points. A segment of zero length adds nothing.
        /// </summary>
        public static List<Point> stroke(params double[] xy)
        {
            List<Point> points = new List<Point> { new Point(xy[0], xy[1]) };
            for (int i = 2; i + 1 < xy.Length; i += 2)
            {
                Point a = points.Last();
                Point b = new Point(xy[i], xy[i + 1]);
                int n = (int)Math.Ceiling(GeomCommon.get_point2point_dis(a, b) / 10);
                for (int k = 1; k <= n; k++)
                {
                    points.Add(new Point(a.X + (b.X - a.X) * k / n, a.Y + (b.Y - a.Y) * k / n));
                }
            }
            return points;
        }

        /// <summary>
        /// count + 1 points are made so that the last one comes back to the starting angle, closing
        /// the outline.
        /// </summary>
        public static List<Point> ellipse(double cx, double cy, double rx, double ry, int count)
        {
            return Enumerable.Range(0, count + 1)
                .Select(i => new Point(cx + rx * Math.Cos(2 * Math.PI * i / count), cy + ry * Math.Sin(2 * Math.PI * i / count)))
                .ToList();
        }

        public static void near(Point expected, Point actual)
        {
            Assert.True(GeomCommon.get_point2point_dis(expected, actual) < 0.5, "expected " + expected + ", got " + actual);
        }
    }

    public class StrokeTests
    {
        [Fact]
        public void getLine_fits_sloped_horizontal_and_vertical_strokes()
        {
            double k, b;
            int type;
            // The slope is 60 / 300 = 0.2 and the intercept is 100 - 0.2 * 100 = 80; a slanted
            // line reports type 3 and matches GeomLine's slope for the same ends.
            Assert.True(GeomCommon.getLine(Ink.stroke(100, 100, 400, 160), out k, out b, out type));
            Assert.Equal(3, type);
            Assert.Equal(0.2, k, 1e-9);
            Assert.Equal(80, b, 1e-6);
            Assert.Equal(k, new GeomLine(new Point(100, 100), new Point(400, 160)).GetSlope(), 1e-9);
            // Horizontal lines report type 1 with b as their y, and vertical ones report type 2
            // with b as their x.
            Assert.True(GeomCommon.getLine(Ink.stroke(100, 300, 400, 300), out k, out b, out type));
            Assert.Equal(1, type);
            Assert.Equal(300, b, 1e-9);
            Assert.True(GeomCommon.getLine(Ink.stroke(250, 100, 250, 400), out k, out b, out type));
            Assert.Equal(2, type);
            Assert.Equal(250, b, 1e-9);
        }

        [Fact]
        public void getLine_refuses_short_and_bent_strokes()
        {
            double k, b;
            int type;
            // A stroke only 90 long and one bent at (250,130) are both refused.
            Assert.False(GeomCommon.getLine(Ink.stroke(100, 100, 190, 100), out k, out b, out type));
            Assert.False(GeomCommon.getLine(Ink.stroke(100, 100, 250, 130, 400, 100), out k, out b, out type));
        }

        [Fact]
        public void judge_circle_finds_centre_and_radius_of_a_closed_stroke_only()
        {
            Point center;
            double xr, yr;
            Assert.True(GeomCommon.judge_circle(Ink.ellipse(600, 250, 100, 100, 72), out center, out xr, out yr));
            Ink.near(new Point(600, 250), center);
            Assert.Equal(100, xr, 0.5);
            Assert.Equal(xr, yr);
            // The first 55 of 73 points cover only 270 degrees, and this open arc is refused.
            Assert.False(GeomCommon.judge_circle(Ink.ellipse(600, 250, 100, 100, 72).Take(55).ToList(), out center, out xr, out yr));
            // A 300 by 150 ellipse is not taken as a circle.
            Assert.False(GeomCommon.judge_circle(Ink.ellipse(1500, 900, 300, 150, 100), out center, out xr, out yr));
        }

        [Fact]
        public void judge_ellipse_finds_centre_and_half_axes_and_bounds_the_long_one()
        {
            Point center;
            double xr, yr;
            Assert.True(GeomCommon.judge_ellipse(Ink.ellipse(1500, 900, 200, 40, 100), out center, out xr, out yr));
            Ink.near(new Point(1500, 900), center);
            Assert.Equal(200, xr, 1e-6);
            Assert.Equal(40, yr, 1e-6);
            // An ellipse with a half-axis of 1200 is refused.
            Assert.False(GeomCommon.judge_ellipse(Ink.ellipse(1500, 900, 1200, 300, 100), out center, out xr, out yr));
        }

        [Fact]
        public void getArrow_finds_the_corner_and_builds_the_head()
        {
            int index;
            Point p1, p2;
            // The shaft runs 300 in 30 steps, so the corner is point 30, and the head goes back
            // about 44.7 to (360,380). Both head points are expected 30 back along the shaft and
            // 30 to either side, though the stroke went to one side only.
            List<Point> points = Ink.stroke(100, 400, 400, 400, 360, 380);
            Assert.True(GeomCommon.getArrow(points, out index, out p1, out p2));
            Assert.Equal(30, index);
            Ink.near(new Point(400, 400), points[index]);
            Ink.near(new Point(370, 370), p1);
            Ink.near(new Point(370, 430), p2);
        }

        [Fact]
        public void getArrow_refuses_a_short_shaft_a_wide_corner_two_corners_and_a_long_head()
        {
            int index;
            Point p1, p2;
            // Refused in turn: an 80-long shaft, a right-angle corner, two corners, and a head
            // about 165.5 long.
            Assert.False(GeomCommon.getArrow(Ink.stroke(100, 400, 180, 400, 140, 380), out index, out p1, out p2));
            Assert.False(GeomCommon.getArrow(Ink.stroke(100, 400, 400, 400, 400, 300), out index, out p1, out p2));
            Assert.False(GeomCommon.getArrow(Ink.stroke(100, 400, 400, 400, 280, 340, 400, 300), out index, out p1, out p2));
            Assert.False(GeomCommon.getArrow(Ink.stroke(100, 400, 400, 400, 250, 330), out index, out p1, out p2));
        }

        [Fact]
        public void get_lines_splits_a_stroke_at_its_corners_and_joins_consecutive_sides()
        {
            // Three sides give three lines whose ends sit at the corners, each joined only to the
            // sides next to it.
            List<GeomStrokeLine> lines = GeomCommon.get_lines(Ink.stroke(100, 600, 400, 600, 400, 800, 100, 800));
            Assert.Equal(3, lines.Count);
            Ink.near(new Point(100, 600), lines[0].GetStartPoint());
            Ink.near(new Point(400, 600), lines[0].GetEndPoint());
            Ink.near(new Point(400, 600), lines[1].GetStartPoint());
            Ink.near(new Point(400, 800), lines[1].GetEndPoint());
            Ink.near(new Point(400, 800), lines[2].GetStartPoint());
            Assert.Equal(new[] { lines[1] }, lines[0].get_joined_lines());
            Assert.Equal(new[] { lines[0], lines[2] }, lines[1].get_joined_lines());
        }

        [Fact]
        public void get_lines_merges_the_pieces_of_one_side_and_refuses_three_points()
        {
            // The short step in the first side is a corner, but both pieces lie on one side.
            List<GeomStrokeLine> lines = GeomCommon.get_lines(Ink.stroke(100, 100, 300, 100, 300, 130, 500, 130, 500, 330));
            // The two pieces and the step between them become one line from (100,100) to
            // (500,130).
            Assert.Equal(2, lines.Count);
            Ink.near(new Point(100, 100), lines[0].GetStartPoint());
            Ink.near(new Point(500, 130), lines[0].GetEndPoint());
            Assert.Equal(new[] { lines[1] }, lines[0].get_joined_lines());
            // Drawn leftward, the two pieces point near +180 and near -180 degrees.
            lines = GeomCommon.get_lines(Ink.stroke(500, 130, 300, 130, 300, 100, 100, 100, 100, 300));
            Assert.Equal(2, lines.Count);
            Ink.near(new Point(100, 100), lines[0].GetEndPoint());
            // Three points give null, not an empty list.
            Assert.Null(GeomCommon.get_lines(new List<Point> { new Point(0, 0), new Point(50, 0), new Point(100, 0) }));
        }
    }
}
