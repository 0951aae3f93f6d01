namespace DorreZa.Core.Enums
{
    /// <summary>
    /// Which Resources folder MyTools loads an asset from.
    /// </summary>
    public enum DataType
    {
        MainMenu,
        About,
        Shop,
        Prop,
        GameSettings,
        Effect
    }
}
