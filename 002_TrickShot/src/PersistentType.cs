/// <summary>
/// DontDestroyOnLoad 오브젝트에서 <see cref="numTimesUsed.value"/> 와 같이 <see cref="PlayerPrefs"/> 와 연동된 값을 편하게 관리하는 클래스 집합
/// <br/> 단, 값을 읽거나 쓸 때 늘 PlayerPrefs 를 조회하거나 쓰는 점은 고려하여 사용할 것.
/// </summary>
public abstract class PersistentType<Type>
{
    public Type initialValue;
    public string key;
    /// <summary>
    /// The first read loads from player preferences. Later reads return the cache until the value
    /// is set or reset.
    /// </summary>
    private Type _cache;
    protected bool _cacheReady;

    public abstract void Reset();
    protected abstract void Serialize(Type value);
    protected abstract Type Deserialize();

    public PersistentType(string key, Type initialValue)
    {
        this.key = key;
        this.initialValue = initialValue;
    }

    public PersistentType(string key)
    {
        this.key = key;
        this.initialValue = default;
    }

    public Type value
    {
        get
        {
            if (!_cacheReady)
            {
                _cache = Deserialize();
                _cacheReady = true;
            }
            return _cache;
        }
        set
        {
            SetValue(value);
        }
    }

    /// <summary>
    /// Writes first, then updates the cache, so the cache always holds the last value written.
    /// </summary>
    public void SetValue(Type value)
    {
        Serialize(value);
        _cache = value;
        _cacheReady = true;
    }

    /// <summary>
    /// Lets a wrapper be used directly where the plain value is expected.
    /// </summary>
    public static implicit operator Type(PersistentType<Type> persistentType)
    {
        return persistentType.value;
    }
}
