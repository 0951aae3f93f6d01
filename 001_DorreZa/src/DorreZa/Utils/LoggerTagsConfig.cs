/*
 * Start calls Config, whose body is empty; ExecuteInEditMode makes Start run in the editor too.
 */
using UnityEngine;

namespace DorreZa.Utils
{
    [ExecuteInEditMode]
    public class LoggerTagsConfig : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            Config();
        }

        public void Config()
        {

        }
    }
}
