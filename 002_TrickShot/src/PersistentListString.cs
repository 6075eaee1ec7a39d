using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// DontDestroyOnLoad 오브젝트에서 <see cref="numTimesUsed.value"/> 와 같이 <see cref="PlayerPrefs"/> 와 연동된 값을 편하게 관리하는 클래스 집합
/// <br/> 단, 값을 읽거나 쓸 때 늘 PlayerPrefs 를 조회하거나 쓰는 점은 고려하여 사용할 것.
/// </summary>
public class PersistentListString : PersistentType<List<string>>
{
    public PersistentListString(string key, List<string> initialValue) : base(key, initialValue)
    {

    }

    protected override List<string> Deserialize()
    {
        if (PlayerPrefs.HasKey(key))
        {
            // Stored joined with ';'. An entry that contains ';' comes back as several entries,
            // and empty entries are dropped. A stored empty string reads as an empty list.
            return PlayerPrefs.GetString(key).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
        else
            return new List<string>(initialValue);
    }

    protected override void Serialize(List<string> value)
    {
        PlayerPrefs.SetString(key, string.Join(";", value.ToArray()));
    }

    public override void Reset()
    {
        PlayerPrefs.DeleteKey(key);
        _cacheReady = false;
    }

    public void Add(string s)
    {
        // Changes the cached list, then assigns it back so the whole list is written again.
        var value = this.value;
        value.Add(s);
        this.value = value;
    }

    public void Remove(string s)
    {
        var value = this.value;
        // Removes only the first matching entry.
        value.Remove(s);
        this.value = value;
    }
}
