using UnityEngine;

/// <summary>
/// Base of the project's own scripts of the older framework (MsgMono, LSTest).
/// </summary>
public class NewMono : MonoBehaviour
{
}
