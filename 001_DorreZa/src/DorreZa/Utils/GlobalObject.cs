/*
 * Keeps one MonoBehaviour alive across scene loads. On Start it records whether the screen aspect
 * ratio matches 4:3 and opens the start view. Each frame it quits the application while Escape is
 * held. It pairs app lifecycle events with the mqtt calls: pausing or quitting always closes, and
 * resuming restarts only under the conditions checked in OnApplicationPause.
 */
using UnityEngine;
using DorreZa.Core.View;
using DorreZa.Core;

namespace DorreZa.Utils
{
    /// <summary>
    /// 全局 一直存在 
    /// </summary>
    public class GlobalObject : MonoBehaviour
    {
        // 静态全局实例
        public static GlobalObject Instance;

        // 是否以屏幕分辨率为标准进行缩放
        // 当屏幕比例为标准时（1440/1080），则视为不缩放
        public bool ScreenScale;

        void Awake()
        {
            // 创建一个实例
            if (Instance== null)
            {
                // Only the first instance to wake becomes Instance. A later GlobalObject still
                // calls DontDestroyOnLoad on itself, but Instance keeps pointing at the first one.
                Instance = this;
            }
            //游戏状态控制器跨场景不销毁
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            // 判断屏幕比例
            ScreenScale = GetScreenScale();

            // 进入第一个场景
            StartUI();
        }
        void Update()
        {
            //按返回键退出应用
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }
        }

        /// <summary>
        /// 退出前台执行的函数（按下Home键、锁屏、长时间登陆必现、弹出推送通知栏、家居切换后台）
        /// </summary>
        /// <param name="isPause"></param>
        private void OnApplicationPause(bool isPause)
        {
            string loadedLevelName = Application.loadedLevelName;//获取当前场景
            if (isPause)//如果获取的停止标志位
            {
                // Closing happens on every pause, whatever scene is loaded.
                mqtt.CloseMqtt();

            }
            else//程序重新进入前台执行的函数
            {
                // Resuming restarts the connection only in the Home or Home3D scene, and only when
                // gwIds is non-null with at least one entry. Otherwise the connection closed on
                // pause stays closed.
                if ((loadedLevelName.Equals("Home") || loadedLevelName.Equals("Home3D")) && mqtt.gwIds != null && mqtt.gwIds.Count > 0)
                {
                    mqtt.StartMqtt(mqtt.gwIds);
                }
            }
        }

        //程序彻底关闭执行
        private void OnApplicationQuit()
        {
            mqtt.CloseMqtt();
        }

        /// <summary>
        /// 进入第一个场景
        /// </summary>
        void StartUI()
        {
            // 打开第一个场景：开始界面
            Singleton<StartView>.Instance.OpenView();
        }

        /// <summary>
        /// 判断屏幕比例
        /// </summary>
        /// <returns></returns>
        bool GetScreenScale()
        {
            // Both ratios are rounded to two-decimal strings before comparing. 1440x1080 gives
            // 1.3333, formatted "1.33", which equals (4/3) "1.33", so the result is true.
            // 1920x1080 gives "1.78", so the result is false. Any ratio that rounds to 1.33 counts
            // as 4:3.
            string currentScale = ((float)Screen.width / Screen.height).ToString("f2");//当前分辨率（小数点后俩位）
            string standardScale = (4f / 3f).ToString("f2");//标准分辨率（小数点后俩位）
            if (currentScale == standardScale)
            {
                return true;
            }
            return false;
        }
    }
}
