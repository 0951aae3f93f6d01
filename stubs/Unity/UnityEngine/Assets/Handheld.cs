// Stand-in for UnityEngine.Handheld (Unity engine): there is no video player; playing a movie is logged.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (" + controlMode + ")");
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0
    }
}
