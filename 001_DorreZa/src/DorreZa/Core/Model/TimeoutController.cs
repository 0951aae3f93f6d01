using System.Collections;
using UnityEngine;
using DorreZa.Message;

namespace DorreZa.Core.Model
{
    /// <summary>
    /// Calls back once the given seconds have passed, unless stopped before. Starting again replaces the pending call.
    /// </summary>
    public class TimeoutController : MonoBehaviour
    {
        private Coroutine mTimeOut;

        public void StartTimeOut(float seconds, Callback callback)
        {
            StopTimeOut();
            mTimeOut = StartCoroutine(TimeOut(seconds, callback));
        }

        public void StopTimeOut()
        {
            if (mTimeOut != null)
            {
                StopCoroutine(mTimeOut);
                mTimeOut = null;
            }
        }

        private IEnumerator TimeOut(float seconds, Callback callback)
        {
            yield return new WaitForSeconds(seconds);
            mTimeOut = null;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
