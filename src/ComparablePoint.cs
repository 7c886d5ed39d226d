/*
 * Wraps a System.Drawing.Point so it can key a sorted collection, such as the collision map,
 * ordering by X and then by Y.
 */
using System;
using System.Drawing;

namespace sopcs
{
    /// <summary>
    /// point type that compares by X, then by Y, via .CompareTo
    /// </summary>
    public class ComparablePoint : IComparable<ComparablePoint>
    {
        Point point;
        public ComparablePoint()
        {
            point = new Point();
        }
       
        public ComparablePoint(int x, int y)
        {

            point = new Point(x, y);
        }
        public int X
        {
            get { return point.X; }
            set { point.X = value; }
        }
        public int Y
        {
            get { return point.Y; }
            set { point.Y = value; }
        }

        /// <summary>
        /// obj must not be null, since its point is read directly. Equal coordinates give 0 and so
        /// name the same key, and (3,9) sorts before (4,0).
        /// </summary>
        public int CompareTo(ComparablePoint obj)
        {
            if (point.X < obj.point.X) return -1;
            if (point.X > obj.point.X) return 1;
            if (point.Y < obj.point.Y) return -1;
            if (point.Y > obj.point.Y) return 1;
            return 0;
        }
    }

}
