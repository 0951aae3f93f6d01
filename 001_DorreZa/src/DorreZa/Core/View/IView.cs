using UnityEngine;
using DorreZa.Net;

namespace DorreZa.Core.View
{
    /// <summary>
    /// A view as ViewTree and other views handle it without knowing its class.
    /// </summary>
    public interface IView
    {
        Transform transform { get; }

        GameObject gameObject { get; }

        bool IsStatic { get; }

        bool IsFullUI { get; }

        ViewZType zType { get; }

        void OpenView();

        void OpenViewData(Data data);

        void CloseView(bool showPrevFullUI = true);
        void CancelUpdateHandler();

        void Destroy();
    }
}
