// Stand-in for the 3D view's panel prefabs (Unity engine assets, Prefab/UI/3DControl): what they hold that no rule can infer,
// done to the new prefab from Prefabs' table. As every NGUI prefab they lie on the NGUI layer (Make3D tells a touch on the UI
// from one on the house by it). An on/off pair is two toggles named ButtonOn and ButtonOff, each its own button; a dial is a
// box the finger turns round its centre, a slider a track below it; the colour picker a round texture tagged "shader" (its
// texture a blank placeholder); the lock's keypad twelve keys named by what they type ("0".."9"; "11" clears, "12" deletes);
// the chooser's two icons are the buttons Button1 and Button2.
using System;
using System.Reflection;
using DorreZa.Core.View;
using UnityEngine;

namespace Player
{
    static class Panels3D
    {
        public static void OnOff(GameObject view)
        {
            Component script = Script(view);
            foreach (string side in new[] { "On", "Off" })
            {
                GameObject button = Field<Component>(script, "button" + side).gameObject;
                button.name = "Button" + side;
                Replace(script, "button" + side + "Enable", button.AddComponent<UIButton>());
            }
            NguiLayer(view);
        }

        public static void Dial(GameObject view)
        {
            OnOff(view);
            Field<GameObject>(Script(view), "button").AddComponent<BoxCollider>();
        }

        // The dial, and under it the colour temperature's slider: a track 1.5 wide (UI units), its thumb on a collider.
        public static void DialAndSlider(GameObject view)
        {
            Dial(view);
            Component slider = Field<Component>(Script(view), "slider");
            slider.transform.localPosition = new Vector3(0f, -0.75f, 0f);
            slider.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.1f, 0.1f);
            NguiLayer(view);
        }

        public static void Colour(GameObject view)
        {
            Component script = Script(view);
            Field<Component>(script, "buttonOnOff").gameObject.name = "ButtonOnOff";
            GameObject cycling = Field<Component>(script, "buttonXuancai").gameObject;
            cycling.name = "ButtonXuanCai";
            Replace(script, "buttonXuancaiEnable", cycling.AddComponent<UIButton>());
            GameObject picker = Field<GameObject>(script, "button");
            picker.tag = "shader";
            picker.AddComponent<SphereCollider>();
            Texture2D wheel = new Texture2D(256, 256);
            wheel.name = "ColorWheel";
            picker.AddComponent<UITexture>().mainTexture = wheel;
            Field<GameObject>(script, "point").SetActive(false);
            Field<Component>(script, "sprite").gameObject.SetActive(false);
            NguiLayer(view);
        }

        public static void Keypad(GameObject view)
        {
            Component script = Script(view);
            UIButton[] made = Field<UIButton[]>(script, "buttons");
            UIButton[] keys = new UIButton[12];
            for (int i = 0; i < made.Length; i++)
            {
                if (i < keys.Length)
                {
                    keys[i] = made[i];
                    keys[i].name = i < 10 ? i.ToString() : (i + 1).ToString();
                }
                else
                    UnityEngine.Object.DestroyImmediate(made[i].gameObject);
            }
            Replace(script, "buttons", keys);
            NguiLayer(view);
        }

        public static void Chooser(GameObject view)
        {
            Component script = Script(view);
            UITexture[] made = Field<UITexture[]>(script, "tex");
            UITexture[] icons = new UITexture[2];
            for (int i = 0; i < made.Length; i++)
            {
                if (i < icons.Length)
                {
                    icons[i] = made[i];
                    icons[i].name = "Button" + (i + 1);
                }
                else
                    UnityEngine.Object.DestroyImmediate(made[i].gameObject);
            }
            Replace(script, "tex", icons);
            NguiLayer(view);
        }

        public static void NguiLayer(GameObject view)
        {
            view.layer = LayerMask.NameToLayer("NGUI");
            for (int i = 0; i < view.transform.childCount; i++)
                NguiLayer(view.transform.GetChild(i).gameObject);
        }

        // The prefab's own script (the program's view class beside it).
        static Component Script(GameObject view)
        {
            foreach (MonoBehaviour mb in view.GetComponents<MonoBehaviour>())
                if (mb.GetType().Namespace == typeof(UIControl3DView).Namespace)
                    return mb;
            throw new InvalidOperationException(view.name + " has no view script");
        }

        static FieldInfo Find(Component script, string name)
        {
            return script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        static T Field<T>(Component script, string name)
        {
            return (T)Find(script, name).GetValue(script);
        }

        // A serialised reference set to what the prefab holds; the child the engine had made for it goes.
        static void Replace(Component script, string name, object value)
        {
            if (Find(script, name).GetValue(script) is Component made && made.gameObject != ((Component)value).gameObject)
                UnityEngine.Object.DestroyImmediate(made.gameObject);
            Find(script, name).SetValue(script, value);
        }
    }
}
