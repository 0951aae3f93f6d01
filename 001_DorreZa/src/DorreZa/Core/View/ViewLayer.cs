namespace DorreZa.Core.View
{
    /// <summary>
    /// The layers of the UI root, from the bottom up; a view is kept under its layer's object.
    /// </summary>
    public enum ViewLayer
    {
        BaseLayer,
        LowLayer,
        MiddleLayer,
        HighLayer,
        TopLayer,
    }
}
