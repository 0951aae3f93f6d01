namespace DorreZa.Protocol
{
    /// <summary>
    /// Only Member is given a value, 0. The others are numbered implicitly, so Master is 1 and
    /// Elder is 2, and adding a name in between shifts them.
    /// </summary>
    public enum UnionJobType
    {
        /// <summary>
        /// 会员
        /// </summary>
        Member = 0,

        /// <summary>
        /// 会长
        /// </summary>
        Master,

        /// <summary>
        /// 长老
        /// </summary>
        Elder        
    }
}
