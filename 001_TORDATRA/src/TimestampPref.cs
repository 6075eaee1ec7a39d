/*
 * Keeps a UTC time in PlayerPrefs under one key as whole seconds since 1970, caching the value
 * after its first read or write; as a struct, each copy has its own cache.
 */
using UnityEngine;
using System;

public struct TimestampPref {

    private readonly DateTime EPOCH_START;
    private readonly string KEY;

    private int _timestamp;
    private bool _isLoaded;

    public TimestampPref (string key) {
        KEY = key;
        EPOCH_START = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        _isLoaded = false;
        _timestamp = 0;
    }

    public int GetRawTimestamp () {

        if (!_isLoaded) {
            _isLoaded = true;
            _timestamp = PlayerPrefs.GetInt (KEY, 0);
        }

        return _timestamp;
    }

    public void SetCurrentTime (bool save = false) {
        SetTime (DateTime.UtcNow, save);
    }

    public void SetTime (DateTime utcDate, bool save = false) {
        // The int cast drops fractional seconds, so 90.9 seconds after the epoch is stored as 90.
        _timestamp = (int)(utcDate - EPOCH_START).TotalSeconds;
        _isLoaded = true;
        PlayerPrefs.SetInt (KEY, _timestamp);

        if (save) {
            PlayerPrefs.Save ();
        }
    }

    public bool GetTime (out DateTime time) {
        // A missing key returns false, not the epoch that the default 0 would give.
        if (!PlayerPrefs.HasKey (KEY)) {
            time = default (DateTime);
            return false;
        }

        var timestamp = GetRawTimestamp ();
        time = EPOCH_START.AddSeconds (timestamp);
        
        return true;
        
    }
}
