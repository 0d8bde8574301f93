// Stand-in for the CAD program's plug-in API (Mrx.Plugin), which is not here: only the members that
// DrawMethod_ZZP4 calls. It draws nothing and has no geometry kernel; it keeps the drawing, a map
// from id to object, so that a run can be read back.
using System;
using System.Collections.Generic;

namespace Mrx.Plugin
{
    public struct Point
    {
        public double X, Y, Z;

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>A pline, a circle, or a solid that keeps the objects it was made from.</summary>
    public class DrawingObject
    {
        public string Kind;
        public Point[] Points;
        public bool Closed;
        public Point Centre;
        public double Radius;
        public DrawingObject[] MadeFrom;
        /// <summary>Degrees about the Z axis through the origin.</summary>
        public double Turn;
        public Point Displacement;
        public System.Drawing.Color? Color;
        public List<KeyValuePair<string, string>> XData = new List<KeyValuePair<string, string>>();
    }

    public static class Drawing
    {
        public static readonly Dictionary<ulong, DrawingObject> Objects = new Dictionary<ulong, DrawingObject>();
        static ulong lastId;

        internal static ulong Add(DrawingObject drawingObject)
        {
            Objects.Add(++lastId, drawingObject);
            return lastId;
        }

        internal static DrawingObject Get(ulong id)
        {
            if (!Objects.TryGetValue(id, out var drawingObject))
                throw new ArgumentException($"Object {id} is not in the drawing.");
            return drawingObject;
        }
    }

    public static class CCreateObject
    {
        // `ref first, count` is the host's way of taking a C array: count items from that element on.
        static unsafe T[] Read<T>(ref T first, int count) where T : unmanaged
        {
            var items = new T[count];
            fixed (T* p = &first)
                for (int i = 0; i < count; i++)
                    items[i] = p[i];
            return items;
        }

        public static ulong CreatePline(ref Point first, int count, bool closed)
        {
            return Drawing.Add(new DrawingObject { Kind = "pline", Points = Read(ref first, count), Closed = closed });
        }

        public static ulong CreateCircle(Point centre, double radius)
        {
            return Drawing.Add(new DrawingObject { Kind = "circle", Centre = centre, Radius = radius });
        }

        public static ulong LoftSolid(ref ulong first, int count)
        {
            return Drawing.Add(new DrawingObject { Kind = "loft", MadeFrom = Array.ConvertAll(Read(ref first, count), Drawing.Get) });
        }

        public static ulong BoolIntersection(ref ulong first, int count)
        {
            return Boolean("intersection", ref first, count);
        }

        public static ulong BoolUnion(ref ulong first, int count)
        {
            return Boolean("union", ref first, count);
        }

        // A boolean consumes its operands: they leave the drawing and live on in the new solid.
        static ulong Boolean(string kind, ref ulong first, int count)
        {
            var ids = Read(ref first, count);
            var solid = new DrawingObject { Kind = kind, MadeFrom = Array.ConvertAll(ids, Drawing.Get) };
            foreach (var id in ids)
                Drawing.Objects.Remove(id);
            return Drawing.Add(solid);
        }

        public static void ObjectDelete(ulong id)
        {
            Drawing.Get(id);
            Drawing.Objects.Remove(id);
        }

        public static void ObjectTransform_Z(ulong id, double angle)
        {
            var drawingObject = Drawing.Get(id);
            double radians = angle * Math.PI / 180, cos = Math.Cos(radians), sin = Math.Sin(radians);
            var d = drawingObject.Displacement;
            drawingObject.Turn += angle;
            drawingObject.Displacement = new Point(d.X * cos - d.Y * sin, d.X * sin + d.Y * cos, d.Z);
        }

        public static void ObjectMove(ulong id, Point from, Point to)
        {
            var drawingObject = Drawing.Get(id);
            var d = drawingObject.Displacement;
            drawingObject.Displacement = new Point(d.X + to.X - from.X, d.Y + to.Y - from.Y, d.Z + to.Z - from.Z);
        }
    }

    public static class Tools
    {
        public static void AddXData(ulong id, string key, string value)
        {
            Drawing.Get(id).XData.Add(new KeyValuePair<string, string>(key, value));
        }

        public static void SetObjectColor(ulong id, byte r, byte g, byte b)
        {
            Drawing.Get(id).Color = System.Drawing.Color.FromArgb(r, g, b);
        }
    }
}
