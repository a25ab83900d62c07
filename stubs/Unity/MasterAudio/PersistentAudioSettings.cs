// Stand-in for Master Audio's PersistentAudioSettings: the player's audio settings, kept in
// PlayerPrefs and passed on to MasterAudio as they are set.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class PersistentAudioSettings
    {
        private const string kMusicMutedKey = "MasterAudio.MusicMuted";
        private const string kMusicVolumeKey = "MasterAudio.MusicVolume";
        private const string kMixerVolumeKey = "MasterAudio.MixerVolume";

        public static bool MusicMuted
        {
            get { return PlayerPrefs.GetInt(kMusicMutedKey, 0) != 0; }
            set
            {
                PlayerPrefs.SetInt(kMusicMutedKey, value ? 1 : 0);
                MasterAudio.PlaylistsMuted = value;
            }
        }

        public static float MusicVolume
        {
            get { return PlayerPrefs.GetFloat(kMusicVolumeKey, 1f); }
            set
            {
                PlayerPrefs.SetFloat(kMusicVolumeKey, value);
                MasterAudio.PlaylistMasterVolume = value;
            }
        }

        public static float MixerVolume
        {
            get { return PlayerPrefs.GetFloat(kMixerVolumeKey, 1f); }
            set
            {
                PlayerPrefs.SetFloat(kMixerVolumeKey, value);
                MasterAudio.MasterVolumeLevel = value;
            }
        }
    }
}
