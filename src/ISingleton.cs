/*
 * Lazy per-type singleton access for components. The first Instance read reuses a T already in the
 * loaded scenes, or else builds a new GameObject carrying T, and caches it in a static field that
 * each closed type T holds separately.
 */
using UnityEngine;

public class ISingleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T instance;
    private static object _lock = new object();
    public static T Instance
    {
		get
        {
            lock(_lock)
            {
                // Unity's overloaded null test also treats a destroyed component as null, so the
                // next read after destruction looks up or creates a fresh one.
                if (instance == null) 
                {                    
                    instance = (T)FindObjectOfType(typeof(T));

                    if (instance == null)
                    {
                        GameObject singleton = new GameObject();
                        instance = singleton.AddComponent<T>();
                        singleton.name = typeof(T).ToString();

                        // Only auto-created objects are kept across scene loads; an instance found
                        // in the scene is not marked.
                        DontDestroyOnLoad(singleton);

                        Debug.Log(singleton.name + " Created");
                    }
                }
            }


            if (instance == null)
            {
                Debug.LogError("Singleton is null!");
            }

            return instance;
        }
    }

    /// <summary>
    /// Checks the cache without triggering the lookup or creation that Instance performs.
    /// </summary>
    public static bool IsCreated()
    {
        return instance != null;
    }
}
