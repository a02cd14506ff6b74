using UnityEngine;

/// <summary>
/// Shared parts of the CALVAVEX wrappers: how much their native SDKs log, and the kept object each
/// wrapper's platform component lives on.
/// </summary>
public class CALVAVEXWrappersCore
{
    public static LogLevel LogLevel;

    /// <summary>
    /// Creates a GameObject named after T that survives scene loads and returns the new T on it.
    /// </summary>
    public static T CreateComponentInstance<T>() where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        UnityEngine.Object.DontDestroyOnLoad(go);

        return go.AddComponent<T>();
    }
}
