namespace DorreZa.Utils
{
    /// <summary>
    /// 设备在3D中的摆放类型, the LevelType of a device's attributes (AllDeviceData) that Save3D_Data
    /// copies into ItemData.deviceType. 4 is the wall panel that snaps onto a wall and is exported at
    /// its real position on it; 6 is the bulb module that lights a lamp's port.
    /// </summary>
    public class DeviceType
    {
        public const int FACE = 4;//RS485TC 面板插座开关
        public const int ALLSWITCH = 5;//RS485
        public const int EMPTY = 6;//zigbee灯光
        public const int BOTANY = 7;//ZIGBEE
    }
}
