// Stand-in for the Vectrosity LineManager (Vectrosity asset): the component that keeps the lines added to it. A line added with a
// time of 0 stays until DisableLine; with a time above 0 it is disabled that many seconds later.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public class LineManager : MonoBehaviour
    {
        public List<VectorLine> lines = new List<VectorLine>();
        readonly Dictionary<VectorLine, float> endTimes = new Dictionary<VectorLine, float>();

        public int lineCount
        {
            get { return lines.Count; }
        }

        public void AddLine(VectorLine vectorLine, Transform thisTransform, float time)
        {
            lines.Add(vectorLine);
            if (time > 0f)
                endTimes[vectorLine] = Time.time + time;
        }

        public void DisableLine(VectorLine vectorLine)
        {
            lines.Remove(vectorLine);
            endTimes.Remove(vectorLine);
            vectorLine.Hide();
        }

        void Update()
        {
            foreach (KeyValuePair<VectorLine, float> entry in new List<KeyValuePair<VectorLine, float>>(endTimes))
                if (Time.time >= entry.Value)
                    DisableLine(entry.Key);
        }
    }
}
