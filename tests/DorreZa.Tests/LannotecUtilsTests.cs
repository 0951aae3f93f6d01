/*
 * Checks the dial conversions in LannotecUtils: pctToFmt turns a 0..1 level into a fraction of a
 * full turn, fmtToPct turns that back with clamping, and AngleBetween gives a signed angle in
 * degrees.
 */
using UnityEngine;
using Xunit;

namespace DorreZa.Tests
{
    // The dial maths of the control panels: a 0..1 value on the -135..140 degree arc and back.
    public class LannotecUtilsTests
    {
        [Fact]
        public void PctToFmt_MapsTheEndsOfTheRangeOntoTheArc()
        {
            // 0.125 of a turn is 45 degrees, which is -135 shifted by 180; 320/360 is 140 shifted
            // the same way.
            Assert.Equal(0.125f, LannotecUtils.pctToFmt(0f), 4);
            Assert.Equal(320f / 360f, LannotecUtils.pctToFmt(1f), 4);
        }

        [Theory]
        [InlineData(0f)]
        [InlineData(0.4f)]
        [InlineData(1f)]
        public void FmtToPct_IsTheInverseOfPctToFmt(float pct)
        {
            Assert.Equal(pct, LannotecUtils.fmtToPct(LannotecUtils.pctToFmt(pct)), 4);
        }

        [Theory]
        [InlineData(0.05f, 0f)]
        [InlineData(0.95f, 1f)]
        public void FmtToPct_ClampsAnglesOutsideTheArc(float fmt, float pct)
        {
            // 0.05 is 18 degrees, before the arc's start at 45, so it clamps to 0; 0.95 is 342,
            // past the end at 320, so it clamps to 1.
            Assert.Equal(pct, LannotecUtils.fmtToPct(fmt));
        }

        [Fact]
        public void AngleBetween_IsSignedAndCounterClockwisePositive()
        {
            Assert.Equal(90f, LannotecUtils.AngleBetween(new Vector2(1, 0), new Vector2(0, 1)), 3);
            Assert.Equal(-90f, LannotecUtils.AngleBetween(new Vector2(0, 1), new Vector2(1, 0)), 3);
            Assert.Equal(180f, LannotecUtils.AngleBetween(new Vector2(1, 0), new Vector2(-1, 0)), 3);
        }
    }
}
