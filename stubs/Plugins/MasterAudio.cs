// Stand-in for Master Audio (DarkTonic.MasterAudio): no audio here, each call prints one line.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        static bool playlistsMuted;

        public static void PlaySound(string sType, float volumePercentage = 1f) { Debug.Log("Sound: " + sType); }
        public static void PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f) { Debug.Log("Sound: " + sType); }
        public static void StopAllOfSound(string sType) { Debug.Log("Sound stopped: " + sType); }
        public static void StopEverything() { Debug.Log("Sound: stop everything"); }
        public static void MuteEverything() { Debug.Log("Sound: mute everything"); }
        public static void UnmuteEverything() { Debug.Log("Sound: unmute everything"); }
        public static void ChangePlaylistByName(string playlistName, bool playFirstClip = true) { Debug.Log("Playlist: " + playlistName); }
        public static void StartPlaylist(string playlistName) { Debug.Log("Playlist started: " + playlistName); }
        public static void StopPlaylist() { Debug.Log("Playlist stopped"); }

        public static bool PlaylistsMuted
        {
            get { return playlistsMuted; }
            set { playlistsMuted = value; Debug.Log("Playlists " + (value ? "muted" : "unmuted")); }
        }
    }
}
