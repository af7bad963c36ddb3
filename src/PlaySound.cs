/*
 * Plays a named sound through SoundManager, which skips it when sound is off.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {

    private void Play(string soundName)
    {
        SoundManager.PlaySound(soundName);
    }

}
