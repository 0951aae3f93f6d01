/*
 * Checks TriangleSubdivisionForArea's static helpers against one concave outline, L, whose area is
 * 200 × 200 − 100 × 100 = 30000. The tests cover point containment, area with either winding, the
 * centre used for the area label, and triangulation. Each triangle's winding is checked with the
 * local SignedArea helper.
 */
using UnityEngine;
using Xunit;

namespace DorreZa.Tests
{
    // Room outline maths: point in polygon, area in plan units, centre for the area label, ear-clipping triangulation.
    public class TriangleSubdivisionForAreaTests
    {
        // An L-shaped room, counter-clockwise: 200 x 200 less its 100 x 100 upper-right corner.
        static readonly Vector2[] L =
        {
            new Vector2(0, 0), new Vector2(200, 0), new Vector2(200, 100),
            new Vector2(100, 100), new Vector2(100, 200), new Vector2(0, 200),
        };

        /// <summary>
        /// Half the 2D cross product, so counter-clockwise triangles come out positive. For
        /// example, (0,0), (200,0), (200,100) gives (200·100 − 200·0)/2 = 10000.
        /// </summary>
        static float SignedArea(Vector2 a, Vector2 b, Vector2 c)
        {
            return ((b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y)) / 2;
        }

        /// <summary>
        /// (50,50) lies in the lower arm and (50,150) in the upper arm. (150,150) lies in the
        /// cut-out corner, which is inside the bounding box but outside the outline. (250,50) lies
        /// beyond the box.
        /// </summary>
        [Theory]
        [InlineData(50f, 50f, true)]
        [InlineData(50f, 150f, true)]
        [InlineData(150f, 150f, false)]
        [InlineData(250f, 50f, false)]
        public void IsPointInPolygon_FollowsAConcaveOutline(float x, float y, bool inside)
        {
            Assert.Equal(inside, TriangleSubdivisionForArea.IsPointInPolygon(new Vector2(x, y), L));
        }

        [Fact]
        public void CalculateArea_IsPositiveEitherWayRound()
        {
            Vector2[] reversed = (Vector2[])L.Clone();
            System.Array.Reverse(reversed);
            // The reversed outline expects the same positive value, so the area must not depend on
            // winding.
            Assert.Equal(30000f, TriangleSubdivisionForArea.CalculateArea(L), 2);
            Assert.Equal(30000f, TriangleSubdivisionForArea.CalculateArea(reversed), 2);
        }

        [Fact]
        public void CalcAreaCore_IsTheCentroidOrTheMeanOfAFlatOutline()
        {
            Vector2 c = TriangleSubdivisionForArea.CalcAreaCore(L);
            // L splits into a 200 × 100 block centred at (100,50) and a 100 × 100 block centred at
            // (50,150). The area-weighted x is (100·20000 + 50·10000)/30000 = 250/3, and y works
            // out the same.
            Assert.Equal(250f / 3, c.x, 2);
            Assert.Equal(250f / 3, c.y, 2);
            // Collinear points enclose no area, so the expected result is their mean, x = (0 + 10
            // + 50)/3 = 20.
            Vector2 flat = TriangleSubdivisionForArea.CalcAreaCore(new[] { new Vector2(0, 0), new Vector2(10, 0), new Vector2(50, 0) });
            Assert.Equal(20f, flat.x, 3);
            Assert.Equal(0f, flat.y, 3);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TriangulatePolygon_CoversTheOutlineWithNMinus2TrianglesOfOneWinding(bool clockwise)
        {
            int[] tris = TriangleSubdivisionForArea.TriangulatePolygon(L, clockwise);
            // Six vertices give 4 triangles, or 12 indices.
            Assert.Equal(3 * (L.Length - 2), tris.Length);
            float total = 0;
            for (int i = 0; i < tris.Length; i += 3)
            {
                float area = SignedArea(L[tris[i]], L[tris[i + 1]], L[tris[i + 2]]);
                // A negative signed area means clockwise, so every triangle must follow the
                // requested winding.
                Assert.True(clockwise ? area < 0 : area > 0);
                total += Mathf.Abs(area);
            }
            Assert.Equal(30000f, total, 2);
        }
    }
}
