// Stand-in for UnityEngine.GUI (Unity engine, immediate-mode GUI): nothing is drawn; a button reports a click when the mouse is
// released inside its rectangle (GUI space: pixels from the screen's top left) in the frame OnGUI runs.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            if (!Input.GetMouseButtonUp(0))
                return false;
            Vector3 mouse = Input.mousePosition;
            return position.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
        }
    }
}
