using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using UnityEngine;
using DorreZa.Net;
using DorreZa.Message;
using DorreZa.Character;

/// <summary>
/// 设备实时状态: one connection to the broker (DORREZA_MQTT, host:port; by default the cloud's host
/// on the MQTT port 1883), subscribed to the topics of the bound gateways.
/// A gateway publishes a child device's state on "{gwID}/{device_childId}" as JSON with the fields
/// of Device_childs, any of them (status, deviceName, data: [{ep, epData, epName, epStatus, epType}]).
/// On the main thread the state goes into the device data (DeviceAttr.DeviceData) and the views are
/// told: UI_Mqtt "d"+id (names and ports), UI_Mqtt "g"+gwID when the online status came (online
/// state) and UI_Mqtt_3DControlUI id (the device's endpoints).
/// Make2D.Start, and Make2D.Save_gwID when it takes them anew, follow the room's gateways (BlackBoard.device_gwIds); with
/// none it stays closed.
/// </summary>
public class mqtt : MonoBehaviour
{
    //订阅的网关
    public static List<string> gwIds;

    static IMqttClient client;
    static mqtt receiver;
    static readonly ConcurrentQueue<KeyValuePair<string, string>> received = new ConcurrentQueue<KeyValuePair<string, string>>();

    public static void StartMqtt(List<string> ids)
    {
        CloseMqtt();
        gwIds = ids;
        if (ids == null || ids.Count == 0)
        {
            return;
        }
        if (receiver == null)
        {
            GameObject go = new GameObject("mqtt");
            DontDestroyOnLoad(go);
            receiver = go.AddComponent<mqtt>();
        }

        MqttClientFactory factory = new MqttClientFactory();
        IMqttClient c = factory.CreateMqttClient();
        c.ApplicationMessageReceivedAsync += e =>
        {
            if (client == c)
            {
                received.Enqueue(new KeyValuePair<string, string>(e.ApplicationMessage.Topic, e.ApplicationMessage.ConvertPayloadToString()));
            }
            return Task.CompletedTask;
        };
        client = c;

        string address = Environment.GetEnvironmentVariable("DORREZA_MQTT") ?? new Uri(WebServiceTools.WL_URL).Host + ":1883";
        int colon = address.LastIndexOf(':');
        MqttClientOptions options = new MqttClientOptionsBuilder()
            .WithTcpServer(address.Substring(0, colon), int.Parse(address.Substring(colon + 1)))
            .WithClientId("DorreZa_" + Guid.NewGuid().ToString("N"))
            .Build();
        MqttClientSubscribeOptionsBuilder topics = factory.CreateSubscribeOptionsBuilder();
        foreach (string id in ids)
        {
            topics.WithTopicFilter(f => f.WithTopic(id + "/+"));
        }
        MqttClientSubscribeOptions subscribe = topics.Build();

        Task.Run(async () =>
        {
            try
            {
                await c.ConnectAsync(options, CancellationToken.None);
                await c.SubscribeAsync(subscribe, CancellationToken.None);
            }
            catch (Exception e)
            {
                Debug.LogWarning("mqtt: " + e.Message);
            }
        });
    }

    public static void CloseMqtt()
    {
        if (client == null)
        {
            return;
        }
        IMqttClient c = client;
        client = null;
        Task.Run(async () =>
        {
            try
            {
                if (c.IsConnected)
                {
                    await c.DisconnectAsync();
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("mqtt: " + e.Message);
            }
            c.Dispose();
        });
    }

    void Update()
    {
        KeyValuePair<string, string> message;
        while (received.TryDequeue(out message))
        {
            Deliver(message.Key, message.Value);
        }
    }

    static void Deliver(string topic, string payload)
    {
        string[] parts = topic.Split('/');
        IDictionary state = MiniJSON.Json.Deserialize(payload) as IDictionary;
        if (parts.Length != 2 || state == null)
        {
            return;
        }
        string gwID = parts[0];
        string id = parts[1];
        Device_childs update = (Device_childs)ValueParse.ParseJsonToClass(typeof(Device_childs), state);

        Device_childs device;
        if (!DeviceAttr.DeviceData.TryGetValue(id, out device))
        {
            device = new Device_childs();
            device.gwID = gwID;
            device.device_childId = id;
            DeviceAttr.DeviceData[id] = device;
        }
        if (device.data == null)
        {
            device.data = new List<Data>();
        }
        if (update.status != null)
        {
            device.status = update.status;
        }
        if (update.deviceType != null)
        {
            device.deviceType = update.deviceType;
        }
        if (update.deviceName != null)
        {
            // An unnamed device shows its type's name, as the device tab names it when its list comes.
            device.deviceName = update.deviceName != "" ? update.deviceName : DorreZa.Core.Singleton<DorreZa.Core.View.GwView>.Instance.setTypeName(device.deviceType);
        }
        if (update.data != null)
        {
            foreach (Data ep in update.data)
            {
                Data old = device.data.Find(d => d.ep == ep.ep);
                if (old == null)
                {
                    ep.gwID = gwID;
                    ep.device_childId = id;
                    device.data.Add(ep);
                    continue;
                }
                if (ep.epData != null)
                {
                    old.epData = ep.epData;
                }
                if (ep.epName != null)
                {
                    old.epName = ep.epName;
                }
                if (ep.epStatus != null)
                {
                    old.epStatus = ep.epStatus;
                }
                if (ep.epType != null)
                {
                    old.epType = ep.epType;
                }
            }
        }

        UIMessageManager.SendMsg(UIMessageType.UI_Mqtt, "d" + id, 0);
        if (update.status != null)
        {
            UIMessageManager.SendMsg(UIMessageType.UI_Mqtt, "g" + gwID, 0);
        }
        UIMessageManager.SendMsg(UIMessageType.UI_Mqtt_3DControlUI, id, 0);
    }
}
