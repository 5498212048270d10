/*
 * Gives one instance of T per scene through Instance. The instance is found with FindObjectOfType
 * on first access and cached in a static field.
 */
using UnityEngine;

namespace FenleZo
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T instance;

        public static T Instance
        {
            get
            {
                InitSingleton();
                return instance;
            }
        }

        public static void InitSingleton()
        {
            // While no object of type T exists, instance stays null and the search runs again on
            // the next access.
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
        }
    }
}
