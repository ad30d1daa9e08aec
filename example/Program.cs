// Plays the whiteboard's part: reads strokes from a text file, one point "x,y" a line and a
// blank line between strokes, and hands each stroke to the library as it ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;

namespace ValtaFen.Example
{
    class Program
    {
        static void Main(string[] args)
        {
            List<GeomStrokeLine> all_lines = new List<GeomStrokeLine>();
            List<Point> stroke = new List<Point>();
            int number = 0;
            // Appending one empty line makes the last stroke end even when the file has no
            // trailing blank line; without it the final stroke would never reach on_stroke_end.
            // The file path must be the first argument.
            foreach (string line in File.ReadAllLines(args[0]).Concat(new[] { "" }))
            {
                // Whitespace-only lines also count as breaks, and a run of breaks ends at most one
                // stroke because an empty stroke is skipped.
                if (line.Trim().Length != 0)
                {
                    string[] xy = line.Split(',');
                    // Invariant culture keeps the decimal point a dot on any machine; a line
                    // without a comma, or with text that is not a number, throws, and any fields
                    // past the second are ignored.
                    stroke.Add(new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture)));
                }
                else if (stroke.Count != 0)
                {
                    Console.WriteLine("== stroke {0}, {1} points", ++number, stroke.Count);
                    on_stroke_end(stroke, all_lines);
                    stroke = new List<Point>();
                }
            }
        }

        /// <summary>
        /// Recognisers run in a fixed order: line, circle, ellipse, arrow, then splitting into
        /// sides. The first that succeeds returns, so a stroke taken as a line is never tried as a
        /// circle, and only the last path reads or grows all_lines.
        /// </summary>
        static void on_stroke_end(List<Point> points, List<GeomStrokeLine> all_lines)
        {
            double k, b, xr, yr;
            int type, index;
            Point center, p1, p2;
            if (GeomCommon.getLine(points, out k, out b, out type))
            {
                Console.WriteLine("line: k {0:0.###}, b {1:0.#}, type {2}", k, b, type);
                return;
            }
            if (GeomCommon.judge_circle(points, out center, out xr, out yr))
            {
                Console.WriteLine("circle: centre {0}, radius {1:0.#}", format(center), xr);
                return;
            }
            if (GeomCommon.judge_ellipse(points, out center, out xr, out yr))
            {
                Console.WriteLine("ellipse: centre {0}, half-axes {1:0.#} and {2:0.#}", format(center), xr, yr);
                return;
            }
            if (GeomCommon.getArrow(points, out index, out p1, out p2))
            {
                Console.WriteLine("arrow: corner {0} at {1}, head {2} {3}", index, format(points[index]), format(p1), format(p2));
                return;
            }
            List<GeomStrokeLine> lines = GeomCommon.get_lines(points);
            if (lines == null || lines.Count == 0)
            {
                Console.WriteLine("not recognised");
                return;
            }
            Console.WriteLine("sides: {0}", string.Join(" ", lines.Select(l => format(l.GetStartPoint()) + "-" + format(l.GetEndPoint()))));
            // The figure is sought among earlier sides before this stroke's sides join all_lines,
            // so the next stroke can in turn connect to them.
            List<GeomStrokeLine> figure = GeomCommon.find_figure(lines, all_lines);
            all_lines.AddRange(lines);
            List<Point> vertices;
            if (GeomCommon.is_closed(figure, out vertices))
            {
                Console.WriteLine("closed figure: {0}, vertices {1}", new GeomShape(figure).get_type(), string.Join(" ", vertices.Select(format)));
            }
        }

        static string format(Point p)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.#},{1:0.#})", p.X, p.Y);
        }
    }
}
