using UnityEngine;
using System;
using System.Globalization;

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
        // Read in the invariant culture, as written; a failed parse leaves DateTime.MinValue.
        DateTime.TryParse (_dateTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dateTime);
    }

    public void OnBeforeSerialize () {
        // The round-trip format keeps every tick and the kind, whatever the current culture.
        _dateTime = dateTime.ToString ("o", CultureInfo.InvariantCulture);
    }
}
