namespace DorreZa
{
    /// <summary>
    /// The scenes by their build index, which SceneManager.ChangeScene loads: 0 is the boot scene that holds the
    /// objects kept across scenes. The VALNEREX names are the same scenes under their other names.
    /// </summary>
    public enum SceneIndex
    {
        NONE = 0,
        Login = 1,
        Room = 2,
        Home = 3,
        Home3D = 4,
        VALNEREX_LOGIN = Login,
        VALNEREX_HOME = Home,
    }
}
