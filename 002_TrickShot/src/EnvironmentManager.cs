using UnityEngine;

/// <summary>
/// Places the level's background, built from its prefab when the scene wakes.
/// </summary>
public class EnvironmentManager : MonoSingleton<EnvironmentManager>
{
    [SerializeField]
    private GameObject _backgroundPrefab;

    public GameObject backgroundInstance { get; private set; }

    void Awake()
    {
        backgroundInstance = Instantiate(_backgroundPrefab, transform);
    }
}
