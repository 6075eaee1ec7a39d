using TORDATRA.BrariDex;

/// <summary>
/// Singleton base of TrickShot's helpers: the framework's SingletonMB (found or created on first
/// access), with its instance reached as Instance by the subclasses.
/// </summary>
public abstract class Singleton<T> : SingletonMB<T> where T : Singleton<T>
{
    protected static T Instance => instance;
}
