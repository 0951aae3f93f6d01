/*
 * Checks LineTools' plane geometry against hand-worked points. Near compares vectors to three
 * decimals so that float rounding does not fail a test. The loop tests work on point-name lists,
 * IsAreaContains on coordinates.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace DorreZa.Tests
{
    // The plane geometry of the 2D editor's walls: projections, crossings, offsets, rays and which loop holds which.
    public class LineToolsTests
    {
        static void Near(Vector2 expected, Vector2 actual)
        {
            Assert.Equal(expected.x, actual.x, 3);
            Assert.Equal(expected.y, actual.y, 3);
        }

        [Fact]
        public void CalcPointToLine_IsTheFootOnTheWholeLine()
        {
            // The foot of (100, 0) on the line through (0, 0) and (100, 100) is (50, 50); (150,
            // 40) projects to (150, 0), past the segment's end at 100, so the result is not
            // clamped to the segment.
            Near(new Vector2(50, 50), LineTools.CalcPointToLine(new Vector2(0, 0), new Vector2(100, 100), new Vector2(100, 0)));
            Near(new Vector2(150, 0), LineTools.CalcPointToLine(new Vector2(0, 0), new Vector2(100, 0), new Vector2(150, 40)));
            // When both ends are the same point there is no direction, and the result is that
            // point whatever is projected.
            Near(new Vector2(7, 7), LineTools.CalcPointToLine(new Vector2(7, 7), new Vector2(7, 7), new Vector2(0, 40)));
        }

        [Fact]
        public void GetIntersection_MeetsSegmentsOnlyWithinTheirEnds()
        {
            Vector2 cross = Vector2.zero;
            Assert.Equal(1, LineTools.GetIntersection(new Vector2(0, 0), new Vector2(100, 100), new Vector2(0, 100), new Vector2(100, 0), ref cross));
            Near(new Vector2(50, 50), cross);
            // Segments that only touch at an end, here (100, 0), still count as crossing.
            Assert.Equal(1, LineTools.GetIntersection(new Vector2(0, 0), new Vector2(100, 0), new Vector2(100, 0), new Vector2(100, 80), ref cross));
            Near(new Vector2(100, 0), cross);

            cross = new Vector2(-1, -1);
            // The lines cross at (50, 50), but that is past the first segment's end at (40, 40),
            // so the result is 0.
            Assert.Equal(0, LineTools.GetIntersection(new Vector2(0, 0), new Vector2(40, 40), new Vector2(0, 100), new Vector2(100, 0), ref cross));
            Assert.Equal(0, LineTools.GetIntersection(new Vector2(0, 0), new Vector2(100, 0), new Vector2(0, 10), new Vector2(100, 10), ref cross));
            // Neither call that returned 0 wrote to cross, so it keeps the value set before them.
            Near(new Vector2(-1, -1), cross);
        }

        // Make2D passes its CalcAngle(A, B): degrees from +x turning clockwise (a wall going up is 270, up-right 315).
        [Theory]
        [InlineData(100f, 0f, 0f)]
        [InlineData(0f, 100f, 270f)]
        [InlineData(100f, 100f, 315f)]
        [InlineData(-100f, -50f, 180f - 26.56505f)]
        public void GetVerticalPos_OffsetsBothSidesAcrossTheWall(float dx, float dy, float calcAngle)
        {
            Vector2 pos = new Vector2(20, 30);
            Vector2[] sides = LineTools.GetVerticalPos(pos, 4, calcAngle * Mathf.Deg2Rad);
            foreach (Vector2 side in sides)
            {
                Assert.Equal(4f, Vector2.Distance(pos, side), 3);
                // A zero dot product with the wall's direction (dx, dy) means the offset is square
                // to the wall.
                Assert.Equal(0f, (side.x - pos.x) * dx + (side.y - pos.y) * dy, 2);
            }
            // The two sides lie on opposite sides of pos, so their midpoint is pos itself.
            Near(pos, (sides[0] + sides[1]) / 2);
        }

        [Fact]
        public void CalcPointOnArcAndGetRay_PointTheWayTheyAreTold()
        {
            Near(new Vector2(10, 15), LineTools.CalcPointOnArc(new Vector2(10, 10), 5, 90));
            // Angles are in degrees and turn counter-clockwise from +x: 90 is straight up, 180 is
            // to the left.
            Near(new Vector2(5, 10), LineTools.CalcPointOnArc(new Vector2(10, 10), 5, 180));
            // The direction (3, 4) has length 5, so scaling it to length 5000 gives (3000, 4000).
            Near(new Vector2(3000, 4000), LineTools.GetRay(Vector2.zero, new Vector2(3, 4), 5000));
        }

        [Fact]
        public void IsEqualAndIsContains_CompareLoopsByTheirPoints()
        {
            List<string> square = new List<string> { "P1", "P2", "P3", "P4" };
            List<string> outer = new List<string> { "P1", "P2", "P5", "P6", "P3", "P4" };
            List<string> rest;
            // The same points starting at a different place in the loop are still equal; one
            // changed name makes them differ.
            Assert.True(LineTools.IsEqual(square, new List<string> { "P3", "P4", "P1", "P2" }));
            Assert.False(LineTools.IsEqual(square, new List<string> { "P1", "P2", "P3", "P9" }));

            // rest holds the inner loop's points that the outer loop lacks; outer's extra points
            // P5 and P6 do not appear in it.
            Assert.True(LineTools.IsContains(outer, square, out rest));
            Assert.Empty(rest);
            // A loop does not contain itself.
            Assert.False(LineTools.IsContains(square, square, out rest));
            Assert.False(LineTools.IsContains(outer, new List<string> { "P1", "P9", "P4" }, out rest));
            // P9 is the only point of the inner list missing from outer, so it is what rest
            // reports.
            Assert.Equal(new[] { "P9" }, rest);
        }

        [Fact]
        public void IsAreaContains_NeedsOnePointInsideAndNoneOutside()
        {
            Vector2[] square = { new Vector2(0, 0), new Vector2(400, 0), new Vector2(400, 300), new Vector2(0, 300) };
            // (200, 0) lies on the square's edge and (200, 150) strictly inside, which is enough.
            Assert.True(LineTools.IsAreaContains(square, new[] { new Vector2(200, 0), new Vector2(200, 150) }));
            // Every corner lies on the boundary, so no point is strictly inside.
            Assert.False(LineTools.IsAreaContains(square, square));
            Assert.False(LineTools.IsAreaContains(square, new[] { new Vector2(200, 150), new Vector2(500, 150) }));
        }
    }
}
