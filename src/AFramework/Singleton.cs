using UnityEngine;

namespace AFramework
{
    /// <summary>
    /// The one live T in the scene, found the first time it is asked for. T need not derive from
    /// SingletonMono: SingletonMono&lt;BattleMenu&gt; gives the battle screen.
    /// </summary>
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<T>();
                }
                return _instance;
            }
        }

        public static T I { get { return instance; } }
    }

    /// <summary>
    /// One T for the whole game, made the first time it is asked for.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }

        public static T I { get { return instance; } }
    }

    /// <summary>
    /// The number type named by the big-number expression callbacks.
    /// </summary>
    public struct BigInteger
    {
    }
}
