/*
 * Builds one solid from the dimensions in d. Two identical skewed four-sided prisms are lofted
 * between a bottom outline at height h0 and a top outline at h0+H. Each prism is intersected with
 * a cone lofted from a radius-7 base circle up to a 0.1 circle at one of the prism's top corners.
 * The two intersections are unioned, rotated about Z and moved to (x,y,z). The union then gets
 * every entry of s and d as extended data and the colour in s["color"].
 */
using MainFormWithIterface;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web.UI.WebControls;

namespace DrawMethod_ZZP4
{
        public class DrawMethod_ZZP4:IDrawMethod
        {

            /// <summary>
            /// Returns the id "ZZP4" paired with the drawing action. Every d key read below and
            /// s["color"] must exist, or the indexer throws KeyNotFoundException before anything is
            /// drawn.
            /// </summary>
            public (string[] Id, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> action) DrawMethod()
            {
                return (new string[] { "ZZP4" }, (s, d, tempIds) =>
                {
                    double H = d["H"];
                    double h = d["h"];
                    double L = d["L"];
                    double l1 = d["L1"];
                    double l2 = d["L2"];
                    double W1 = d["W1"];
                    double W2 = d["W2"];
                    // These three angles arrive in degrees and are converted to radians for
                    // Math.Cos and Math.Tan; the value read under "北偏角" is passed on unconverted.
                    double ha = d["ha"] * Math.PI / 180;
                    double va = d["va"] * Math.PI / 180;
                    double a = d["a"] * Math.PI / 180;
                    double x = d["x"];
                    double y = d["y"];
                    double z = d["z"];
                    double θ = d["北偏角"];

                    #region 2s

                    // With L=10, ha=0, l1=5: x7=10, x6=15, x8=0. With W1=4, W2=2, w=4, so the
                    // outline spans y from -4 to 4. h0 lowers the base by x7·tan(va) from h.
                    double x7 = L * Math.Cos(ha);
                    double x6 = L * Math.Cos(ha) + l1;
                    double x8 = x6 * Math.Tan(ha);
                    double w = W1 / 2 + W2;
                    double h0 = x7 * Math.Tan(-va) + h;
                    // Corners in order: near-left, far-left, far-right, near-right. The far end
                    // lies l2+0.5 beyond x=-x6 and is shifted sideways by the same length times
                    // tan(ha), which gives the parallelogram skew.
                    Mrx.Plugin.Point[] points17 = new Mrx.Plugin.Point[]
                    {
                    new Mrx.Plugin.Point(-x6,-x8-w,h0),
                    new Mrx.Plugin.Point(-x6-l2-0.5, -x8-w -(l2+0.5) * Math.Tan(ha),h0),
                    new Mrx.Plugin.Point(-x6-l2-0.5, -x8+w -(l2+0.5) * Math.Tan(ha),h0),
                    new Mrx.Plugin.Point(-x6, -x8+w,h0),
                    };
                    Mrx.Plugin.Point[] points18 = new Mrx.Plugin.Point[]
                    {
                   new Mrx.Plugin.Point(-x6,-x8-w,h0+H),
                    new Mrx.Plugin.Point(-x6-l2-0.5, -x8-w -(l2+0.5) * Math.Tan(ha),h0+H),
                    new Mrx.Plugin.Point(-x6-l2-0.5, -x8+w -(l2+0.5) * Math.Tan(ha),h0+H),
                    new Mrx.Plugin.Point(-x6, -x8+w,h0+H),
                    };
                    ulong gon1 = CCreateObject.CreatePline(ref points17[0], points17.Count(), true);
                    ulong gon2 = CCreateObject.CreatePline(ref points18[0], points18.Count(), true);
                    ulong[] array1 = { gon1, gon2 };
                    // The two closed outlines have matching corner order, so the loft joins them
                    // into a straight prism; the outlines are deleted once the solid exists.
                    ulong gonPrism1 = CCreateObject.LoftSolid(ref array1[0], array1.Count());
                    CCreateObject.ObjectDelete(gon1);
                    CCreateObject.ObjectDelete(gon2);

                    #endregion

                    #region 1s
                    #region 2小球
                    // Two points fix the base circle. The first sits on the left long edge at
                    // distance l2 (not l2+0.5). The second sits on the near end, W2 inward from
                    // the left corner.
                    double x2 = -x6 - l2;
                    double x3 = -x8 - w - l2 * Math.Tan(ha);
                    double x4 = -x6;
                    double x9 = -x8 - w + W2;
                    int radius1 = 7;
                    // var3_2 - var4_2·y is the x of every point equidistant from both points. It
                    // divides by x4-x2 = l2, so l2 = 0 divides by zero.
                    double var3_2 = (x4 * x4 - x2 * x2 + x9 * x9 - x3 * x3) / (2 * x4 - 2 * x2);
                    double var4_2 = (x9 - x3) / (x4 - x2);
                    double x17_2 = 1 + var4_2 * var4_2;
                    double x18_2 = 2 * (x2 - var3_2) * var4_2 - 2 * x3;
                    double x19_2 = (x2 - var3_2) * (x2 - var3_2) + x3 * x3 - radius1 * radius1;
                    // This solves the quadratic for the y of a radius-7 centre on that bisector,
                    // taking the smaller root. Example (ha=0, x6=15, w=4, W2=2, l2=10): points
                    // (-25,-4) and (-15,-2) give centre (-19.06,-7.70). If the points are over 14
                    // apart, the root is NaN.
                    double x21_2 = (-x18_2 - Math.Sqrt(x18_2 * x18_2 - 4 * x17_2 * x19_2)) / (2 * x17_2);

                    ulong gonBaseCircle1 = CCreateObject.CreateCircle(new Mrx.Plugin.Point(var3_2 - var4_2 * x21_2, x21_2, h0), radius1);
                    #endregion
                    #region 1小球
                    // The tiny tip circle sits on the top-left near corner, which makes the loft a
                    // near-pointed cone.
                    ulong gonTipCircle1 = CCreateObject.CreateCircle(new Mrx.Plugin.Point(-x6, -x8 - w, h0 + H), 0.1);
                    #endregion
                    #region 1作为底 2做切体
                    ulong[] circles1 = { gonBaseCircle1, gonTipCircle1 };
                    ulong gonCone1 = CCreateObject.LoftSolid(ref circles1[0], circles1.Count());

                    CCreateObject.ObjectDelete(gonBaseCircle1);
                    CCreateObject.ObjectDelete(gonTipCircle1);
                    #endregion
                    #endregion

                    #region 1-2交==圆台
                    ulong[] var27_0 = { gonPrism1, gonCone1 };  //圆台
                    // Keeping only the cone volume inside the prism gives the truncated-cone
                    // piece.
                    ulong gonIntersection1 = CCreateObject.BoolIntersection(ref var27_0[0], var27_0.Count());
                    #endregion

                    #region 4s
                    // Same corners as the first prism, so the second intersection gets its own
                    // prism solid.
                    Mrx.Plugin.Point[] points8 = new Mrx.Plugin.Point[]
                    {
                    new Mrx.Plugin.Point(-x6,-x8-w,h0),
                    new Mrx.Plugin.Point(-x6-l2-0.5, -x8-w -(l2+0.5) * Math.Tan(ha),h0),
                    new Mrx.Plugin.Point(-x6-l2-0.5, -x8+w -(l2+0.5) * Math.Tan(ha),h0),
                    new Mrx.Plugin.Point(-x6, -x8+w,h0),
                    };
                    Mrx.Plugin.Point[] points9 = new Mrx.Plugin.Point[]
                    {
                    new Mrx.Plugin.Point(-x6,-x8-w,h0+H),
                    new Mrx.Plugin.Point(-x6-l2-0.5, -x8-w -(l2+0.5) * Math.Tan(ha),h0+H),
                    new Mrx.Plugin.Point(-x6-l2-0.5, -x8+w -(l2+0.5) * Math.Tan(ha),h0+H),
                    new Mrx.Plugin.Point(-x6, -x8+w,h0+H),
                     };
                    ulong gon3 = CCreateObject.CreatePline(ref points8[0], points8.Count(), true);
                    ulong gon4 = CCreateObject.CreatePline(ref points9[0], points9.Count(), true);
                    ulong[] array2 = { gon3, gon4 };
                    ulong gonPrism2 = CCreateObject.LoftSolid(ref array2[0], array2.Count());
                    CCreateObject.ObjectDelete(gon3);
                    CCreateObject.ObjectDelete(gon4);
                    #endregion

                    #region 3s
                    #region 1小球
                    // Mirror of the left side: the points lie on the right long edge and W2 inward
                    // from the right near corner.
                    double x10 = -x6 - l2;
                    double x11 = -x8 + w - l2 * Math.Tan(ha);
                    double x12 = -x6;
                    double x13 = -x8 + w - W2;
                    int radius2 = 7;
                    double var3_1 = (x12 * x12 - x10 * x10 + x13 * x13 - x11 * x11) / (2 * x12 - 2 * x10);
                    double var4_1 = (x13 - x11) / (x12 - x10);
                    double x17 = 1 + var4_1 * var4_1;
                    double x18 = 2 * (x10 - var3_1) * var4_1 - 2 * x11;
                    double x19 = (x10 - var3_1) * (x10 - var3_1) + x11 * x11 - radius2 * radius2;
                    // This takes the larger root, placing this centre on the opposite side from
                    // the left cone's.
                    double x21 = (-x18 + Math.Sqrt(x18 * x18 - 4 * x17 * x19)) / (2 * x17);

                    ulong gonBaseCircle2 = CCreateObject.CreateCircle(new Mrx.Plugin.Point(var3_1 - var4_1 * x21, x21, h0), radius2);
                    #endregion
                    #region 4小球
                    ulong gonTipCircle2 = CCreateObject.CreateCircle(new Mrx.Plugin.Point(-x6, -x8 + w, h0 + H), 0.1);
                    #endregion
                    #region 3作为底 4做切体
                    ulong[] circles2 = { gonBaseCircle2, gonTipCircle2 };
                    ulong gonCone2 = CCreateObject.LoftSolid(ref circles2[0], circles2.Count());

                    CCreateObject.ObjectDelete(gonBaseCircle2);
                    CCreateObject.ObjectDelete(gonTipCircle2);
                    #endregion

                    #region 3-4交==圆台
                    ulong[] var27_1 = { gonPrism2, gonCone2 };  //圆台
                    ulong gonIntersection2 = CCreateObject.BoolIntersection(ref var27_1[0], var27_1.Count());
                    #endregion

                    // The two side pieces are merged, and only this union is positioned and
                    // tagged.
                    ulong[] var28 = { gonIntersection1, gonIntersection2 };
                    ulong gonUnion1 = CCreateObject.BoolUnion(ref var28[0], var28.Count());


                    // Rotation is applied while the solid is still in its local frame; the move
                    // from the origin to (x,y,z) comes after it.
                    CCreateObject.ObjectTransform_Z(gonUnion1, θ);
                    CCreateObject.ObjectMove(gonUnion1, default(Mrx.Plugin.Point), new Mrx.Plugin.Point(x, y, z));


                    // Every string entry, including "color", becomes extended data under its own
                    // key.
                    foreach (var temp in s)
                    {
                        Tools.AddXData(gonUnion1, temp.Key, temp.Value);
                    }
                    // Every numeric entry is stored as its ToString text, with angles as given in
                    // degrees.
                    foreach (var temp in d)
                    {
                        Tools.AddXData(gonUnion1, temp.Key, temp.Value.ToString());
                    }
                    // WebColorConverter parses the colour text, such as a named colour or
                    // "#RRGGBB", and its red, green and blue bytes set the object colour.
                    var temp1 = (System.Drawing.Color)new WebColorConverter().ConvertFromString(s["color"]);
                    Tools.SetObjectColor(gonUnion1, temp1.R, temp1.G, temp1.B);
                    #endregion
                });
            }

        }
}
