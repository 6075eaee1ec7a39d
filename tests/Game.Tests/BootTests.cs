/*
 * Boots the game under the test host and checks the start sequence as simulated time advances: the
 * splash fades, a loading-time analytics event is sent, and Classic loads with Views. Reloading
 * Classic on its own must keep a single ViewManager with its views open. The other tests cover a
 * splash that destroys its own canvas and a mode button that raises the prepare and changed events
 * in that order.
 */
using System.Linq;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TrickShotStart.Build;

namespace Game.Tests
{
    public class BootTests : World
    {
        [Fact]
        public void SplashFadesThenTheLastModeOpensWithItsModesAndTheViewsOnce()
        {
            TrickShotStart.Scenes.StartGame();
            var splash = Find<SplashScreen>();
            bool faded = false;
            splash.OnFadeComplete += () => faded = true;
            Wait(1f);
            Assert.False(faded);
            Assert.True(splash.GetComponent<UnityEngine.UI.Image>().color.a < 1f);
            // It has not faded at 1 s but has faded by 1.6 s, so the fade ends inside that window.
            Wait(0.6f);
            Assert.True(faded);
            Assert.Contains(GameAnalyticsSDK.GameAnalytics.events, e => e.StartsWith("design LoadingTime "));
            Wait(0.2f);
            Assert.Equal("classic", PlayerPrefs.GetString("lastPlayedMode"));
            // The mode's scene is first and the UI scene after it.
            Assert.Equal(new[] { "Classic", "Views" }, Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
            MainProcess process = MainProcess.instance;
            Assert.Equal(0, process.currentMode().id);
            Assert.Equal(7, process.GetMode(7).id);
            Assert.True(Find<CurrencyView>().isOpen);

            // A restart of the mode's scene keeps the one UI scene.
            SceneManager.LoadScene(1);
            // LoadScene(1) replaces every loaded scene, so Views is unloaded; an open CurrencyView
            // and exactly one ViewManager show the UI is still there and not doubled.
            Wait(0.2f);
            Assert.Equal(new[] { "Classic" }, Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
            Assert.True(Find<CurrencyView>().isOpen);
            Assert.Single(Object.FindObjectsOfType<ViewManager>());
        }

        [Fact]
        public void ASplashOnItsOwnCanvasDestroysItAfterTheFadeWhenAskedTo()
        {
            SplashScreen splash = null;
            Host.Build(() => splash = Make("SplashCanvas", null, typeof(Canvas), typeof(SplashScreen)).GetComponent<SplashScreen>().Set("_destroyContainerCanvas", true));
            Host.rethrow = true;
            Wait(2f);
            // Unity's overloaded == makes a destroyed component equal null, while Assert.Null
            // would still see the C# object.
            Assert.True(splash == null);
        }

        [Fact]
        public void SetModeButtonSwitchesModeAndRaisesBothEvents()
        {
            Boot();
            string seen = "";
            MainProcess.onModePrepareToChange += (n, o) => seen += "prepare " + o.id + "->" + n.id + ";";
            MainProcess.onModeChanged += (n, o) => seen += "changed " + o.id + "->" + n.id + ";";
            // Inserts without any check on neighbours, as does SetPosition; Unity's Spline throws
            // an ArgumentException when the point lies too close to an adjacent one, so this stub
            // accepts positions Unity rejects.
            Assert.Null(Tap("GameButton"));
            Assert.Equal(1, MainProcess.instance.currentMode().id);
            // Handlers take the new mode first and the old one second, so "0->1" means from mode 0
            // to mode 1, and prepare precedes changed.
            Assert.Equal("prepare 0->1;changed 0->1;", seen);
        }
    }
}
