/*
 * Checks both pools against prefabs made in Host.Build: PoolManager's named pools of components,
 * which return particle systems after their duration, and GameObjectPooler's per-prefab pools,
 * which grow past their size and take objects back now, after a delay, or all at once. Returned
 * objects are inactive and parented under the pool.
 */
using System.Linq;
using TORDATRA.BrariDex;
using TrickShotStart;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PoolTests : World
    {
        [Fact]
        public void PooledParticlesAreHandedOutAndComeBackAfterTheirDuration()
        {
            ParticleSystem prefab = null;
            Host.Build(() =>
            {
                // The PoolableParticles part, named after the pool, is what brings the particles
                // back once their 0.5 second duration has passed.
                GameObject go = Host.Prefab(Build.Make("Sparks", null, typeof(ParticleSystem), typeof(PoolableParticles)));
                go.GetComponent<PoolableParticles>().Set("_poolName", "Sparks");
                prefab = go.GetComponent<ParticleSystem>();
                ParticleSystem.MainModule main = prefab.main;
                main.duration = 0.5f;
            });
            PoolManager.instance.CreatePool("Sparks", prefab, 2);
            var a = PoolManager.instance.GetInstance<ParticleSystem>("Sparks");
            var b = PoolManager.instance.GetInstance<ParticleSystem>("Sparks");
            Assert.NotSame(a, b);
            Assert.True(a.gameObject.activeSelf && b.gameObject.activeSelf);
            // At 0.3 seconds the system is still playing. At 0.6 seconds, past the 0.5 duration,
            // both have come back inactive.
            Wait(0.3f);
            Assert.True(a.gameObject.activeSelf);
            Wait(0.3f);
            Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
            // A returned instance is put back under the pool manager.
            Assert.Same(PoolManager.instance.transform, a.transform.parent);
            Assert.Contains(PoolManager.instance.GetInstance<ParticleSystem>("Sparks"), new[] { a, b });
        }

        [Fact]
        public void ASecondPoolUnderTheSameNameKeepsTheFirstPrefab()
        {
            GameObject first = null, second = null;
            Host.Build(() =>
            {
                first = Host.Prefab(Build.Make("First"));
                second = Host.Prefab(Build.Make("Second"));
            });
            PoolManager.instance.CreatePool("Fx", first, 0);
            // The second CreatePool under "Fx" keeps the first prefab. A pool of size 0 still
            // makes an active instance when asked.
            PoolManager.instance.CreatePool("Fx", second, 2);
            GameObject made = PoolManager.instance.GetInstance<GameObject>("Fx");
            Assert.Equal("First", made.name);
            Assert.True(made.activeInHierarchy);
        }

        [Fact]
        public void GameObjectPoolerHandsOutIdleObjectsAndTakesThemBack()
        {
            GameObject prefab = null;
            Host.Build(() => prefab = Host.Prefab(Build.Make("Coin")));
            GameObjectPooler.SetPoolSize(prefab, 2);
            // Three Gets from a pool sized 2 give three different objects, so the pool grows on
            // demand.
            GameObject[] got = Enumerable.Range(0, 3).Select(i => { GameObject g = GameObjectPooler.Get(prefab); g.SetActive(true); return g; }).ToArray();
            Assert.Equal(3, got.Distinct().Count());
            Transform parent = got[0].transform.parent;
            // Pooled objects sit under a parent named after the prefab with "_parent" added.
            Assert.Equal("Coin_parent", parent.name);

            GameObjectPooler.Recycle(got[0]);
            Assert.False(got[0].activeSelf);
            Assert.Same(got[0], GameObjectPooler.Get(prefab));
            // A delayed recycle leaves the object active for its 0.5 seconds and then takes it
            // back.
            GameObjectPooler.Recycle(got[1], 0.5f);
            Wait(0.3f);
            Assert.True(got[1].activeSelf);
            Wait(0.3f);
            Assert.False(got[1].activeSelf);

            // Even an object moved out of its parent is deactivated and put back under it by
            // RecycleAll.
            got[2].transform.SetParent(null);
            GameObjectPooler.RecycleAll();
            Assert.False(got[2].activeSelf);
            Assert.Same(parent, got[2].transform.parent);

            var stranger = new GameObject("Stranger");
            // An object that came from no pool is destroyed instead of kept.
            GameObjectPooler.Recycle(stranger);
            Wait(0.1f);
            Assert.True(stranger == null);

            // Once the idle object is destroyed, Get passes over it and hands out one of the
            // others.
            Object.Destroy(got[0]);
            Wait(0.1f);
            Assert.Contains(GameObjectPooler.Get(prefab), got.Skip(1));
        }
    }
}
