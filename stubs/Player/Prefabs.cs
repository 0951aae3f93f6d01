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
            // The 3D control panels: their scripts are UIControl_UI1View..UIControl_UI6View, not named after them.
            { "Prefab/UI/3DControl/UI_1", new[] { typeof(UIControl_UI1View) } },
            { "Prefab/UI/3DControl/UI_2", new[] { typeof(UIControl_UI2View) } },
            { "Prefab/UI/3DControl/UI_3", new[] { typeof(UIControl_UI3View) } },
            { "Prefab/UI/3DControl/UI_4", new[] { typeof(UIControl_UI4View) } },
            { "Prefab/UI/3DControl/UI_5", new[] { typeof(UIControl_UI5View) } },
            { "Prefab/UI/3DControl/UI_6", new[] { typeof(UIControl_UI6View) } },
            // A category tab of the furniture catalogue is a toggle.
            { "Prefab/UI/Scene/FurnitureToggleButton", new[] { typeof(UIToggle) } },
        };

        // What a prefab holds that no rule can infer, done to the new prefab.
        static readonly Dictionary<string, Action<GameObject>> contents = new Dictionary<string, Action<GameObject>>
        {
            // The 3D view's panels (Panels3D tells what each holds).
            { "Prefab/UI/3DControl/Control3DView", Panels3D.NguiLayer },
            { "Prefab/UI/3DControl/SelectControlUIView", Panels3D.Chooser },
            { "Prefab/UI/3DControl/UI_1", Panels3D.OnOff },
            { "Prefab/UI/3DControl/UI_2", Panels3D.Dial },
            { "Prefab/UI/3DControl/UI_3", Panels3D.Colour },
            { "Prefab/UI/3DControl/UI_4", Panels3D.DialAndSlider },
            { "Prefab/UI/3DControl/UI_5", Panels3D.Keypad },
            { "Prefab/UI/3DControl/UI_6", Panels3D.OnOff },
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
            // The device tab's type tabs likewise (GwView parses the name); they are one radio group, "all" (0) on at first. The
            // list of gateways to choose from is in its panel; the chosen gateway's pop-up list shows once one is chosen.
            { "Prefab/UI/Scene/GwView", view =>
                {
                    Child(view, "gwRoot").transform.SetParent(Child(view, "gwListObj").transform, false);
                    Child(view, "currentGw").SetActive(false);
                    for (int i = 0; i < view.transform.childCount; i++)
                    {
                        Transform child = view.transform.GetChild(i);
                        if (child.name.StartsWith("toggleButtons "))
                        {
                            child.name = child.name.Substring("toggleButtons ".Length);
                            child.GetComponent<UIToggle>().group = 9;
                        }
                    }
                    Child(view, "0").GetComponent<UIToggle>().value = true;
                } },
            // A device of the device tab is itself the toggle that selects it, on its own collider.
            { "Prefab/UI/Scene/DeviceButton", tile =>
                {
                    UIDeviceButton button = tile.GetComponent<UIDeviceButton>();
                    foreach (string field in new[] { "button", "boxCollider" })
                        UnityEngine.Object.DestroyImmediate(Child(tile, field));
                    Field(button, "button", tile.AddComponent<UIToggle>());
                    Field(button, "boxCollider", tile.AddComponent<BoxCollider>());
                } },
            // The furniture catalogue: its items three to a row in a list scrolling up and down, whose panel's moves pick the
            // category tab.
            { "Prefab/UI/Scene/FurnitureView", view =>
                {
                    Child(view, "fRoot").GetComponent<UIGrid>().maxPerLine = 3;
                    UIScrollView list = Child(view, "fSv").GetComponent<UIScrollView>();
                    list.movement = UIScrollView.Movement.Vertical;
                    UnityEngine.Object.DestroyImmediate(Child(view, "panel"));
                    Field(view.GetComponent<UIFurnitureView>(), "panel", list.GetComponent<UIPanel>());
                } },
            // The catalogue's category tabs: one of them is on.
            { "Prefab/UI/Scene/FurnitureToggleButton", tab => tab.GetComponent<UIToggle>().group = 20 },
            // A catalogue item takes touches on its own collider (a blank cell's is off).
            { "Prefab/UI/Scene/FurnitureButton", item =>
                {
                    UnityEngine.Object.DestroyImmediate(Child(item, "boxcollider"));
                    Field(item.GetComponent<UIFurnitureButton>(), "boxcollider", item.AddComponent<BoxCollider>());
                } },
            // The selection's panel: the furniture buttons on Layer1, the device buttons on Layer2, the floor button on Layer3
            // (one layer shows at a time).
            { "Prefab/UI/Scene/ControlView", view =>
                {
                    string[][] layers =
                    {
                        new[] { "BtnInfo", "BtnCopy", "BtnDelete", "BtnLock", "SpriteLock" },
                        new[] { "BtnDeviceInfo", "BtnDeviceDel", "BtnDeviceLock", "SpriteDeviceLock" },
                        new[] { "BtnFloorInfo" },
                    };
                    for (int i = 0; i < layers.Length; i++)
                        foreach (string button in layers[i])
                            Child(view, button).transform.SetParent(Child(view, "Layer" + (i + 1)).transform, false);
                } },
            // A device's details: each port's row "Device1".."Device4" (found by the number after its first six letters) holds
            // the port's name field (named by the port's index) and the unlink button with its label; rows start hidden. A
            // skin of the skin list shows its picture.
            { "Prefab/UI/Scene/DeviceInfoView", view =>
                {
                    for (int i = 0; i < 16; i++)
                    {
                        GameObject row = Child(view, "DeviceObjs " + i);
                        row.name = "Device" + (i + 1);
                        row.SetActive(false);
                        GameObject port = Child(view, "PortNames " + i), button = Child(view, "DeviceBtns " + i);
                        port.transform.SetParent(row.transform, false);
                        port.name = i.ToString();
                        button.transform.SetParent(row.transform, false);
                        button.name = "DeviceBtn";
                        Child(view, "DeviceBtnNames " + i).transform.SetParent(button.transform, false);
                    }
                    Child(view, "skinPrefab").AddComponent<UITexture>();
                } },
            // A placed item's panel: its two port slots (a lamp's power and light ports, an appliance's power port) are
            // Layer3's Device1 and Device2, each with its device's name and its unlink button (the slot's number is the end of
            // the button's parent's name), the button with its label.
            { "Prefab/UI/Scene/FurnitureInfoView", view =>
                {
                    const int slots = 2;
                    GameObject[] devices = new GameObject[slots];
                    UILabel[] names = new UILabel[slots];
                    UILabel[] buttonNames = new UILabel[slots];
                    Transform[] buttons = new Transform[slots];
                    for (int i = 0; i < slots; i++)
                    {
                        devices[i] = Child(view, "Devices " + i);
                        names[i] = Child(view, "DeviceNames " + i).GetComponent<UILabel>();
                        buttons[i] = Child(view, "DeviceBtns " + i).transform;
                        buttonNames[i] = Child(view, "DeviceBtnNames " + i).GetComponent<UILabel>();
                        devices[i].name = "Device" + (i + 1);
                        devices[i].transform.SetParent(Child(view, "Layer3").transform, false);
                        names[i].name = "DeviceName";
                        names[i].transform.SetParent(devices[i].transform, false);
                        buttons[i].name = "DeviceBtn";
                        buttons[i].SetParent(devices[i].transform, false);
                        buttonNames[i].name = "Label";
                        buttonNames[i].transform.SetParent(buttons[i], false);
                    }
                    for (int i = view.transform.childCount - 1; i >= 0; i--)
                        if (view.transform.GetChild(i).name.StartsWith("Device"))
                            UnityEngine.Object.DestroyImmediate(view.transform.GetChild(i).gameObject);
                    UIFurnitureInfoView info = view.GetComponent<UIFurnitureInfoView>();
                    Field(info, "Devices", devices);
                    Field(info, "DeviceNames", names);
                    Field(info, "DeviceBtnNames", buttonNames);
                    Field(info, "DeviceBtns", buttons);
                } },
            // The QR scanner's back button calls MyQRCode.OnClickBack, as its click is wired in the prefab.
            { "Prefab/QRCode/QRCode", qr =>
                {
                    GameObject back = new GameObject("backButton");
                    back.transform.SetParent(qr.transform, false);
                    back.AddComponent<BoxCollider>();
                    back.AddComponent<ClickSends>().message = "OnClickBack";
                } },
            // A gateway of the settings' list is its own toggle: SettingView finds the row and its id from the toggle's object.
            { "Prefab/UI/Setting/GatewayItem", row =>
                {
                    UnityEngine.Object.DestroyImmediate(Child(row, "toggle"));
                    Field(row.GetComponent<UIGatewayItem>(), "toggle", row.AddComponent<UIToggle>());
                } },
        };

        // A click wired in a prefab to a method of the script on the button's parent.
        public class ClickSends : MonoBehaviour
        {
            public string message;

            void OnClick()
            {
                transform.parent.gameObject.SendMessage(message, SendMessageOptions.RequireReceiver);
            }
        }

        static GameObject Child(GameObject parent, string name)
        {
            for (int i = 0; i < parent.transform.childCount; i++)
                if (parent.transform.GetChild(i).name == name)
                    return parent.transform.GetChild(i).gameObject;
            return null;
        }

        static void Field(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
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
