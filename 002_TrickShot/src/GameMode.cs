/*
 * Describes one game mode as an asset: its display data, the scene it loads and a saved flag
 * saying whether it has been played. The flag is created on first use with a key built from the
 * level prefix, so modes that share a prefix share the same key. Subclasses may override the
 * unlock state and the condition text.
 */
using System;
using UnityEngine;

[CreateAssetMenu]
public class GameMode : ScriptableObject
{
    [SerializeField] private string _id;
    [SerializeField] private string _modeName;
    [SerializeField] private Sprite _icon;
    [SerializeField] private string _sceneName;
    [SerializeField] private string _levelPrefix;
    [SerializeField] private Color _color;

    private const string PLAYED_KEY = "HasBeenPlayed";
    private PersistentBool _playedValue;

    public System.Action OnUnlocked;

    // Accessors
    public string id => _id;
    public string modeName => _modeName;
    public Sprite icon => _icon;
    public string sceneName => _sceneName;
    public string levelPrefix => _levelPrefix;
    public Color color => _color;

    /// <summary>
    /// Base modes count as unlocked at once; GameModeUnlockable overrides this with a saved flag.
    /// </summary>
    public virtual bool isUnlocked => true;
    public virtual string unlockCondition => null;

    private PersistentBool playedValue
    {
        get
        {
            // The flag is rebuilt when it is missing or has an empty key. A prefix X gives the key
            // "XHasBeenPlayed".
            if ((_playedValue == null) || string.IsNullOrEmpty(_playedValue.key))
            {
                _playedValue = new PersistentBool(levelPrefix + PLAYED_KEY, false);
            }
            return _playedValue;
        }
    }

    public bool hasBeenPlayed
    {
        get { return playedValue.value; }
        private set { playedValue.value = value; }
    }

    public void SelectMode()
    {
        // Selecting a mode is what marks it played, and that stops it from keeping the menu badge
        // lit.
        hasBeenPlayed = true;
    }
}
