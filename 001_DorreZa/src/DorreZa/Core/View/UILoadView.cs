/*
 * Holds the loading screen's widgets: it switches between two backgrounds and writes a 0 to 100
 * value to a slider and its label.
 */
using UnityEngine;

namespace DorreZa.Core.View
{
	public class UILoadView : MonoBehaviour
	{
		[SerializeField]
		private UISlider sliderPercent;

		[SerializeField]
		private UILabel sliderPercentLabel;

        [SerializeField]
        private GameObject bg2d;
        [SerializeField]
        private GameObject bg3d;

        public void SetBg(string type)
        {
            // Any value other than "2D" shows the 3D background.
            if (type.Equals("2D"))
            {
                bg2d.SetActive(true);
                bg3d.SetActive(false);
            }
            else
            {
                bg3d.SetActive(true);
                bg2d.SetActive(false);
            }
        }

	    public void SetProgress (int progress)
		{
			// Values above 100 are clamped, so a step past 100 still shows a full bar.
			if (progress > 100)
			{
				progress = 100;
			}
			// The slider takes a fraction, so 70 becomes 0.7.
			sliderPercent.value = progress/100f;
	    }

		public void SetProgressText(int progress)
		{
			if (progress > 100)
			{
				progress = 100;
			}
			sliderPercentLabel.text = progress.ToString() + "% Loading...";
		}
	}
}
