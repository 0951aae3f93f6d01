using System.Collections.Generic;

namespace ObnoLix
{
    /// <summary>
    /// Every field is text, including time and endpoint values, so numbers need parsing before
    /// comparison. A default instance has all fields null.
    /// </summary>
    public struct _DEVICE_DATA
    {
        public string cmd { get; set; }
        
        public string devID { get; set; }

        public string ep { get; set; }

        public string epData { get; set; }

        public string epStatus { get; set; }

        public string epType { get; set; }

        public string gwID { get; set; }

        public string time { get; set; }

        public string type { get; set; }
    }

    /// <summary>
    /// In a default instance, RM is null rather than an empty list.
    /// </summary>
    public struct ROOM_TYPEDW
    {
        public List<RM> RM { get; set; }

        public string debug{ get; set; }
    }
    /// <summary>
    /// Being a struct, an item read from List&lt;RM&gt; is a copy, so changing a field means
    /// reading, editing and writing the item back. Sizes are strings and need parsing.
    /// </summary>
    public struct RM
    {
        /// <summary>
        /// 对象的唯一主键
        /// 通过左键单击显示子类家具层级ID（子类ID）
        /// </summary>
        public string TopName { get; set; }
        /// <summary>
        /// 模型名字
        /// 刷新模型（状态值）：通过模型单击检测状态值变更
        /// </summary>
        public string ModelFileName { get; set; }

        /// <summary>
        /// Mode下载路径
        /// </summary>
        public string ModelUrl { get; set; }

        /// <summary>
        /// Mode下载路径
        /// </summary>
        public string ModelUrls { get; set; }

        /// <summary>
        /// 背景图片名称
        /// </summary>
        public string MapFileName { get; set; }

        /// <summary>
        /// 背景图片1下载路径
        /// </summary>
        public string MapUrl { get; set; }

        /// <summary>
        /// 背景图片2下载路径
        /// </summary>
        public string MapUrls { get; set; }
        /// <summary>
        /// 模型名称（节点路径）（子节点）
        /// </summary>
        public string GoodsName { get; set; }

        /// <summary>
        /// 关键字
        /// </summary>
        public string KeyWord { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public string PresetHeight { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        public string Length { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public string Width { get; set; }

        /// <summary>
        /// 时间（刷新模型增加时间因子，防止模型保存为同名。）
        /// </summary>
        public string Time { get; set; }
    }
}
