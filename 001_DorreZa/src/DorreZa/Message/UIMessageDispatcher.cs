using UnityEngine;

namespace DorreZa.Message
{
    /// <summary>
    /// The hidden object's script that gives UIMessageManager its frame update.
    /// </summary>
    internal class UIMessageDispatcher : MonoBehaviour
    {
        void Update()
        {
            UIMessageManager.Update();
        }
    }
}
