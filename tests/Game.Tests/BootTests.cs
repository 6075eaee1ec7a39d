using System.Linq;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class BootTests : World
    {
        [Fact]
        public void BootCopiesModesLoadsViewsOnceAndFadesTheSplash()
        {
            Boot();
            MainProcess process = MainProcess.instance;
            Assert.Equal(0, process.currentMode().id);
            Assert.Equal(7, process.GetMode(7).id);
            Assert.Equal(new[] { "Boot", "Views" }, Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
            Assert.True(Find<CurrencyView>().isOpen);

            var splash = Find<SplashScreen>();
            bool faded = false;
            splash.OnFadeComplete += () => faded = true;
            Wait(2f);
            Assert.True(faded);
            Assert.Contains(GameAnalyticsSDK.GameAnalytics.events, e => e.StartsWith("design LoadingTime "));
            Assert.False(splash.gameObject.activeSelf);
        }

        [Fact]
        public void SetModeButtonSwitchesModeAndRaisesBothEvents()
        {
            Boot();
            string seen = "";
            MainProcess.onModePrepareToChange += (n, o) => seen += "prepare " + o.id + "->" + n.id + ";";
            MainProcess.onModeChanged += (n, o) => seen += "changed " + o.id + "->" + n.id + ";";
            Assert.Null(Tap("PlayButton"));
            Assert.Equal(1, MainProcess.instance.currentMode().id);
            Assert.Equal("prepare 0->1;changed 0->1;", seen);
        }
    }
}
