/*
 * Drives the header bar's widgets. The title text chooses one of five layouts that turn the logo,
 * title, switch, back and account widgets on or off, and it also sets the switch button's caption.
 * Button setters attach callbacks from TopView, and TpPlay shows or hides the account drop-down.
 */
using UnityEngine;
using DorreZa.Core.Model;
using DorreZa.Utils;
using DorreZa.Message;

namespace DorreZa.Core.View
{
	public class UITopView : MonoBehaviour
	{
		[SerializeField]
		private UILabel titleLabel;
		[SerializeField]
		private GameObject changeButton;
		[SerializeField]
		private UILabel changeLabel;
		[SerializeField]
		private UIButton accountButton;
		[SerializeField]
		private GameObject logo;
		[SerializeField]
		private GameObject backButton;
		[SerializeField]
		private TweenPosition tp;

		[SerializeField]
		private UIButton passwordButton;
		[SerializeField]
		private UIButton wangguanButton;
		[SerializeField]
		private UIButton zhuxiaoButton;
		public void ShowTitle(string name)
		{
			this.titleLabel.text = name;
			
			// An empty title gives layout 2. A title matching none of the checks keeps the
			// previous layout but still shows its text, and a null name throws here after the
			// label has been set.
			if(name.Equals(string.Empty))
			{
				TopViewType(2);
			}
			else if(name.Equals("注册")||name.Equals("登录")||name.Equals("绑定网关"))
			{
				// The three entry screens share layout 1 and differ only in the switch caption.
				TopViewType(1);
				if(name.Equals("注册"))
				{
					changeLabel.text="切换登录";
				}
				else if(name.Equals("登录"))
				{
					changeLabel.text="立即注册";
				}
				else
				{
					changeLabel.text="返回登录";
				}
			}
			else if(name.Equals("我的账户"))
			{
				TopViewType(5);
			}
			else if(name.Equals("1"))
			{
				// The title "1" gives layout 3 and clears the label text that was just set above.
				TopViewType(3);
				titleLabel.text=string.Empty;
			}
			else if(name.Equals("选择户型"))
			{
				TopViewType(4);
			}
		}
		/// <summary>
		/// 控制TopView的显示类型
		/// </summary>
		/// <param name="_type">Type.</param>
		private void TopViewType(int _type)
		{
			// Layout 1 shows logo, title and switch; 2 shows logo and account; 3 shows logo, back
			// and account; 4 adds the title to 3; 5 shows title and back without the logo. Any
			// other value changes nothing.
			switch (_type) 
			{
			case 1:
				logo.SetActive(true);
				titleLabel.gameObject.SetActive(true);
				changeButton.SetActive(true);
				backButton.SetActive(false);
				accountButton.gameObject.SetActive(false);

				break;
			case 2:
				logo.SetActive(true);
				titleLabel.gameObject.SetActive(false);
				changeButton.SetActive(false);
				backButton.SetActive(false);
				accountButton.gameObject.SetActive(true);
				break;
			case 3:
				logo.SetActive(true);
				titleLabel.gameObject.SetActive(false);
				changeButton.SetActive(false);
				backButton.SetActive(true);
				accountButton.gameObject.SetActive(true);
				break;
			case 4:
				logo.SetActive(true);
				titleLabel.gameObject.SetActive(true);
				changeButton.SetActive(false);
				backButton.SetActive(true);
				accountButton.gameObject.SetActive(true);
				break;
			case 5:
				logo.SetActive(false);
				titleLabel.gameObject.SetActive(true);
				changeButton.SetActive(false);
				backButton.SetActive(true);
				accountButton.gameObject.SetActive(false);
				break;
			}
				
				
		}

		/// <summary>
		/// Show and Hide act on the whole bar object, not on single widgets.
		/// </summary>
		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void SetBackButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(backButton.gameObject).onClick=callback;
		}

		public void SetChangeButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(changeButton).onClick=callback;
		}
		public void SetAccountButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(accountButton.gameObject).onClick=callback;
		}
		public void SetPasswordButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(passwordButton.gameObject).onClick=callback;
		}
		public void SetWangguanButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(wangguanButton.gameObject).onClick=callback;
		}
		public void SetZhuxiaoButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(zhuxiaoButton.gameObject).onClick=callback;
		}
		public void TpPlay(bool active)
		{
			// Only toggles the active state of the tween's GameObject.
			this.tp.gameObject.SetActive (active);
		}
    }
}
