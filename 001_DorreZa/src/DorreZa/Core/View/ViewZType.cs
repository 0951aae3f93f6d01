namespace DorreZa.Core.View
{
    /// <summary>
    /// Order inside a layer: views open later cover earlier ones, and TopZ views stay above the rest of their layer.
    /// </summary>
    public enum ViewZType
    {
        NormalZ,
        TopZ,
    }
}
