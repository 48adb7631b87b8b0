using UnityEngine;

namespace VELMENEX.DevKit
{
    /// <summary>
    /// Base of each kit part: on Awake the component becomes the static Instance of its type, then
    /// OnInit lets the part set itself up.
    /// </summary>
    public class KBI<T> : MonoBehaviour where T : KBI<T>
    {
        public static T Instance;

        private void Awake()
        {
            Instance = (T)this;
            OnInit();
        }

        public virtual void OnInit()
        {
        }
    }

    /// <summary>
    /// The kit's object, on which its parts sit.
    /// </summary>
    public class TJDK : KBI<TJDK>
    {
        /// <summary>
        /// The part of type T on the kit's object, or null.
        /// </summary>
        public static new T GetComponent<T>()
        {
            return Instance.gameObject.GetComponent<T>();
        }
    }
}
