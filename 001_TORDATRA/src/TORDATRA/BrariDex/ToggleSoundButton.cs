/*
 * Toggle button for sound: soundType selects sound effects, music or both, shows "on" while that
 * channel is not muted and flips it through SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;

namespace TORDATRA.BrariDex
{
	public class ToggleSoundButton : ToggleButton
	{
		[SerializeField]
		protected SoundManager.Sounds soundType = SoundManager.Sounds.Both;

        protected override bool GetValue()
		{
			switch (soundType)
			{
				case SoundManager.Sounds.SFX:
				{
					return !SoundManager.instance.isSfxMuted;
				}

				case SoundManager.Sounds.Music:
				{
					return !SoundManager.instance.isMusicMuted;
				}

				// Both and any other value read the global mute flag.
				default:
				{
					return !SoundManager.instance.isMuted;
				}
			}
		}

		protected override void OnToggle()
		{
			switch (soundType)
			{
				case SoundManager.Sounds.SFX:
				{
					SoundManager.instance.ToggleSfx();
					break;
				}

				case SoundManager.Sounds.Music:
				{
					SoundManager.instance.ToggleMusic();
					break;
				}

				// Both and any other value toggle all sound, matching the default branch of
				// GetValue.
				case SoundManager.Sounds.Both:
				default:
				{
					SoundManager.instance.ToggleSound();
					break;
				}
			}
		}
	}
}
