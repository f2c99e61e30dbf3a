using System.Collections;
using UnityEngine;

namespace Lantevan.BannerAd
{
    // Runs the ad code's coroutines on an object of its own that lives through level loads.
    public class FTTransportRunner : MonoBehaviour
    {
        static FTTransportRunner _instance;

        public static Coroutine RunCoroutine(IEnumerator routine)
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("FTTransportRunner");
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<FTTransportRunner>();
            }
            return _instance.StartCoroutine(routine);
        }
    }
}
