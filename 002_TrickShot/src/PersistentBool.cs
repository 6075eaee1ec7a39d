using System;
using UnityEngine;

/// <summary>
/// DontDestroyOnLoad 오브젝트에서 <see cref="numTimesUsed.value"/> 와 같이 <see cref="PlayerPrefs"/> 와 연동된 값을 편하게 관리하는 클래스 집합
/// <br/> 단, 값을 읽거나 쓸 때 늘 PlayerPrefs 를 조회하거나 쓰는 점은 고려하여 사용할 것.
/// </summary>
[Serializable]
public class PersistentBool : PersistentType<bool>
{
    public PersistentBool(string key, bool initialValue) : base(key, initialValue)
    {

    }

    /// <summary>
    /// Stored as 1 for true and 0 for false.
    /// </summary>
    private int BoolToInt(bool b)
    {
        return b ? 1 : 0;
    }

    private bool IntToBool(int i)
    {
        // Any positive stored value reads as true; zero or a negative value reads as false.
        return i > 0;
    }

    protected override bool Deserialize()
    {
        // A missing key yields initialValue without writing it.
        return IntToBool(PlayerPrefs.GetInt(key, BoolToInt(initialValue)));
    }

    protected override void Serialize(bool value)
    {
        PlayerPrefs.SetInt(key, BoolToInt(value));
    }

    public override void Reset()
    {
        PlayerPrefs.DeleteKey(key);
        _cacheReady = false;
    }

    /// <summary>
    /// Reads through the cache in the base class.
    /// </summary>
    public static implicit operator bool(PersistentBool persistentBool)
    {
        return persistentBool.value;
    }
}
