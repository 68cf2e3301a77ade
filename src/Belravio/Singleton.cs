/*
 * Generic MonoBehaviour base that keeps one live component of type T; Instance finds it on first
 * use, and Awake removes any other copy.
 */
using UnityEngine;

namespace Belravio
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public bool Persistent;
        protected static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    // FindObjectOfType returns null when no active T exists, so Instance can still
                    // be null.
                    instance = (T) FindObjectOfType(typeof(T));
                }
                return instance;
            }
        }

        //this sets itself as the instance, controlling possible errors in the inheritance
        protected void Awake()
        {
            // A component that is not the resolved instance destroys its whole GameObject and
            // skips Setup.
            if (this != Instance)
            {
                Destroy(gameObject);
                return;
            }
            if (Persistent)
            {
                DontDestroyOnLoad(gameObject);
            }
            Setup();
        }

        protected virtual void Setup()
        {

        }
    }
}
