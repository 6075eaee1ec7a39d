using UnityEngine;
using System;

[Serializable]
public class UDateTime : ISerializationCallbackReceiver {

    [HideInInspector]
    public DateTime dateTime;

    /// <summary>
    /// Keeps the value as text so Unity can serialize it.
    /// </summary>
    [SerializeField][HideInInspector]
    private string _dateTime;

    public static implicit operator DateTime (UDateTime udt) {
        return udt.dateTime;
    }

    public static implicit operator UDateTime (DateTime dt) {
        return new UDateTime { dateTime = dt };
    }

    public void OnAfterDeserialize() {
        // A failed parse leaves DateTime.MinValue.
        DateTime.TryParse (_dateTime, out dateTime);
    }

    public void OnBeforeSerialize () {
        // The default format uses the current culture and drops fractions of a second.
        _dateTime = dateTime.ToString ();
    }
}
