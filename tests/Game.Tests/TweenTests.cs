using TORDATRA.BrariDex.Tween;
using TORDATRA.BrariDex.Tween.Easing;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TweenTests : World
    {
        [Fact]
        public void FloatTweenWaitsItsDelayFollowsItsEaseAndCallsOnComplete()
        {
            float x = 0f;
            bool done = false;
            SimpleTweenerManager.Tween(() => x, v => x = v, 10f, 1f).SetEase(Ease.InQuad).SetDelay(0.5f).OnComplete(() => done = true);
            Wait(0.5f);
            Assert.Equal(0f, x);
            Wait(0.5f);
            // InQuad at the tween's halfway point gives 10 * 0.5² = 2.5.
            Assert.Equal(2.5f, x, 1);
            Assert.False(done);
            // The 0.5 s delay plus the 1 s tween ends at 1.5 s, so 1.6 s in total passes the end.
            Wait(0.6f);
            Assert.Equal(10f, x);
            Assert.True(done);
        }

        [Fact]
        public void RelativeVectorTweenStopsWhereItIsAndCompleteJumpsAColorToItsEnd()
        {
            Vector2 v = Vector2.one;
            SimpleTweener move = SimpleTweenerManager.Tween(() => v, s => v = s, new Vector2(2f, 4f), 1f).SetRelative();
            Color c = Color.black;
            int completions = 0;
            SimpleTweener fade = SimpleTweenerManager.Tween(() => c, s => c = s, Color.white, 2f).OnComplete(() => completions++);
            Wait(0.5f);
            // Relative means the start plus the offset: halfway, (1, 1) + 0.5 * (2, 4) = (2, 3).
            Assert.Equal(2f, v.x, 3);
            Assert.Equal(3f, v.y, 3);
            move.Stop();
            fade.Complete();
            Assert.Equal(Color.white, c);
            Vector2 stopped = v;
            Wait(1f);
            Assert.Equal(stopped, v);
            // Completing a tween that has already completed must not call OnComplete a second
            // time.
            fade.Complete();
            Assert.Equal(1, completions);
        }
    }
}
