// Stand-in for UnityEngine.LayerMask (Unity engine): layer names to numbers. The engine's built-in layers keep their numbers;
// the project's own layers take the free user slots (8 to 31) in the order they are first named.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> layers = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
        };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            int index = layers.IndexOf(layerName);
            if (index >= 0)
                return index;
            if (layers.Count == 32)
                return -1;
            layers.Add(layerName);
            return layers.Count - 1;
        }
    }
}
