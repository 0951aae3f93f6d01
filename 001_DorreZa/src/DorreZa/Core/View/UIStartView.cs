/*
 * Drives the startup screen: it shows one of two logos, fades a shared TweenAlpha in or out with
 * an optional finish callback, and shows loading progress on a slider and a label, with the tip
 * object visible only while progress is zero or below.
 */
using UnityEngine;

namespace DorreZa.Core.View
{
    //用途：启动界面UI
    public class UIStartView : MonoBehaviour
    {
        [SerializeField] private UITexture mLogo;
        [SerializeField] private UITexture mLogo1;
        [SerializeField] private TweenAlpha mTweenAlpha;
        [SerializeField] private UISlider sliderPercent;
        [SerializeField] private UILabel sliderPercentLabel;
        [SerializeField] private GameObject tiplabel;

        void OnDestroy()
        {
            mTweenAlpha.enabled = false;
        }

        public void SetTexture(bool isTure)
        {
            if (isTure)
            {
                mLogo.gameObject.SetActive(true);
            }
            else
            {
                mLogo1.gameObject.SetActive(true);
            }
        }

        public void StartTweenAlpha(EventDelegate.Callback callback = null)
        {
            mTweenAlpha.from = 0;
            mTweenAlpha.to = 1;
            mTweenAlpha.duration = 1f;
            mTweenAlpha.Begin();
            // Replaces the finish callback of an earlier fade (none when callback is null).
            mTweenAlpha.SetOnFinished(callback);
        }

        public void EndTweenAlpha(EventDelegate.Callback callback = null)
        {
            // Fade-out mirrors StartTweenAlpha but runs from 1 to 0 over 2 seconds instead of 1.
            mTweenAlpha.from = 1;
            mTweenAlpha.to = 0;
            mTweenAlpha.duration = 2f;
            mTweenAlpha.Begin();
            mTweenAlpha.SetOnFinished(callback);
        }


        public void SetProgress(int progress)
        {
            // Values above 100 are capped, so 150 sets the slider to 1, while 45 gives 0.45.
            if (progress > 100)
            {
                progress = 100;
            }

            sliderPercent.value = progress / 100f;

        }

        public void SetProgressText(int progress)
        {
            if (progress > 100)
            {
                progress = 100;
            }
            // The tip object is shown for 0 and negative values and hidden for any positive value;
            // the label shows the capped number, so 120 displays as 100.
            if(progress<=0)
            {
                tiplabel.SetActive(true);
            }
            else
            {
                tiplabel.SetActive(false);
            }
            sliderPercentLabel.text =progress.ToString();

        }
    }
}
