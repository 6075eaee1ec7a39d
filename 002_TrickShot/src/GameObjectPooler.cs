/*
 * Keeps per-prefab lists of instances so callers can reuse objects instead of instantiating new
 * ones. Get returns an inactive instance from the prefab's list, or creates one under a per-prefab
 * container object. Recycle deactivates an instance and moves it back under that container, either
 * at once or after a delay. The dictionaries are static and shared through the singleton Instance,
 * and an instance counts as free only by being inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPooler : Singleton<GameObjectPooler>
{
    private static Dictionary<GameObject, List<GameObject>> poolDictionary = new Dictionary<GameObject, List<GameObject>>();
    private static Dictionary<GameObject, Transform> parentByPrefab = new Dictionary<GameObject, Transform>();

    #region Init

    /// <summary>
    /// Searches every pool in turn. It returns null when the object is in none of them, and
    /// ReturnObjectToPool then treats the object as unpooled.
    /// </summary>
    private GameObject GetGameObjectPrefab(GameObject gameObject)
    {
        foreach (var prefab in poolDictionary.Keys)
            if (poolDictionary[prefab].Contains(gameObject))
                return prefab;
        return null;
    }

    private void ExpandPool(GameObject prefab, int count)
    {
        if (!poolDictionary.ContainsKey(prefab))
            CreatePool(prefab);
        // This only grows the pool: a count at or below the current size creates nothing, and
        // destroyed entries still count toward the size until GetObject prunes them.
        while (poolDictionary[prefab].Count < count)
            CreateObject(prefab);
    }

    /// <summary>
    /// 오브젝트 풀 사이즈 변경
    /// </summary>
    /// <param name="prefab">생성할 프리팹</param>
    /// <param name="count">목표 개수</param>
    public static void SetPoolSize(GameObject prefab, int count)
    {
        Instance.ExpandPool(prefab, count);
    }

    /// <summary>
    /// 오브젝트 풀 사이즈를 1 늘림
    /// </summary>
    public static void IncrementPoolSize(GameObject prefab)
    {
        // A pool of 4 becomes 5, and a prefab with no pool gets a pool of 1.
        var size = poolDictionary.ContainsKey(prefab) ? poolDictionary[prefab].Count + 1 : 1;
        SetPoolSize(prefab, size);
    }

    private void CreatePool(GameObject prefab)
    {
        // Each prefab gets one container under the pooler. Add throws if a pool already exists, so
        // every caller checks ContainsKey first.
        var newParent = new GameObject();
        newParent.transform.parent = transform;
        newParent.name = prefab.name + "_parent";
        parentByPrefab.Add(prefab, newParent.transform);
        poolDictionary.Add(prefab, new List<GameObject>());
    }

    private GameObject CreateObject(GameObject prefab)
    {
        if (!poolDictionary.ContainsKey(prefab))
            CreatePool(prefab);
        var instance = Instantiate(prefab, parentByPrefab[prefab]);
        // New instances start inactive, so GetObject counts them as available.
        instance.SetActive(false);
        instance.name = prefab.name;
        poolDictionary[prefab].Add(instance);
        return instance;
    }
    private GameObject GetObject(GameObject prefab)
    {
        if (poolDictionary.ContainsKey(prefab))
        {
            // Instances destroyed elsewhere, e.g. with their scene, leave the pool.
            poolDictionary[prefab].RemoveAll(instance => instance == null);
            try
            {
                // This returns the first inactive instance without activating it. The caller must
                // call SetActive(true), or the next Get returns the same object.
                for (var i = 0; i < poolDictionary[prefab].Count; i++)
                    if (!poolDictionary[prefab][i].activeSelf)
                        return poolDictionary[prefab][i];
            }
            catch (System.Exception e)
            {
                // The warning is logged and a new instance is created below.
                Debug.LogWarning("Error pooling gameobject " + (prefab != null ? prefab.name : "") + ", exception: " + e.Message);
            }
        }
        return CreateObject(prefab);
    }

    #endregion

    #region Get
    /// <summary>
    /// 오브젝트 가져오기
    /// </summary>
    public static GameObject Get(GameObject prefab)
    {
        return Instance.GetObject(prefab);
    }

    #endregion

    #region Recycle

    private void ReturnObjectToPool(GameObject gameObject, GameObject prefab = null)
    {
        if (gameObject == null)
        {
            return;
        }
        else
        {
            // When no prefab is given, every pool is searched. An object found in none of them is
            // destroyed instead of pooled.
            if (prefab == null)
                prefab = GetGameObjectPrefab(gameObject);
            if (prefab == null)
            {
                Debug.LogError(gameObject + " not contained in any pool, destroying");
                Destroy(gameObject);
                return;
            }
        }
        gameObject.SetActive(false);
        // Reparenting undoes any move the caller made. RecycleAllPooledObjects relies on this to
        // spot instances still in use.
        gameObject.transform.parent = parentByPrefab[prefab];
    }

    private IEnumerator ReturnObjectToPoolAsync(GameObject gameObject, float delay)
    {
        yield return new WaitForSeconds(delay);
        ReturnObjectToPool(gameObject, null);
    }

    private void RecycleAllPooledObjects()
    {
        // Recycles each live instance that is active or has moved out of its container, and passes
        // the prefab so no search is needed.
        foreach (var prefab in poolDictionary.Keys)
            foreach (var gameObject in poolDictionary[prefab])
                if (gameObject != null && (gameObject.activeSelf || gameObject.transform.parent != parentByPrefab[prefab]))
                    ReturnObjectToPool(gameObject, prefab);
    }

    /// <summary>
    /// 오브젝트를 풀에 반환
    /// </summary>
    public static void Recycle(GameObject gameObject, float delay = 0f)
    {
        // A delay of zero or less returns the object at once. Otherwise a coroutine on the pooler
        // waits that many seconds first.
        if (delay <= 0f) Instance.ReturnObjectToPool(gameObject, null);
        else Instance.StartCoroutine(Instance.ReturnObjectToPoolAsync(gameObject, delay));
    }

    /// <summary>
    /// 모든 오브젝트를 풀에 반환. 이 메소드는 개별 오브젝트 재활용에 비해 느립니다.
    /// </summary>
    public static void RecycleAll()
    {
        Instance.RecycleAllPooledObjects();
    }
    #endregion

    #region Release
    private void ClearPools()
    {
        foreach (var prefab in poolDictionary.Keys)
        {
            // Destroys every instance but keeps the pool keys and containers, so later Gets refill
            // the same containers.
            for (var i = poolDictionary[prefab].Count - 1; i >= 0; i--)
                Destroy(poolDictionary[prefab][i].gameObject);
            poolDictionary[prefab].Clear();
        }
    }

    public static void Clear()
    {
        Instance.ClearPools();
    }
    #endregion
}
