// Stand-in of the analytics SDK: a tracking service that is not rebuilt. It sends nothing; each
// event is only logged.
using UnityEngine;

namespace Plugins
{
    public static class Analytics
    {
        public static void Start() { Debug.Log("Analytics: start"); }
        public static void SendEvent(string name) { Debug.Log("Analytics: " + name); }
        public static void SendPayment(string item, int price) { Debug.Log("Analytics: payment " + item + " " + price); }
    }
}
