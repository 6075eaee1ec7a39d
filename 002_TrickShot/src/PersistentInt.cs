using System;
using UnityEngine;

/// <summary>
/// DontDestroyOnLoad 오브젝트에서 <see cref="numTimesUsed.value"/> 와 같이 <see cref="PlayerPrefs"/> 와 연동된 값을 편하게 관리하는 클래스 집합
/// <br/> 단, 값을 읽거나 쓸 때 늘 PlayerPrefs 를 조회하거나 쓰는 점은 고려하여 사용할 것.
/// </summary>
[Serializable]
public class PersistentInt : PersistentType<int>
{
    public PersistentInt(string key, int initialValue) : base(key, initialValue)
    {

    }

    protected override int Deserialize()
    {
        // A missing key returns initialValue. Nothing is written until a value is set.
        return PlayerPrefs.GetInt(key, initialValue);
    }

    protected override void Serialize(int value)
    {
        // Writes to player preferences on every set, even when the value is the same.
        PlayerPrefs.SetInt(key, value);
    }

    public override void Reset()
    {
        PlayerPrefs.DeleteKey(key);
        _cacheReady = false;
    }
}
