/*
 * Covers localization, sound and vibration in the start scenes: choosing a language from the
 * system language with a fallback, localized texts and counted keys, the click sound and sound
 * toggle, music intro and loop handover, and the vibration toggle with its saved prefs. The
 * language test builds managers by hand from a small CSV, and the rest Boot and tap through
 * settings.
 */
using System.Linq;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TrickShotStart.Build;

namespace Game.Tests
{
    /// <summary>Localization, sound and vibration, as the settings and the start's scenes use them.</summary>
    public class SettingsTests : World
    {
        [Fact]
        public void SystemLanguagePicksASupportedLanguageElseTheDefault()
        {
            // A CSV with en and fr columns, where only French is listed as supported. A French
            // system picks fr, and German, which is not listed, falls back to en.
            var csv = new TextAsset("id,en,fr\n1007,Settings,Réglages\n");
            var supported = new[] { new Language { languageCode = "fr", systemLanguage = SystemLanguage.French } };
            string Launch(SystemLanguage system)
            {
                Application.systemLanguage = system;
                LocalizationManager manager = null;
                // The manager gets its private _csv and _supportedLanguages before it starts. It
                // is destroyed after each launch so the next launch builds a fresh one.
                Host.Build(() => manager = Add<LocalizationManager>("LocalizationManager", null)
                    .Set("_csv", csv).Set("_supportedLanguages", supported));
                string text = manager.language + " " + manager.GetLocalizedString((LocalizationKey)1007);
                Object.DestroyImmediate(manager.gameObject);
                return text;
            }

            Assert.Equal("fr Réglages", Launch(SystemLanguage.French));
            Assert.Equal("en Settings", Launch(SystemLanguage.German));
        }

        [Fact]
        public void LocalizedTextsShowTheirKeysAndPluralsUseTheSingularRow()
        {
            Boot();
            Assert.Equal("Continue", Find<Text>("Tagline").text);
            Assert.Contains("Continue", Find<Text>("Tagline").font.requested);
            LocalizedTMP title = null;
            Host.Build(() => title = Add<LocalizedTMP>("Title", null).Set("_localizationId", (LocalizationKey)1007));
            Assert.Equal("Settings", title.text);

            LocalizationManager manager = LocalizationManager.instance;
            // An unknown key yields null rather than any text. play_games takes the count, giving
            // the singular wording for 1 and the plural for 3.
            Assert.Null(manager.GetLocalizedString("no_such_key"));
            Assert.Equal("Play 1 game", manager.GetLocalizedString("play_games", 1));
            Assert.Equal("Play 3 games", manager.GetLocalizedString("play_games", 3));
        }

        [Fact]
        public void ButtonsClickAndTheSoundToggleMutesEverythingSaved()
        {
            Boot();
            AudioSource[] sources = SoundManager.instance.transform.parent.GetComponentsInChildren<AudioSource>();
            // Three audio sources sit under the sound manager's parent, and the first is the one
            // whose played list records the button click.
            Assert.Equal(3, sources.Length);
            // The intro's engine loop plays from the start screen.
            sources[0].played.Clear();
            Assert.Null(Tap("SettingsButton"));
            Assert.Equal(new[] { "button" }, sources[0].played.Select(c => c.name));

            Assert.Null(Tap("SoundToggle"));
            Assert.All(sources, s => Assert.True(s.mute));
            // The muted pref reads 0 while sound is off and 3 once it is back on. The toggle taps
            // still record clicks: one settings tap and two toggles make 3.
            Assert.Equal(0, PlayerPrefs.GetInt("muted"));
            Assert.Equal("Sound: off", Find<Text>("SoundToggleText").text);

            Assert.Null(Tap("SoundToggle"));
            Assert.All(sources, s => Assert.False(s.mute));
            Assert.Equal(3, PlayerPrefs.GetInt("muted"));
            Assert.Equal("Sound: on", Find<Text>("SoundToggleText").text);
            Assert.Equal(3, sources[0].played.Count);
        }

        [Fact]
        public void ANewTrackIsNotReplacedByThePreviousTracksLoop()
        {
            Boot();
            AudioSource music = Find<AudioSource>("Music");
            // If IntroA's 0.5 s end still handed over to LoopA, the music would switch too early.
            // At 1 s IntroB is playing, and at 2.5 s, past IntroB's 2 s length, LoopB follows.
            SoundManager.instance.PlayMusic(new AudioClip { name = "IntroA", length = 0.5f }, new AudioClip { name = "LoopA" });
            SoundManager.instance.PlayMusic(new AudioClip { name = "IntroB", length = 2f }, new AudioClip { name = "LoopB" });
            Wait(1f);
            Assert.Equal("IntroB", music.clip.name);
            Wait(1.5f);
            Assert.Equal("LoopB", music.clip.name);
        }

        [Fact]
        public void VibrationToggleTurnsItOffAndOnSaved()
        {
            Boot();
            Assert.Null(Tap("SettingsButton"));
            Assert.Null(Tap("VibrationToggle"));
            Assert.False(Vibration.isEnabled);
            // Turning vibration off saves 0 and turning it on saves 1, with the label following
            // each time.
            Assert.Equal((0, "Vibration: off"), (PlayerPrefs.GetInt("vibration"), Find<Text>("VibrationToggleText").text));

            Assert.Null(Tap("VibrationToggle"));
            Assert.True(Vibration.isEnabled);
            Assert.Equal((1, "Vibration: on"), (PlayerPrefs.GetInt("vibration"), Find<Text>("VibrationToggleText").text));
        }
    }
}
