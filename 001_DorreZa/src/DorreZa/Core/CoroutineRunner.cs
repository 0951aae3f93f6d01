using UnityEngine;

namespace DorreZa.Core
{
    /// <summary>
    /// The hidden object's script on which CoroutineManager starts its coroutines.
    /// </summary>
    internal class CoroutineRunner : MonoBehaviour
    {
    }
}
