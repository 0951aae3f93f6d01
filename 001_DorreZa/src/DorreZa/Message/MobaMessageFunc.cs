namespace DorreZa.Message
{
    /// <summary>
    /// A listener of UIMessageManager.
    /// </summary>
    public delegate void MobaMessageFunc(MobaMessage msg);

    /// <summary>
    /// A callback without arguments (timeouts, popup buttons).
    /// </summary>
    public delegate void Callback();
}
