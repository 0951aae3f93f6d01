/*
 * Static conversions for a dial whose arc runs from -135 to 140 degrees. It provides a signed
 * angle between two vectors, and a mapping between a 0 to 1 percentage and a fill fraction of a
 * full circle.
 */
using UnityEngine;
using Quaternion = UnityEngine.Quaternion;
using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

public class LannotecUtils : MonoBehaviour
{
    public static float AngleBetween(Vector2 vector1, Vector2 vector2)
    {
        // The cross product term and the dot product go to Atan2, which yields a signed angle from
        // vector1 to vector2 in degrees, between -180 and 180.
        float sin = vector1.x * vector2.y - vector2.x * vector1.y;
        float cros = vector1.x * vector2.x + vector1.y * vector2.y;
        return Mathf.Atan2(sin, cros) * (180f / Mathf.PI);
    }

    public static float pctToFmt(float value)
    {
        // Example: 0 maps to -135 degrees and fill 0.125, while 1 maps to 140 degrees and fill
        // about 0.889.
        float r = value * 275.0f - 135;
        return (r + 180.0f) / 360;
    }

    public static float fmtToPct(float value)
    {
        float r = value * 360f - 180.0f;
        float k = 0;
        // This is the inverse of pctToFmt, with angles outside the dial arc clamped to 0 or 1.
        if (r < -135)
        {
            r = -135;
            k = 0;
        }
        else if (r > 140)
        {
            r = 140;
            k = 1;
        }
        else
        {
            k = (r + 135) / 275.0f;
        }
        return k;
    }
}
