using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SafeAreaTests : World
    {
        /// <summary>Pixels to canvas units: the start's CanvasScaler has a 1920 reference height; the stand-in's screen is an iPhone X, 2436 high.</summary>
        private const float Scale = 1920f / 2436f;

        private static void Near(Vector2 expected, Transform t, bool max)
        {
            Vector2 actual = max ? ((RectTransform)t).offsetMax : ((RectTransform)t).offsetMin;
            Assert.True(expected == actual, $"expected {expected}, got {actual}");
        }

        [Fact]
        public void ViewsFitTheSafeAreaAndTheHudReachesBehindTheBars()
        {
            Boot();
            Wait(0.1f);
            // Safe area (0, 102, 1125, 2202): 132 px below its top, 102 px above its bottom.
            Transform safe = Find<SafeArea>().transform;
            Near(new Vector2(0f, 132f * Scale), safe, false);
            Near(new Vector2(0f, -102f * Scale), safe, true);
            // The Hud's adapter sets the same offsets; AheadOfSafeArea then moves its bottom down by half the cropped 234 px.
            Transform hud = Find<SafeAreaAdapter>().transform;
            Near(new Vector2(0f, -102f * Scale), hud, true);
            Near(new Vector2(0f, -117f * Scale), hud, false);
            // Both stretch over the viewport (the screen, 2436 high), so their rects are the screen less or plus the offsets.
            Assert.Equal(2436f - 234f * Scale, ((RectTransform)safe).rect.height, 2);
            Assert.Equal(2436f + 15f * Scale, ((RectTransform)hud).rect.height, 2);
        }

        [Fact]
        public void AdapterFollowsTheSafeAreaForFiveSecondsAndTakesTheFullScreenForATooTallArea()
        {
            Rect iPhoneX = Screen.safeArea;
            try
            {
                Boot();
                Wait(0.1f);
                Transform hud = Find<SafeAreaAdapter>().transform;
                Screen.safeArea = new Rect(0f, 0f, 1125f, 3000f);
                Wait(0.1f);
                Near(Vector2.zero, hud, false);
                Near(Vector2.zero, hud, true);
                Wait(5f);
                Screen.safeArea = iPhoneX;
                Wait(0.1f);
                Near(Vector2.zero, hud, true);
            }
            finally
            {
                Screen.safeArea = iPhoneX;
            }
        }
    }
}
