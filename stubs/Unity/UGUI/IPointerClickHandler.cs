// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (Unity UI): a component told when the pointer is pressed and released
// on its object.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
