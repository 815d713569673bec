/*
 * Stand-ins for the GameAnalytics SDK (GameAnalyticsSDK) and the Umeng analytics SDK (Umeng):
 * analytics services that are not rebuilt here; each call logs what it is sent.
 */
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Calls here only log; the real SDKs send them to their services.
    /// </summary>
    public class GameAnalytics : MonoBehaviour
    {
        public void CustomAwake()
        {
            Debug.Log("GameAnalytics: CustomAwake");
        }

        public static void Initialize()
        {
            Debug.Log("GameAnalytics: Initialize");
        }

        public static void SetCustomDimension01(string customDimension)
        {
            Debug.Log("GameAnalytics: SetCustomDimension01 " + customDimension);
        }

        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("GameAnalytics: NewDesignEvent " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log("GameAnalytics: NewDesignEvent " + eventName + " " + eventValue);
        }
    }
}

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Umeng: StartWithAppKeyAndChannelId " + appKey + " " + channelId);
        }
    }

    public class GA : Analytics
    {
        public static void Pay(double cash, int source, double coin)
        {
            Debug.Log("Umeng: Pay " + cash + " " + source + " " + coin);
        }
    }
}
