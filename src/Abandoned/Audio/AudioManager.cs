using FenleZo;
using UnityEngine;

namespace Abandoned.Audio
{
	// Plays sounds and music; volumes are kept in player prefs.
	public class AudioManager : Singleton<AudioManager>
	{
		private const string SoundVolumeKey = "soundVolume";
		private const string MusicVolumeKey = "musicVolume";

		[SerializeField] private AudioSource _sound;
		[SerializeField] private AudioSource _music;
		[SerializeField] private AudioClip _click;

		private static string _track;
		private static string _previousTrack;

		private void Awake()
		{
			// A new scene's music source plays nothing yet, whatever the last scene played.
			_track = null;
			_sound.volume = GetSoundVolume();
			_music.volume = GetMusicVolume();
		}

		public static void Play(AudioClip clip)
		{
			if (Instance == null)
				return;

			Instance._sound.clip = clip;
			Instance._sound.Play();
		}

		// Plays the track at the Resources path and remembers the one before it, so playing the
		// same track again keeps the one to go back to, or makes itself that one if there is none.
		public static void Music(string path)
		{
			if (path != _track || _previousTrack == null)
				_previousTrack = _track;
			_track = path;
			if (Instance == null)
				return;

			var source = Instance._music;
			source.Stop();
			source.clip = path == null ? null : Resources.Load<AudioClip>(path);
			source.loop = true;
			if (source.clip != null)
				source.Play();
		}

		public static void MusicPrev()
		{
			Music(_previousTrack);
		}

		public void ClickSound()
		{
			Play(_click);
		}

		public float GetSoundVolume()
		{
			return PlayerPrefs.GetFloat(SoundVolumeKey, 1);
		}

		public void SetSoundVolume(float volume)
		{
			PlayerPrefs.SetFloat(SoundVolumeKey, volume);
			_sound.volume = volume;
		}

		public float GetMusicVolume()
		{
			return PlayerPrefs.GetFloat(MusicVolumeKey, 1);
		}

		public void SetMusicVolume(float volume)
		{
			PlayerPrefs.SetFloat(MusicVolumeKey, volume);
			_music.volume = volume;
		}

		public void MuteVolume()
		{
			_sound.mute = true;
		}

		public void UnmuteVolume()
		{
			_sound.mute = false;
		}

		public void MuteMusic()
		{
			_music.mute = true;
		}

		public void UnmuteMusic()
		{
			_music.mute = false;
		}

		public bool IsMusicMuted
		{
			get { return _music.mute; }
		}
	}
}
