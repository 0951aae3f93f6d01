using UnityEngine;

namespace DorreZa
{
    /// <summary>
    /// The program's log: writes through the engine's Debug log.
    /// </summary>
    public static class ClientLogger
    {
        public static void Info(string message)
        {
            Debug.Log(message);
        }
    }
}
