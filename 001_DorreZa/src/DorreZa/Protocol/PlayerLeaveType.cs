namespace DorreZa.Protocol
{
    /// <summary>
    /// The underlying type is byte, so each value fits in a single byte on the wire, and new values
    /// must stay at 255 or below.
    /// </summary>
    public enum PlayerLeaveType : byte
    {
        /// <summary>
        /// 离开
        /// </summary>
        Leave = 0,

        /// <summary>
        /// 暂离
        /// </summary>
        Stand = 1,

        /// <summary>
        /// 踢出
        /// </summary>
        Kick = 2,

        /// <summary>
        /// 玩家踢出
        /// </summary>
        KickByPlayer = 3,
        
        /// <summary>
        /// 自动离开弃牌两次踢出
        /// </summary>
        KickFoldTwice = 4,
    }
}
