// Stand-in for Master Audio's MasterAudio: plays nothing. It keeps the mixer and playlist volumes
// and mute flags, and logs the name of each sound it would play; a muted or silent mixer plays
// (and logs) nothing.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static float MasterVolumeLevel = 1f;
        public static float PlaylistMasterVolume = 1f;
        public static bool MixerMuted;
        public static bool PlaylistsMuted;

        /// <summary>Plays the sound of the given name; false when the mixer is muted or silent.</summary>
        public static bool PlaySound(string _soundName)
        {
            if (MixerMuted || MasterVolumeLevel <= 0f)
                return false;
            Debug.Log("MasterAudio: play sound " + _soundName);
            return true;
        }
    }
}
