// Stand-in for the project's prefabs (Unity engine assets): the engine stand-in's Resources makes a prefab carrying the script
// named after it; these tables name the further scripts a prefab carries where its name does not tell them, and the contents it
// holds that no rule can infer.
using System;
using System.Collections.Generic;
using System.Reflection;
using DorreZa.Core.View;
using UnityEngine;

namespace Player
{
    static class Prefabs
    {
        static readonly Dictionary<string, Type[]> scripts = new Dictionary<string, Type[]>
        {
            // A room of the room list centres its scroll view when tapped.
            { "Prefab/UI/Room/RoomItem", new[] { typeof(UICenterOnClick) } },
            // A category tab of the preset plans.
            { "Prefab/UI/Room/Toggle", new[] { typeof(UIHuXingButton) } },
            // The QR scanner: its script is MyQRCode, not named after it.
            { "Prefab/QRCode/QRCode", new[] { typeof(MyQRCode) } },
        };

        // What a prefab holds that no rule can infer, done to the new prefab.
        static readonly Dictionary<string, Action<GameObject>> contents = new Dictionary<string, Action<GameObject>>
        {
            // The 2D editor's toolbar: the drawing tools and the settings button show their state by their sprite; the
            // settings panel starts closed.
            { "Prefab/UI/Scene/LineView", view =>
                {
                    foreach (string button in new[] { "BtnRect", "BtnWall", "BtnSetting" })
                        Child(view, button).AddComponent<UISprite>();
                    Child(view, "SettingPanel").SetActive(false);
                } },
            // The floor panel's colour buttons are named by the floor style they pick.
            { "Prefab/UI/Scene/FloorInfoView", view =>
                {
                    for (int i = 0; i < view.transform.childCount; i++)
                    {
                        Transform child = view.transform.GetChild(i);
                        if (child.name.StartsWith("BtnColors "))
                            child.name = child.name.Substring("BtnColors ".Length);
                    }
                } },
            // The settings: the password and gateway tabs, and in the gateway panel its add and list tabs, are named Toggle1
            // and Toggle2 (SettingView tells them apart by these names).
            { "Prefab/UI/Setting/SettingView", view =>
                {
                    Child(view, "tabButton1").name = "Toggle1";
                    Child(view, "tabButton2").name = "Toggle2";
                    for (int i = 1; i <= 2; i++)
                    {
                        GameObject tab = Child(view, "gatewayTabButton" + i);
                        tab.transform.SetParent(Child(view, "gatewayObj").transform, false);
                        tab.name = "Toggle" + i;
                    }
                } },
            // The catalogue's two tabs (furniture, devices) are named by their number: DeviceView opens the tab its name gives.
            { "Prefab/UI/Scene/DeviceView", view =>
                {
                    Child(view, "tabButton1").name = "1";
                    Child(view, "tabButton2").name = "2";
                } },
            // The device tab's type tabs likewise (GwView parses the name).
            { "Prefab/UI/Scene/GwView", view =>
                {
                    for (int i = 0; i < view.transform.childCount; i++)
                    {
                        Transform child = view.transform.GetChild(i);
                        if (child.name.StartsWith("toggleButtons "))
                            child.name = child.name.Substring("toggleButtons ".Length);
                    }
                } },
            // A gateway of the settings' list is its own toggle: SettingView finds the row and its id from the toggle's object.
            { "Prefab/UI/Setting/GatewayItem", row =>
                {
                    UnityEngine.Object.DestroyImmediate(Child(row, "toggle"));
                    typeof(UIGatewayItem).GetField("toggle", BindingFlags.NonPublic | BindingFlags.Instance)
                        .SetValue(row.GetComponent<UIGatewayItem>(), row.AddComponent<UIToggle>());
                } },
        };

        static GameObject Child(GameObject parent, string name)
        {
            for (int i = 0; i < parent.transform.childCount; i++)
                if (parent.transform.GetChild(i).name == name)
                    return parent.transform.GetChild(i).gameObject;
            return null;
        }

        public static void Install()
        {
            UnityEngine.Resources.prefabScripts = path =>
            {
                Type[] types;
                return scripts.TryGetValue(path, out types) ? types : null;
            };
            UnityEngine.Resources.dressPrefab = (path, prefab) =>
            {
                Action<GameObject> dress;
                if (contents.TryGetValue(path, out dress))
                    dress(prefab);
            };
        }
    }
}
