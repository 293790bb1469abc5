/*
 * Starts coroutines for code that is not a MonoBehaviour. The first call creates a GameObject
 * carrying this component, and every routine after that runs on it.
 */
using System.Collections;
using UnityEngine;

namespace com.sytelor
{
    /// <summary> Runs coroutines on one hidden object. </summary>
    public class CoroutineManager : MonoBehaviour
    {
        private static CoroutineManager _instance;

        public static void Execute(IEnumerator routine)
        {
            if (_instance == null)
                _instance = new GameObject("CoroutineManager").AddComponent<CoroutineManager>();
            _instance.StartCoroutine(routine);
        }
    }
}
