using System;
using UnityEngine;

/// <summary>
/// DontDestroyOnLoad 오브젝트에서 <see cref="numTimesUsed.value"/> 와 같이 <see cref="PlayerPrefs"/> 와 연동된 값을 편하게 관리하는 클래스 집합
/// <br/> 단, 값을 읽거나 쓸 때 늘 PlayerPrefs 를 조회하거나 쓰는 점은 고려하여 사용할 것.
/// </summary>
[Serializable]
public class PersistentString : PersistentType<string>
{
    public PersistentString(string key, string initialValue) : base(key, initialValue)
    {

    }

    /// <summary>
    /// The initial value is the default for the type.
    /// </summary>
    public PersistentString(string key) : base(key)
    {

    }

    protected override string Deserialize()
    {
        // A missing key returns initialValue without writing it.
        return PlayerPrefs.GetString(key, initialValue);
    }

    protected override void Serialize(string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public override void Reset()
    {
        // Deletes the stored key; the next read gives the initial value.
        PlayerPrefs.DeleteKey(key);
        _cacheReady = false;
    }
}
