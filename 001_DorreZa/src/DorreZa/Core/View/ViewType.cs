namespace DorreZa.Core.View
{
    /// <summary>
    /// The camera a view is seen through; every view uses the normal UI camera.
    /// </summary>
    public enum ViewType
    {
        NormalView,
    }
}
