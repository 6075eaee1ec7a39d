/*
 * Adds a saved unlocked flag, keyed by the level prefix plus "Unlocked", on top of GameMode. On
 * enable it unlocks the mode when the subclass condition already holds, and then lets the subclass
 * subscribe to live events. Unlock sets the flag and raises OnUnlocked, which the manager passes
 * on.
 */
using UnityEngine;

public abstract class GameModeUnlockable : GameMode
{
    /// <summary>
    /// This is kept out of serialization, so each session rebuilds it from the saved key.
    /// </summary>
    [System.NonSerialized] private PersistentBool _unlockedValue;
    private const string UNLOCKED_KEY = "Unlocked";

    protected abstract bool CheckIfUnlocked();

    private PersistentBool unlockedValue
    {
        get
        {
            if ((_unlockedValue == null) || string.IsNullOrEmpty(_unlockedValue.key))
            {
                _unlockedValue = new PersistentBool(levelPrefix + UNLOCKED_KEY, false);
            }
            return _unlockedValue;
        }
    }

    public override bool isUnlocked
    {
        get { return unlockedValue.value; }
    }

    void OnEnable()
    {
        // The saved check runs before OnAwake subscribes, so a condition that was already met
        // unlocks without waiting for an event.
        if (CheckIfUnlocked() && !isUnlocked)
        {
            Unlock();
        }
        OnAwake();
    }

    protected virtual void OnAwake() { }

    protected void Unlock()
    {
        unlockedValue.value = true;
        OnUnlocked?.Invoke();
    }
}
