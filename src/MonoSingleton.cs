using UnityEngine;

/// <summary>
/// A generic lazy singleton. The first access to Instance finds an existing T in the scene, or
/// creates a new GameObject with T added if there is none, and caches it. The cache check uses
/// Unity's null test, so a destroyed instance is replaced on the next access.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject().AddComponent<T>();
                }
            }

            return _instance;
        }
    }
}
