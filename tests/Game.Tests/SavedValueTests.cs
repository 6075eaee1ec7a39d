/*
 * Checks the persistent-value wrappers against PlayerPrefs. Values are written through the bool,
 * int, string, enum, list and timestamp wrappers, plus a UDateTime stored as JSON, and each must
 * read back equal after Relaunch. Reset must bring a value back to its initial value. A UDateTime
 * written under one culture must parse to the same tick under another. Each read uses a fresh
 * wrapper with the same key and default, so the value comes from the saved store and not from an
 * object still held in memory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SavedValueTests : World
    {
        public enum Quality { Low, High }

        /// <summary>PersistentEnum is abstract: a saved enum is a subclass naming its key.</summary>
        private class QualityPref : PersistentEnum<Quality>
        {
            public QualityPref() : base("quality", Quality.Low) { }
        }

        [Fact]
        public void SavedValuesAreKeptAcrossARestart()
        {
            var date = new DateTime(2024, 5, 6, 7, 8, 9);
            UsePrefsFile();
            new PersistentBool("sound", true).value = false;
            new PersistentInt("runs", 0).value = 12;
            new PersistentString("lastPlayedMode").value = "Classic";
            new QualityPref().value = Quality.High;
            var skins = new PersistentListString("skins", new List<string>());
            skins.Add("Red");
            skins.Add("Blue");
            skins.Add("Green");
            // Removing Blue from the middle leaves Red then Green in the order they were added,
            // which is the exact sequence the read-back expects.
            skins.Remove("Blue");
            new TimestampPref("nextFreeSpin").SetTime(date, true);
            PlayerPrefs.SetString("eventStart", JsonUtility.ToJson((UDateTime)date));
            // Saving after the raw SetString makes sure every write, wrapper or direct, is flushed
            // before Relaunch.
            PlayerPrefs.Save();

            Relaunch();
            // The default here is true, so reading false proves the saved value won and the
            // default was not used.
            Assert.False(new PersistentBool("sound", true).value);
            Assert.Equal(12, new PersistentInt("runs", 0).value);
            Assert.Equal("Classic", new PersistentString("lastPlayedMode").value);
            Assert.Equal(Quality.High, new QualityPref().value);
            Assert.Equal(new[] { "Red", "Green" }, new PersistentListString("skins", new List<string>()).value);
            Assert.True(new TimestampPref("nextFreeSpin").GetTime(out DateTime spin));
            Assert.Equal(date, spin);
            Assert.Equal(date, (DateTime)JsonUtility.FromJson<UDateTime>(PlayerPrefs.GetString("eventStart")));
        }

        [Fact]
        public void AResetValueReadsItsInitialValueAgain()
        {
            var runs = new PersistentInt("runs", 0);
            runs.value = 12;
            runs.Reset();
            var skins = new PersistentListString("skins", new List<string>());
            skins.Add("Red");
            skins.Reset();
            // One tuple checks both resets at once: runs goes from 12 back to 0, and skins goes
            // from one entry back to an empty list.
            Assert.Equal((0, 0), (runs.value, skins.value.Count));
        }

        [Fact]
        public void ADateIsReadBackToTheTickUnderAnotherCulture()
        {
            // The 10 milliseconds make the test fail if the round trip keeps only whole seconds.
            var date = new DateTime(2024, 5, 6, 7, 8, 9, 10);
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // Writing under en-US and reading under de-DE, whose date and decimal formats
                // differ, fails if the JSON form depends on the current culture. The finally block
                // restores the original culture for later tests.
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                string json = JsonUtility.ToJson((UDateTime)date);
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(date, (DateTime)JsonUtility.FromJson<UDateTime>(json));
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }
    }
}
