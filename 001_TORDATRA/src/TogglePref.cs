/// <summary>
/// A PersistentBool whose Set turns it on when called without a value.
/// </summary>
public class TogglePref : PersistentBool
{
    public TogglePref(string key, bool defaultValue) : base(key, defaultValue)
    {

    }

    public void Set(bool value = true)
    {
        SetValue(value);
    }
}
