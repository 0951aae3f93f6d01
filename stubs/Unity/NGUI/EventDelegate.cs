// Stand-in for EventDelegate (NGUI store asset): a callback kept in a widget's list (onSubmit, onChange, a tween's finished list)
// and run when the widget fires that list.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    internal EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    // Appends: a second call with the same method registers it once more (the callers count on earlier handlers staying).
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    // Runs every entry of the list as it was when firing began, so a callback may change the list.
    internal static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
            if (del.callback != null)
                del.callback();
    }
}
