// Stand-in for Master Audio (DarkTonic.MasterAudio): no audio here, each call prints one line.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        public static void PlaySound(string sType, float volumePercentage = 1f) { Debug.Log("Sound: " + sType); }
        public static void StopAllOfSound(string sType) { Debug.Log("Sound stopped: " + sType); }
        public static void StopEverything() { Debug.Log("Sound: stop everything"); }
    }
}
