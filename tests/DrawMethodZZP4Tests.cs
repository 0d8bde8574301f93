/*
 * xUnit tests run the ZZP4 draw method as the host does and check the object tree it leaves in
 * Drawing.Objects. ZZP4 clears that shared drawing first and Numbers builds fresh inputs, so no
 * test sees another's objects or removed keys.
 */
using MainFormWithIterface;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;

public class DrawMethodZZP4Tests
{
    static Dictionary<string, double> Numbers() => new Dictionary<string, double>
    {
        ["H"] = 10, ["h"] = 1, ["L"] = 100, ["L1"] = 5, ["L2"] = 5, ["W1"] = 4, ["W2"] = 2,
        ["ha"] = 0, ["va"] = 45, ["a"] = 0, ["x"] = 1, ["y"] = 2, ["z"] = 3, ["北偏角"] = 30,
    };

    // As the host does it: the plug-in's draw method, on an empty drawing.
    static (string[] Id, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> action) ZZP4()
    {
        // Only the map is cleared; ids keep counting across runs, so tests never check them.
        Drawing.Objects.Clear();
        IDrawMethod plugin = new DrawMethod_ZZP4.DrawMethod_ZZP4();
        return plugin.DrawMethod();
    }

    static void AssertAt(double x, double y, double z, Mrx.Plugin.Point point)
    {
        // Nine places absorb floating-point rounding from the angles.
        Assert.Equal(x, point.X, 9);
        Assert.Equal(y, point.Y, 9);
        Assert.Equal(z, point.Z, 9);
    }

    static double Distance(Mrx.Plugin.Point point, double x, double y) => Math.Sqrt((point.X - x) * (point.X - x) + (point.Y - y) * (point.Y - y));

    [Fact]
    public void Action_draws_one_coloured_solid_of_two_prisms_cut_by_cones()
    {
        var s = new Dictionary<string, string> { ["color"] = "Red", ["name"] = "P1" };
        var d = Numbers();
        var (id, action) = ZZP4();
        Assert.Equal(new[] { "ZZP4" }, id);
        action(s, d, new List<ulong>());

        var union = Assert.Single(Drawing.Objects.Values);
        Assert.Equal("union", union.Kind);
        // Turn takes 北偏角 and the displacement takes x, y and z, both applied to the finished
        // union.
        Assert.Equal(30, union.Turn);
        AssertAt(1, 2, 3, union.Displacement);
        Assert.Equal(Color.FromArgb(255, 0, 0), union.Color.Value);
        // Expected XData: all string entries, then all numbers as default ToString, each in
        // dictionary order.
        Assert.Equal(s.Concat(d.Select(n => new KeyValuePair<string, string>(n.Key, n.Value.ToString()))), union.XData);

        // W1/2 + W2 = 4 each side of y = 0; the floor drops L * tan(va) = 100 below h.
        double floor = 1 - 100, side = -4;
        Assert.Equal(2, union.MadeFrom.Length);
        foreach (var half in union.MadeFrom)
        {
            Assert.Equal("intersection", half.Kind);
            Assert.Equal(new[] { "loft", "loft" }, half.MadeFrom.Select(o => o.Kind));
            var prism = half.MadeFrom[0].MadeFrom;
            Assert.Equal(2, prism.Length);
            for (int i = 0; i < 2; i++)
            {
                Assert.True(prism[i].Closed);
                Assert.Equal(4, prism[i].Points.Length);
                // With H = 10 the two equal rectangles sit at z = -99 and z = -89.
                AssertAt(-105, -4, floor + 10 * i, prism[i].Points[0]);
                AssertAt(-110.5, -4, floor + 10 * i, prism[i].Points[1]);
                AssertAt(-110.5, 4, floor + 10 * i, prism[i].Points[2]);
                AssertAt(-105, 4, floor + 10 * i, prism[i].Points[3]);
            }
            var cone = half.MadeFrom[1].MadeFrom;
            Assert.Equal(2, cone.Length);
            Assert.Equal(7, cone[0].Radius);
            Assert.Equal(floor, cone[0].Centre.Z, 9);
            // Both points lie on the rim of the base circle: (-110, -4) and (-105, -2) in the
            // first half.
            Assert.Equal(7, Distance(cone[0].Centre, -110, side), 9);
            Assert.Equal(7, Distance(cone[0].Centre, -105, side / 2), 9);
            Assert.Equal(0.1, cone[1].Radius);
            // The 0.1 circle sits at the prism's corner (-105, side), H above the base.
            AssertAt(-105, side, floor + 10, cone[1].Centre);
            // Flipping side checks the second half as the mirror image at y = +4.
            side = -side;
        }
    }

    [Fact]
    public void Action_fails_on_a_missing_number_or_an_unreadable_colour()
    {
        var d = Numbers();
        // The test expects the missing number to fail before anything is drawn.
        d.Remove("北偏角");
        Assert.Throws<KeyNotFoundException>(() => ZZP4().action(new Dictionary<string, string> { ["color"] = "Red" }, d, new List<ulong>()));
        Assert.Empty(Drawing.Objects);

        // The test expects an unreadable colour to fail only after the union exists, leaving it
        // uncoloured in the drawing.
        Assert.ThrowsAny<Exception>(() => ZZP4().action(new Dictionary<string, string> { ["color"] = "not a colour" }, Numbers(), new List<ulong>()));
        var solid = Assert.Single(Drawing.Objects.Values);
        Assert.Equal("union", solid.Kind);
        Assert.Null(solid.Color);
    }
}
