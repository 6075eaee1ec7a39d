/*
 * Keeps named stacks of inactive instances so objects can be reused instead of created and
 * destroyed. CreatePool prewarms a stack from a prefab. GetInstance pops and activates an
 * instance, or instantiates a fresh copy when the stack is empty. FreeInstance deactivates the
 * instance, reparents it under this object and pushes it back. Freeing a pool destroys only the
 * instances currently in its stack.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public class PoolManager : SingletonMB<PoolManager>
    {
        private struct Pool
        {
            /// <summary>
            /// Kept so an empty stack can still produce instances.
            /// </summary>
            public Object originalPrefab;
            public Stack<Object> stack;
        }

        private Dictionary<string, Pool> _pools;
        private Transform _poolContainer;

        protected override void OnAwake()
        {
            _pools = new Dictionary<string, Pool>();
            _poolContainer = transform;
        }

        public bool IsPoolExisting(string poolName)
        {
            return _pools.ContainsKey(poolName);
        }

        public void CreatePool(string poolName, Object prefab, int initialInstanceCount)
        {
            // A repeated name keeps the first pool and ignores this prefab and count.
            if (_pools.ContainsKey(poolName))
            {
                return;
            }

            var stack = new Stack<Object>(initialInstanceCount);
            for (var i = 0; i < initialInstanceCount; i++)
            {
                var instance = Instantiate(prefab, transform);

                var gObject = GetGameObject(instance);
                if (gObject != null)
                {
                    gObject.SetActive(false);
                    gObject.transform.SetParent(_poolContainer);
                    // Renamed to the prefab name, dropping the (Clone) suffix that Instantiate
                    // adds.
                    gObject.name = prefab.name;
                }
                else
                {
                    // Objects that are neither GameObjects nor components are only renamed and
                    // stacked.
                    instance.name = prefab.name;
                }

                stack.Push(instance);
            }

            _pools.Add(poolName, new Pool { originalPrefab = prefab, stack = stack });
        }

        public void FreePool(string poolName)
        {
            if (_pools == null || !_pools.ContainsKey(poolName))
            {
                return;
            }

            var stack = _pools[poolName].stack;
            while (stack.Count > 0)
            {
                var instance = stack.Pop();
                var gObject = GetGameObject(instance);
                if (gObject != null)
                {
                    // A pooled component is destroyed together with its whole GameObject.
                    Destroy(gObject);
                }
                else
                {
                    Destroy(instance);
                }
            }
            _pools.Remove(poolName);
        }

        public void FreeAllPools()
        {
            if (_pools == null || _pools.Count == 0)
            {
                return;
            }

            // Keys are copied first because FreePool removes entries from the dictionary.
            foreach (var key in new List<string>(_pools.Keys))
            {
                FreePool(key);
            }
        }

        public T GetInstance<T>(string poolName) where T : UnityEngine.Object
        {
            if (_pools == null || !_pools.ContainsKey(poolName))
            {
                Debug.LogError($"There is no pool for the object {poolName} ! can't return any object");
                return null;
            }

            var stack = _pools[poolName].stack;
            if (stack.Count == 0)
            {
                // Instantiated without a parent. The copy joins the stack only once it is freed,
                // so the pool grows to match peak use.
                var go = Instantiate(_pools[poolName].originalPrefab as T);
                go.name = _pools[poolName].originalPrefab.name;
                return go;
            }

            var instance = stack.Pop() as T;
            var gObject = GetGameObject(instance);
            if (gObject != null)
            {
                gObject.SetActive(true);
            }
            return instance;
        }

        public void FreeInstance(UnityEngine.Object instance, string poolName)
        {
            if (!_pools.ContainsKey(poolName))
            {
                Debug.LogErrorFormat("There is no pool of the name \"{0}\"! Can't free this object.", poolName);
                return;
            }

            var stack = _pools[poolName].stack;
            // Contains scans the whole stack, so each free takes time linear in the pool size.
            if (stack.Contains(instance))
            {
                return; // No need to add it to the stack twice
            }

            var gObject = GetGameObject(instance);
            if (gObject != null)
            {
                gObject.SetActive(false);
                gObject.transform.SetParent(_poolContainer);
                // Reset so the next user starts from the container's origin.
                gObject.transform.localPosition = Vector3.zero;
            }

            stack.Push(instance);
        }

        private GameObject GetGameObject(UnityEngine.Object instance)
        {
            // Returns the object itself, a component's owner, or null for other object types.
            return instance as GameObject ?? (instance as Component)?.gameObject;
        }
    }
}
