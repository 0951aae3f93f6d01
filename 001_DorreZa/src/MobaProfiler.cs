/// <summary>
/// Both static methods accept a tag and have empty bodies, so calls return immediately.
/// </summary>
public class MobaProfiler
{
    public static void StartProfile(string tag)
    {
    }


    public static void EndProfile(string tag = "")
    {
    }
}
