using UnityEngine;

/// <summary>
/// Manager 계열 스크립트는 이 스크립트를 상속.
/// Awake() 메서드는 반드시 base.Awake() 호출 필요
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    protected static T _instance;

    // 컴포넌트 관리용 인스턴스
    // Singleton<T> 이랑 다르게 public 이므로 조심해서 쓰자

    /// <summary>
    /// 인스턴스에 함부로 접근하지 않도록 보호 요망
    /// </summary>
    public static T instance
    {
        // Found lazily with FindObjectOfType, which returns null when no active instance is in the
        // scene.
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(T)) as T;

            return _instance;
        }
    }

    /// <summary>
    /// Subclasses that override this must call base so the next access searches again.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (_instance == this)
            _instance = null;
    }
}
