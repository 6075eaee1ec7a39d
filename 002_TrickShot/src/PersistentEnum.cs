using System;
using UnityEngine;

/// <summary>
/// DontDestroyOnLoad 오브젝트에서 <see cref="numTimesUsed.value"/> 와 같이 <see cref="PlayerPrefs"/> 와 연동된 값을 편하게 관리하는 클래스 집합
/// <br/> 단, 값을 읽거나 쓸 때 늘 PlayerPrefs 를 조회하거나 쓰는 점은 고려하여 사용할 것.
/// </summary>
[Serializable]
public abstract class PersistentEnum<EnumType> : PersistentType<EnumType> where EnumType : struct, IConvertible, IComparable, IFormattable
{
    public PersistentEnum(string key, EnumType initialValue) : base(key, initialValue)
    {

    }

    protected override EnumType Deserialize()
    {
        // Stored by member name. A stored name that is not a member, for example after a rename,
        // makes Enum.Parse throw.
        return (EnumType)Enum.Parse(typeof(EnumType), PlayerPrefs.GetString(key, initialValue.ToString()));
    }

    protected override void Serialize(EnumType value)
    {
        // A flags value is written as a comma list, which Enum.Parse also accepts.
        PlayerPrefs.SetString(key, value.ToString());
    }

    public override void Reset()
    {
        PlayerPrefs.DeleteKey(key);
        _cacheReady = false;
    }
}
