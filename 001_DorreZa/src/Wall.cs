using UnityEngine;

/// <summary>
/// 墙
/// </summary>
public class Wall
{
    /// <summary>
    /// One wall as the 3D view builds it, in metres: the centre on the floor plan, length, angle
    /// about the vertical (degrees, as CalcAngle gives it), height, thickness and the height of
    /// its centre. A wall of the standard 2.8 stands on the floor at 3.6, so its centre is at
    /// 3.6 + 2.8 / 2; Make3D shifts other heights by half the difference.
    /// </summary>
    public class WallData
    {
        public string wall_name;
        public Vector2 wall_2DPos;
        public float wall_length;
        public float wall_angle;
        public float wall_height = 2.8f;
        public float wall_thickness;
        public float wall_Y = 3.6f + 2.8f / 2;

        public WallData(Vector2 pos, float length, float angle)
        {
            wall_2DPos = pos;
            wall_length = length;
            wall_angle = angle;
        }
    }
}
