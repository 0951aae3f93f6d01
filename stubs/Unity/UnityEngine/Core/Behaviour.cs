// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled and disabled; a MonoBehaviour gets
// OnEnable/OnDisable when the flag changes on a live object.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (this is MonoBehaviour mb)
                    EngineLoop.Refresh(mb);
            }
        }
    }
}
