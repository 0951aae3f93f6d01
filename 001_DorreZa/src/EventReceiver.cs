/*
 * Calls a stored method name on a stored GameObject through SendMessage, passing the sender.
 */
using UnityEngine;

public class EventReceiver
{
    private GameObject _receiver;
    private string _func;

    public EventReceiver(GameObject receiver, string func)
    {
        _receiver = receiver;
        _func = func;
    }

    public void send(GameObject sender)
    {
        // Also false once the receiver has been destroyed.
        if (_receiver && !string.IsNullOrEmpty(_func))
        {
            _receiver.SendMessage(_func, sender, SendMessageOptions.DontRequireReceiver);
        }
    }
}
