using UnityEngine;

namespace DorreZa.Core.View
{
    //用途：构造登录界面预制体
    public class UILoginView : MonoBehaviour
    {
    }
}
