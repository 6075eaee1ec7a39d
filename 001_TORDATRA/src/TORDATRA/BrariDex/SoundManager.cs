/*
 * Plays music and sound effects through a list of SFX sources and one music source, and keeps a
 * saved on/off flag for each. On awake it records the base volumes, restores the saved flags as
 * mute states and indexes the SFX clips by name. The toggles flip flags, reapply the mutes and
 * save. Music can play an intro followed by a loop clip. SFX go to a fixed primary or secondary
 * channel, or to the first idle source, and a new source is cloned when all are busy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex {
	public sealed class SoundManager : SingletonMB<SoundManager> {
		[SerializeField] private List<AudioSource> _sfxSource;
		[SerializeField] private AudioSource _musicSource;

		/// <summary>
		/// These are indexed by clip name in OnAwake; two clips with the same name make
		/// Dictionary.Add throw.
		/// </summary>
		[SerializeField] private AudioClip[] _sfxs;

		// In second
		[SerializeField]
		[Tooltip("When a non-overriding SFX plays, the minimum time since the last play time to be able to play.")]
		private float _bufferTime = 0.05f;
		/// <summary>
		/// Shared by all channels: a non-overriding play is dropped if any sound started within
		/// _bufferTime, e.g. with 0.05 a call 0.03 s after the last play is skipped.
		/// </summary>
		private float _lastPlayTime;

		public bool isMusicMuted { get { return _enabledSounds == Sounds.None || _enabledSounds == Sounds.SFX; } }
		public bool isSfxMuted { get { return _enabledSounds == Sounds.None || _enabledSounds == Sounds.Music; } }
		public bool isMuted { get { return _enabledSounds == Sounds.None; } }

		/// <summary>
		/// Used as bit flags: SFX is bit 1 and Music is bit 2, so Both is 3 and the toggles flip
		/// bits with XOR.
		/// </summary>
		public enum Sounds {
			None = 0,
			SFX = 1,
			Music = 2,
			Both = 3
		}

		private Sounds _enabledSounds = Sounds.Both;

		private float _baseEfxVolume;
		private float _baseMusicVolume;

		private AudioClip _currentMusic;
		Dictionary<string, AudioClip> _clips;

		// Player Prefs
		private const string ENABLED_SOUNDS_KEY = "muted";

		protected override void OnAwake() {
			if (_sfxSource.Count == 0) {
				Debug.LogError("No sfx channel !");
				return;
			}
			// The base volumes come from the first SFX source and the music source;
			// SetGlobalVolume and HalfMusicVolume scale these.
			_baseEfxVolume = _sfxSource[0].volume;
			_baseMusicVolume = _musicSource.volume;

			// Defaults to Both when nothing is saved yet.
			_enabledSounds = (Sounds)PlayerPrefs.GetInt(ENABLED_SOUNDS_KEY, (int)Sounds.Both);
			UpdatedMuteSettings();

			_clips = new Dictionary<string, AudioClip>();
			foreach (var clip in _sfxs) {
				_clips.Add(clip.name, clip);
			}
		}

		public void HalfMusicVolume(bool half) {
			if (half)
				_musicSource.volume = _baseMusicVolume * 0.5f;
			else
				_musicSource.volume = _baseMusicVolume;
		}

		public void ToggleMusic() {
			// XOR flips only the music bit: Both (3) becomes SFX (1), and None (0) becomes Music
			// (2).
			_enabledSounds ^= Sounds.Music;
			SaveSoundSettings();
		}

		public void ToggleSfx() {
			_enabledSounds ^= Sounds.SFX;
			SaveSoundSettings();
		}

		public void ToggleSound() {
			// Any partial state, such as SFX only, turns everything on rather than off.
			_enabledSounds = (_enabledSounds == Sounds.Both) ? Sounds.None : Sounds.Both;

			SaveSoundSettings();
		}

		public void SetGlobalVolume(float volume) {
			_musicSource.volume = _baseMusicVolume * volume;
			foreach (AudioSource source in _sfxSource)
				source.volume = _baseEfxVolume * volume;
		}

		public void SetSfxSourceVolume(float volume, bool secondary = false) {
			// Sets the raw volume, not scaled by the base volume; the secondary channel needs at
			// least two sources.
			_sfxSource[secondary ? 1 : 0].volume = volume;
		}

		public void PlayMusic(AudioClip intro, AudioClip loop) { StopAllCoroutines(); StartCoroutine(PlayMusicCoroutine(intro, loop)); }
		public void StopMusic(AudioClip stopSound = null) {
			StopAllCoroutines();
			_musicSource.Stop();
			_currentMusic = null;
			if (stopSound != null) {
				// The stop sound goes to the first idle SFX source, or else replaces whatever is
				// playing on the first one.
				foreach (var source in _sfxSource) {
					if (!source.isPlaying) {
						source.clip = stopSound;
						source.Play();
						return;
					}
				}
				_sfxSource[0].clip = stopSound;
				_sfxSource[0].Play();
			}
		}

		public IEnumerator PlayMusicCoroutine(AudioClip intro, AudioClip loop) {
			// Without a loop clip, the intro itself loops. Otherwise the intro plays once, and
			// after its length in unscaled time the loop clip takes over.
			_musicSource.loop = loop == null;
			_musicSource.clip = intro;
			_musicSource.Play();
			if (loop != null) {
				yield return new WaitForSecondsRealtime(intro.length);
				_musicSource.loop = true;
				_musicSource.clip = loop;
				_musicSource.Play();
			}
		}

		public void PlaySfx(string name, bool overridePreviousSound = true, float pitch = 1, bool shouldLoop = false) {
			if (_clips.ContainsKey(name)) {
				var clip = _clips[name];
				// The clip always plays on the primary channel.
				PlaySfx(clip, overridePreviousSound, pitch, shouldLoop, true);
			}
		}

		public void PlaySfxSmart(string name, float pitch = 1, bool shouldLoop = false) {
			if (_clips.ContainsKey(name)) {
				var clip = _clips[name];
				for (int i = 0; i < _sfxSource.Count; i++) {
					var source = _sfxSource[i];
					if (!source.isPlaying) {
						PlaySFXOnSource(source, clip, true, pitch, shouldLoop);
						return;
					}
				}
				// All sources are busy, so the first one is cloned under the same parent and kept
				// in the list for reuse.
				AudioSource nSource = Instantiate(_sfxSource[0], _sfxSource[0].transform.parent);
				nSource.Stop();
				nSource.clip = null;
				_sfxSource.Add(nSource);
				PlaySFXOnSource(nSource, clip, true, pitch, shouldLoop);
			}
		}

		private void PlaySFXOnSource(AudioSource source, AudioClip clip, bool overridePreviousSound = true, float pitch = 1, bool shouldLoop = false) {
			if (!overridePreviousSound && (Time.time - _lastPlayTime < _bufferTime)) {
				return;
			}
			var activeSfx = source;
			activeSfx.pitch = pitch;
			_lastPlayTime = Time.time;
			if (shouldLoop) {
				activeSfx.clip = clip;
				activeSfx.Play();
			} else {
				// PlayOneShot lets clips overlap on one source and leaves its clip unchanged, so
				// StopSFX by name only matches clips assigned for looping or by StopMusic.
				activeSfx.PlayOneShot(clip);
			}
			activeSfx.loop = shouldLoop;
		}

		public void PlaySfx(AudioClip clip, bool overridePreviousSound = true, float pitch = 1, bool shouldLoop = false, bool primarySFX = true) {
			if (!overridePreviousSound && (Time.time - _lastPlayTime < _bufferTime)) {
				return;
			}
			AudioSource activeSfx = null;
			if (primarySFX)
				activeSfx = _sfxSource[0];
			else
				activeSfx = _sfxSource[1];

			PlaySFXOnSource(activeSfx, clip, overridePreviousSound, pitch, shouldLoop);
		}

		public void StopSfx() {
			foreach (var source in _sfxSource) {
				source.Stop();
				source.clip = null;
			}
		}

		public void StopSFX(string sfxName) {
			foreach (var source in _sfxSource) {
				if (source.clip != null && source.clip.name == sfxName) {
					source.Stop();
					source.clip = null;
				}
			}
		}

		// Apply settings
		private void UpdatedMuteSettings() {
			// Mute the audio sources according to settings
			foreach (var source in _sfxSource) {
				// Muting rather than stopping lets the sources keep playing silently and become
				// audible again when re-enabled.
				source.mute = (_enabledSounds & Sounds.SFX) == 0;
			}
			_musicSource.mute = (_enabledSounds & Sounds.Music) == 0;
		}

		// Save / Put settings
		private void SaveSoundSettings() {
			UpdatedMuteSettings();
			// Write settings to player prefs
			PlayerPrefs.SetInt(ENABLED_SOUNDS_KEY, (int)_enabledSounds);
			PlayerPrefs.Save();
		}
	}
}
