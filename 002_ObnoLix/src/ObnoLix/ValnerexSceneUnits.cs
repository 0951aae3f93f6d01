/*
 * Serializable outline data: LPA holds a list of PointArray entries, each with _Vector3 points, an
 * isClose value and AllLines.
 */
using Newtonsoft.Json;
using UnityEngine;
namespace ObnoLix
{
    public struct LPA
    {
        public System.Collections.Generic.List<PointArray> ListPoint { get; set; }
    }
    public struct PointArray
    {
        public System.Collections.Generic.List<_Vector3> PointProperty { get; set; }
        public isClose _isClose { get; set; }
        public int AllLines { get; set; }
    }
}
