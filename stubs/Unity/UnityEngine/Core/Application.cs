// Stand-in for UnityEngine.Application (Unity engine): data folders (persistentDataPath from the DORREZA_DATA setting, else a folder
// in the temp directory), network reachability from the machine's interfaces, the loaded scene's name, and Quit.
using System;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("DORREZA_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Path.GetTempPath(), "DorreZa");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        // Playing as long as the player has not quit.
        public static bool isPlaying
        {
            get { return !EngineLoop.HasQuit; }
        }

        public static string loadedLevelName
        {
            get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
        }

        public static NetworkReachability internetReachability
        {
            get
            {
                foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                    if (n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        return NetworkReachability.ReachableViaLocalAreaNetwork;
                return NetworkReachability.NotReachable;
            }
        }

        // Sends OnApplicationQuit; the player stops once EngineLoop.HasQuit.
        public static void Quit()
        {
            EngineLoop.ApplicationQuit();
        }
    }
}
