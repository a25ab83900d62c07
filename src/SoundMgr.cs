/*
 * Plays sounds by ID through MasterAudio, and reads or writes music and sound volume as 0 to 1
 * fractions stored as whole percentages in the player settings service.
 */
using DarkTonic.MasterAudio;
using ValleRia.Application;

public static class SoundMgr
{

	public static void Play(string _id) {
		MasterAudio.PlaySound(_id);
	}

	public static void SetMusicVolume(float _percent) {
		var settingsSvc = ServicesByType.GetService<IPlayerSettings>();
		// The cast truncates: 0.555 becomes 55, so reading it back gives 0.55.
		settingsSvc.MusicVolumePercent = (int)(_percent*100f);
	}

	public static void SetSoundVolume(float _percent) {
		var settingsSvc = ServicesByType.GetService<IPlayerSettings>();
		settingsSvc.SoundVolumePercent = (int)(_percent*100f);
	}

	public static float GetMusicVolume() {
		var settingsSvc = ServicesByType.GetService<IPlayerSettings>();
		return (float)settingsSvc.MusicVolumePercent / 100f;
	}

	public static float GetSoundVolume() {
		var settingsSvc = ServicesByType.GetService<IPlayerSettings>();
		return (float)settingsSvc.SoundVolumePercent / 100f;
	}

	public static void MuteMusic() {
		// Muting only sets the flag; the stored volume percentage is left as it was.
		PersistentAudioSettings.MusicMuted = true;
	}

	public static void UnmuteMusic() {
		PersistentAudioSettings.MusicMuted = false;
	}
}
