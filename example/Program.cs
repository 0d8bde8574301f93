// The host's part, and no more: it makes the ZZP4 plug-in, takes the draw method whose Id is the first
// argument, calls its action with the other arguments (key=value) and prints what is left in the drawing.
using MainFormWithIterface;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace example
{
    static class Program
    {
        /// <summary>
        /// Returns 1 when the first argument is missing or is not an Id of the draw method,
        /// otherwise 0.
        /// </summary>
        static int Main(string[] args)
        {
            IDrawMethod plugin = new DrawMethod_ZZP4.DrawMethod_ZZP4();
            var method = plugin.DrawMethod();
            // Length is tested first so args[0] exists; the Id must equal an array entry exactly.
            if (args.Length == 0 || !method.Id.Contains(args[0]))
            {
                Console.WriteLine($"No draw method has the Id '{args.FirstOrDefault()}'.");
                return 1;
            }
            var s = new Dictionary<string, string>();
            var d = new Dictionary<string, double>();
            foreach (var arg in args.Skip(1))
            {
                // At most two parts, so name=a=b gives key name and value a=b.
                var pair = arg.Split(new[] { '=' }, 2);
                // Invariant parsing makes va=45 a number in any culture; color=Red stays a string,
                // and a repeated key keeps its last value.
                if (double.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                    d[pair[0]] = number;
                else
                    s[pair[0]] = pair[1];
            }
            method.action(s, d, new List<ulong>());
            // The drawing is static; operands a boolean consumed are gone from it and appear only
            // under made from.
            foreach (var entry in Drawing.Objects)
            {
                var o = entry.Value;
                Console.WriteLine($"{entry.Key}: {o.Kind}, turn {o.Turn}, displacement {Format(o.Displacement)}, colour {o.Color?.ToString() ?? "none"}");
                Console.WriteLine("  XData: " + string.Join(", ", o.XData.Select(x => $"{x.Key}={x.Value}")));
                Console.WriteLine("  made from:");
                PrintParts(o, "    ");
            }
            return 0;
        }

        static void PrintParts(DrawingObject solid, string indent)
        {
            foreach (var part in solid.MadeFrom)
            {
                // Plines and circles are leaves; other kinds such as loft or union recurse into
                // MadeFrom, indented two more spaces.
                if (part.Kind == "pline")
                    Console.WriteLine($"{indent}{(part.Closed ? "closed " : "")}pline {string.Join(" ", part.Points.Select(Format))}");
                else if (part.Kind == "circle")
                    Console.WriteLine($"{indent}circle at {Format(part.Centre)}, radius {part.Radius}");
                else
                {
                    Console.WriteLine(indent + part.Kind);
                    PrintParts(part, indent + "  ");
                }
            }
        }

        /// <summary>
        /// Three decimals at most, trailing zeros dropped, dot separator: (-110.5, -4, -99).
        /// </summary>
        static string Format(Mrx.Plugin.Point point) => FormattableString.Invariant($"({point.X:0.###}, {point.Y:0.###}, {point.Z:0.###})");
    }
}
