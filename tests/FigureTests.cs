/*
 * Checks, with xUnit, how straight sides become figures that close and get a name. The sides
 * helper turns corner coordinates into sides through get_figure, and the other helpers name, close
 * and measure them. The tests cover how touching sides are gathered into a figure, how rough
 * triangles and quadrilaterals are straightened when a chain closes, and which chains are refused.
 * They also cover how corners are ordered, how shapes are named and how the adjust methods move
 * sides. One test feeds pen strokes from Ink through get_lines and find_figure in the same order
 * as the example program.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ValtaFen;
using Xunit;

namespace ValtaFen.Tests
{
    public class FigureTests
    {
        // The sides from corner to corner, each side's end the next side's start.
        static List<GeomStrokeLine> sides(params double[] xy)
        {
            List<Point> points = new List<Point>();
            // Values are read in x,y pairs and an odd last value is ignored; callers repeat the
            // first corner at the end when the figure should close.
            for (int i = 0; i + 1 < xy.Length; i += 2)
            {
                points.Add(new Point(xy[i], xy[i + 1]));
            }
            return new GeomCommon().get_figure(points);
        }

        static GeomShape.GEOMSHAPE_TYPE type_of(params double[] xy)
        {
            return new GeomShape(sides(xy)).get_type();
        }

        /// <summary>
        /// Besides is_closed succeeding, a figure of n sides must give n + 1 corners that end where
        /// they began, e.g. four for a triangle.
        /// </summary>
        static List<Point> closed(List<GeomStrokeLine> figure)
        {
            List<Point> points;
            Assert.True(GeomCommon.is_closed(figure, out points));
            Assert.Equal(figure.Count + 1, points.Count);
            Assert.Equal(points[0], points.Last());
            return points;
        }

        static double dis(List<Point> points, int i, int j)
        {
            return GeomCommon.get_point2point_dis(points[i], points[j]);
        }

        [Fact]
        public void find_figure_gathers_the_sides_that_touch_the_new_ones()
        {
            GeomStrokeLine a = sides(100, 100, 400, 100)[0];
            GeomStrokeLine b = sides(400, 100, 250, 360)[0];
            GeomStrokeLine far = sides(900, 900, 1000, 900)[0];
            // a ends at (400,100) where b starts, so it is gathered with the new side b, while far
            // touches nothing; the new sides come first in the result.
            Assert.Equal(new[] { b, a }, GeomCommon.find_figure(new List<GeomStrokeLine> { b }, new List<GeomStrokeLine> { a, far }));
            // b itself is in the list but not among its joined lines, and neither is far.
            b.find_joined_line(new List<GeomStrokeLine> { a, b, far });
            Assert.Equal(new[] { a }, b.get_joined_lines());

            a = sides(100, 100, 400, 100)[0];
            b = sides(400, 100, 250, 360)[0];
            GeomStrokeLine c = sides(250, 360, 100, 100)[0];
            // c meets a at (100,100) and b at (250,360), so all three sides come back.
            List<GeomStrokeLine> figure = GeomCommon.find_figure(new List<GeomStrokeLine> { c }, new List<GeomStrokeLine> { a, b });
            Assert.Equal(3, figure.Count);
            Assert.Contains(a, figure);
            Assert.Contains(b, figure);
        }

        [Fact]
        public void a_triangle_drawn_side_by_side_closes()
        {
            List<GeomStrokeLine> all_lines = new List<GeomStrokeLine>();
            List<GeomStrokeLine> figure = null;
            foreach (List<Point> stroke in new[] { Ink.stroke(600, 600, 1000, 600), Ink.stroke(1000, 600, 800, 750), Ink.stroke(800, 750, 600, 600) })
            {
                List<GeomStrokeLine> lines = GeomCommon.get_lines(stroke);
                figure = GeomCommon.find_figure(lines, all_lines);
                all_lines.AddRange(lines);
            }
            closed(figure);
            // The sides are 400, 250 and 250 long: (1000,600) to (800,750) is 200 across and 150
            // down.
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.ISOSCELES_TRIANGLE, new GeomShape(figure).get_type());
        }

        [Fact]
        public void is_closed_straightens_triangles()
        {
            // Sides of 300, about 300.2 and about 300.2 are expected to become exactly 300.
            List<Point> points = closed(sides(100, 100, 400, 100, 250, 360, 100, 100));
            Assert.Equal(300, dis(points, 1, 2), 1e-6);
            Assert.Equal(300, dis(points, 2, 0), 1e-6);

            // Sides of 400, about 248.4 and about 264.0: corners 0 and 2 stay put and the two
            // shorter sides come out equal, so corner 1 must move.
            points = closed(sides(100, 100, 500, 100, 310, 260, 100, 100));
            Ink.near(new Point(100, 100), points[0]);
            Ink.near(new Point(310, 260), points[2]);
            Assert.Equal(dis(points, 1, 2), dis(points, 2, 0), 1e-6);
        }

        [Fact]
        public void is_closed_straightens_quadrilaterals()
        {
            // A rough square with sides between 290 and about 300.2 should come out with equal
            // sides and a right angle at every corner.
            List<Point> points = closed(sides(100, 100, 400, 110, 400, 400, 105, 400, 100, 100));
            for (int i = 1; i < 4; i++)
            {
                Assert.Equal(dis(points, 0, 1), dis(points, i, i + 1), 1e-6);
                Assert.Equal(90, GeomCommon.get_include_angle(points[i - 1], points[i], points[i + 1]), 1e-6);
            }

            // The stray corner (505,300) is pulled back to (500,300) and (100,300) stays.
            points = closed(sides(100, 100, 500, 100, 505, 300, 100, 300, 100, 100));
            Ink.near(new Point(500, 300), points[2]);
            Ink.near(new Point(100, 300), points[3]);

            // Sides of 300, about 296.8, about 300.2 and about 305.3 all become 300, as in a
            // rhombus.
            points = closed(sides(100, 100, 400, 100, 560, 350, 260, 360, 100, 100));
            for (int i = 1; i < 4; i++)
            {
                Assert.Equal(300, dis(points, i, i + 1), 1e-6);
            }

            // The last corner moves from (200,310) to (200,300), making the fourth side parallel
            // to the second.
            points = closed(sides(100, 100, 500, 100, 600, 300, 200, 310, 100, 100));
            Ink.near(new Point(200, 300), points[3]);

            // (190,300) moves to (200,300), the mirror of (400,300) about x = 300, as in an
            // isosceles trapezoid.
            points = closed(sides(100, 100, 500, 100, 400, 300, 190, 300, 100, 100));
            Ink.near(new Point(200, 300), points[3]);
        }

        [Fact]
        public void is_closed_refuses_open_chains_too_many_sides_and_perimeters_out_of_range()
        {
            List<Point> points;
            // Four sides that stop at (100,400) are refused by both overloads; the same chain
            // carried back to (100,100) passes.
            List<GeomStrokeLine> open = sides(100, 100, 400, 100, 400, 400, 100, 400);
            Assert.False(GeomCommon.is_closed(open, out points));
            Assert.False(GeomCommon.is_closed(open));
            Assert.True(GeomCommon.is_closed(sides(100, 100, 400, 100, 400, 400, 100, 400, 100, 100)));

            List<double> nonagon = new List<double>();
            // Ten points at steps of 40 degrees around a circle of radius 300 give nine sides of
            // about 205.2 each, which is refused.
            for (int i = 0; i <= 9; i++)
            {
                nonagon.Add(500 + 300 * System.Math.Cos(2 * System.Math.PI * i / 9));
                nonagon.Add(500 + 300 * System.Math.Sin(2 * System.Math.PI * i / 9));
            }
            Assert.False(GeomCommon.is_closed(sides(nonagon.ToArray()), out points));
            Assert.False(GeomCommon.is_closed(sides(nonagon.ToArray())));

            // Triangles with perimeters of about 112 and about 9003 are both refused.
            Assert.False(GeomCommon.is_closed(sides(100, 100, 140, 100, 120, 130, 100, 100), out points));
            Assert.False(GeomCommon.is_closed(sides(0, 0, 3000, 0, 1500, 2600, 0, 0), out points));
        }

        [Fact]
        public void get_figure_points_orders_the_corners_whichever_way_the_first_sides_meet()
        {
            List<GeomStrokeLine> figure = sides(100, 100, 400, 100, 400, 400, 100, 400, 100, 100);
            Assert.Equal(new[] { new Point(100, 100), new Point(400, 100), new Point(400, 400), new Point(100, 400), new Point(100, 100) },
                GeomCommon.get_figure_points(figure));

            // The first side is reversed, yet the corners still start at (100,100), the end of
            // side 0 that side 1 does not share.
            figure = new List<GeomStrokeLine> { sides(400, 100, 100, 100)[0], sides(400, 100, 400, 400)[0], sides(400, 400, 100, 400)[0], sides(100, 400, 100, 100)[0] };
            Assert.Equal(new[] { new Point(100, 100), new Point(400, 100), new Point(400, 400), new Point(100, 400), new Point(100, 100) },
                GeomCommon.get_figure_points(figure));

            // Sides 1 to 3 are out of order and side 1 meets side 0 at its start, so the corners
            // begin at side 0's other end, (400,100), and then follow shared ends rather than list
            // position.
            figure = new List<GeomStrokeLine> { sides(100, 100, 400, 100)[0], sides(100, 400, 100, 100)[0], sides(400, 400, 100, 400)[0], sides(400, 100, 400, 400)[0] };
            Assert.Equal(new[] { new Point(400, 100), new Point(100, 100), new Point(100, 400), new Point(400, 400), new Point(400, 100) },
                GeomCommon.get_figure_points(figure));

            figure = new List<GeomStrokeLine> { sides(100, 100, 400, 100)[0], sides(400, 400, 400, 100)[0], sides(400, 400, 100, 400)[0], sides(100, 400, 100, 100)[0] };
            Assert.Equal(new[] { new Point(100, 100), new Point(400, 100), new Point(400, 400), new Point(100, 400), new Point(100, 100) },
                GeomCommon.get_figure_points(figure));

            figure = sides(100, 100, 400, 100, 400, 400);
            figure.Add(sides(700, 700, 100, 400)[0]);
            // The last side starts at (700,700), not at the chain's end (400,400), so no corner
            // list comes back.
            Assert.Null(GeomCommon.get_figure_points(figure));
        }

        [Fact]
        public void get_type_classifies_triangles_quadrilaterals_and_polygons()
        {
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.EQUILATERAL_TRIANGLE, type_of(100, 100, 400, 100, 250, 360, 100, 100));
            // Sides of 400, 250 and 250.
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.ISOSCELES_TRIANGLE, type_of(100, 100, 500, 100, 300, 250, 100, 100));
            // Sides of 600, about 412.3 and about 223.6, all different.
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.TRIANGLE, type_of(100, 100, 700, 100, 300, 200, 100, 100));
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.SQUARE, type_of(100, 100, 400, 100, 400, 400, 100, 400, 100, 100));
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.RECTANGLE, type_of(100, 100, 500, 100, 500, 300, 100, 300, 100, 100));
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.RHOMBUS, type_of(100, 100, 400, 100, 560, 350, 260, 360, 100, 100));
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.PARALLELOGRAM, type_of(100, 100, 500, 100, 600, 300, 200, 300, 100, 100));
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.ISOSCELES_TRAPEZOID, type_of(100, 100, 500, 100, 400, 300, 200, 300, 100, 100));
            // Six sides of 200 and about 180.3 still count as regular.
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.REGULAR_POLYGON, type_of(200, 100, 400, 100, 500, 250, 400, 400, 200, 400, 100, 250, 200, 100));
            // Five sides of 600, 100, about 304.1, about 304.1 and 100.
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.POLYGON, type_of(100, 100, 700, 100, 700, 200, 400, 250, 100, 200, 100, 100));
        }

        [Fact]
        public void get_type_finds_right_trapezoids_drawn_either_way()
        {
            // Right angles at (100,100) and (100,300), with the top and bottom parallel; the
            // second call lists the same corners the other way round.
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.RIGHT_TRAPEZOID, type_of(100, 100, 400, 100, 300, 300, 100, 300, 100, 100));
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.RIGHT_TRAPEZOID, type_of(100, 100, 100, 300, 300, 300, 400, 100, 100, 100));
            // Moving the last corner to (100,200) leaves no pair of parallel sides.
            Assert.Equal(GeomShape.GEOMSHAPE_TYPE.QUADRILATERAL, type_of(100, 100, 400, 100, 350, 300, 100, 200, 100, 100));
        }

        [Fact]
        public void adjust_figure_by_order_and_adjust_quadrangle_move_the_sides()
        {
            List<GeomStrokeLine> figure = sides(100, 100, 400, 105, 398, 300, 102, 302, 100, 100);
            List<Point> points = new List<Point> { new Point(90, 90), new Point(410, 90), new Point(410, 310), new Point(90, 310), new Point(90, 90) };
            // Four points without the repeated first corner are refused and leave the figure as it
            // was.
            Assert.False(GeomShape.adjust_figure_by_order(figure, points.Take(4).ToList()));
            Assert.Equal(new Point(100, 100), figure[0].GetStartPoint());
            // With five points, side i runs from points[i] to points[i + 1].
            Assert.True(GeomShape.adjust_figure_by_order(figure, points));
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(points[i], figure[i].GetStartPoint());
                Assert.Equal(points[i + 1], figure[i].GetEndPoint());
            }

            Point p = new Point(110, 400);
            // The point takes the reference's x of 100 and keeps its y of 400.
            Assert.True(GeomShape.adjust_point_coord(new Point(100, 100), ref p));
            Assert.Equal(new Point(100, 400), p);

            figure = sides(100, 100, 400, 105, 398, 300, 102, 302, 100, 100);
            // Asked for a square, the figure keeps its corner (400,105).
            GeomShape.adjust_quadrangle(figure, GeomShape.GEOMSHAPE_TYPE.SQUARE);
            Assert.Equal(new Point(400, 105), figure[1].GetStartPoint());
            // As a rectangle, the top is levelled at y 100, the right side at x 400 and the bottom
            // at y 300, while the last corner keeps its x of 102.
            GeomShape.adjust_quadrangle(figure, GeomShape.GEOMSHAPE_TYPE.RECTANGLE);
            Assert.Equal(new[] { new Point(100, 100), new Point(400, 100), new Point(400, 300), new Point(102, 300) },
                figure.Select(l => l.GetStartPoint()));
        }
    }
}
