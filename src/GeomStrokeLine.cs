/*
 * Extends a segment with an id and a list of lines found to touch it. is_joined links two lines in
 * both directions when any endpoint pair lies within GeomCommon.MAX_DIS_JOINED_LINES, and
 * find_joined_line runs it against a whole list, so the joined lists build up as side effects of
 * those checks.
 */
using System.Collections.Generic;
using System.Windows;

namespace ValtaFen
{
    public enum GEOMLINE_TYPE
    {
	    HOR_LEFT = 0,
        HOR_RIGHT = 1,
	    VER_TOP = 2,
        VER_BOTTOM = 3,
	    OTHER = 4
    }
    public class GeomStrokeLine : GeomLine
    {
        string m_stroke_id;
        private List<GeomStrokeLine> m_joined_lines_list = new List<GeomStrokeLine>();
        private int m_id;

        public string StrokeId
        {
            get { return m_stroke_id; }
            set { m_stroke_id = value; }
        }

        public GeomStrokeLine()
        {
            m_id = GeomCommon.get_id();
            m_stroke_id = string.Empty;

        }

        public GeomStrokeLine(Point start, Point end)
            : base(start, end)
        {
            m_id = GeomCommon.get_id();
            m_stroke_id = string.Empty;
        }

        public GeomStrokeLine(List<Point> points)
            : base(points)
        {
            m_id = GeomCommon.get_id();
            m_stroke_id = string.Empty;
        }

        /// <summary>
        /// The copy gets a fresh id and an empty stroke id but the same joined lines, and those
        /// lines do not list the copy in return.
        /// </summary>
        public GeomStrokeLine(GeomStrokeLine l)
            : base(l)
        {
            m_id = GeomCommon.get_id();
            m_stroke_id = string.Empty;
            m_joined_lines_list.AddRange(l.m_joined_lines_list);
        }

        public void add_joined_line(GeomStrokeLine l)
        {
            if (!GeomCommon.is_list_contains_line(m_joined_lines_list, l))
            {
                m_joined_lines_list.Add(l);
            }
        }

        public void find_joined_line(List<GeomStrokeLine> lines)
        {
            int count = lines.Count;
	        for (int i = 0; i < count; ++i)
	        {
	            is_joined(lines[i]);
	        }
        }

        public int get_id()
        {
	        return m_id;
        }

        public List<GeomStrokeLine> get_joined_lines()
        {
	        return m_joined_lines_list;
        }

        /// <summary>
        /// A line with the same id as this one is never joined, including one copied through
        /// set_line. The endpoint pairs are tried start-start, start-end, end-start, end-end; the
        /// first within range adds l here and this to l, whose add_joined_line skips it if already
        /// listed.
        /// </summary>
        public bool is_joined(GeomStrokeLine l)
        {
	        bool ret;	
	        if (l.get_id() == m_id)
	        {
		        ret =  false;
	        }
	        else if (GeomCommon.is_list_contains_line(m_joined_lines_list, l))
	        {
		        ret =  true;
	        }
	        else if (GeomCommon.MAX_DIS_JOINED_LINES >= GeomCommon.get_point2point_dis(posStart, l.GetStartPoint()))
	        {
		        m_joined_lines_list.Add(l);
		        l.add_joined_line(this);
		        ret =  true;
	        }
	        else if (GeomCommon.MAX_DIS_JOINED_LINES >= GeomCommon.get_point2point_dis(posStart, l.GetEndPoint()))
	        {
		        m_joined_lines_list.Add(l);
		        l.add_joined_line(this);
		        ret =  true;
	        }
	        else if (GeomCommon.MAX_DIS_JOINED_LINES >= GeomCommon.get_point2point_dis(posEnd, l.GetStartPoint()))
	        {
		        m_joined_lines_list.Add(l);
		        l.add_joined_line(this);
		        ret =  true;
	        }
	        else if (GeomCommon.MAX_DIS_JOINED_LINES >= GeomCommon.get_point2point_dis(posEnd, l.GetEndPoint()))
	        {
		        m_joined_lines_list.Add(l);
		        l.add_joined_line(this);
		        ret =  true;
	        }
	        else
	        {
		        ret =  false;
	        }
	        return ret;
        }

        /// <summary>
        /// Only this line's list changes; l still lists this line until it is removed there too.
        /// </summary>
        public void remove_joined_line(GeomStrokeLine l)
        {
            if (GeomCommon.is_list_contains_line(m_joined_lines_list, l))
	        {
                m_joined_lines_list.Remove(l);
	        }
        }

        /// <summary>
        /// Takes over the geometry, the id and a new copy of the joined list, so this line then
        /// shares its identity with l and is_joined treats them as the same line.
        /// </summary>
        public void set_line(GeomStrokeLine l)
        {
	        this.SetLine(l);
	        m_id = l.get_id();
	        m_joined_lines_list = new List<GeomStrokeLine>(l.get_joined_lines());
        }
    }
}
