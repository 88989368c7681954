// Stand-in for the AppLovin plug-in's static class (global namespace). No network. Like the real SDK it
// answers by message: the event string goes to the method "onAppLovinEventReceived" of the components
// on the active GameObject named in SetUnityAdListener, delivered on the main thread in the next frame
// (by a hidden pump object that InitializeSdk creates; before InitializeSdk nothing is delivered or loads).
// Loads succeed: "LOADEDINTER" / "LOADEDREWARDED", and the ad is ready from that frame. A shown ad
// completes at once: rewarded -> "REWARDAPPROVEDINFO", "HIDDENREWARDED"; interstitial -> "HIDDENINTER";
// banner ShowAd/HideAd -> "DISPLAYEDBANNER" / "HIDDENBANNER". The "DISPLAYED..." event the real SDK sends
// before a full-screen ad's result is left out: AdsHelper handles one event per show and would drop the result.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class AppLovin
{
    const string ListenerMethod = "onAppLovinEventReceived";

    static readonly object gate = new object();
    static readonly List<string> pending = new List<string>();
    static GameObject pump;
    static string listenerName;
    static bool interstitialReady;
    static bool rewardedReady;

    public static void InitializeSdk()
    {
        if (pump == null)
        {
            pump = new GameObject("AppLovinEvents");
            pump.AddComponent<AppLovinEventPump>();
            Object.DontDestroyOnLoad(pump);
        }
    }

    public static void SetSdkKey(string sdkKey)
    {
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listenerName = gameObjectName;
    }

    public static void SetAdPosition(float x, float y)
    {
    }

    public static void ShowAd()
    {
        Send("DISPLAYEDBANNER");
    }

    public static void HideAd()
    {
        Send("HIDDENBANNER");
    }

    public static void PreloadInterstitial()
    {
        Send("LOADEDINTER");
    }

    public static bool HasPreloadedInterstitial()
    {
        return interstitialReady;
    }

    public static void ShowInterstitial()
    {
        if (!interstitialReady)
        {
            return;
        }
        interstitialReady = false;
        Debug.Log("ads (AppLovin): interstitial shown");
        Send("HIDDENINTER");
    }

    /// <summary>May be called from a worker thread (AppLovinRewardedUnit does).</summary>
    public static void LoadRewardedInterstitial(string zoneId)
    {
        Send("LOADEDREWARDED");
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewardedReady;
    }

    public static void ShowRewardedInterstitial()
    {
        if (!rewardedReady)
        {
            return;
        }
        rewardedReady = false;
        Debug.Log("ads (AppLovin): rewarded shown, reward approved");
        Send("REWARDAPPROVEDINFO");
        Send("HIDDENREWARDED");
    }

    static void Send(string message)
    {
        if (ReferenceEquals(pump, null))
        {
            return;
        }
        lock (gate)
        {
            pending.Add(message);
        }
    }

    internal static void Deliver()
    {
        string[] messages;
        lock (gate)
        {
            messages = pending.ToArray();
            pending.Clear();
        }
        foreach (string message in messages)
        {
            if (message == "LOADEDINTER")
            {
                interstitialReady = true;
            }
            else if (message == "LOADEDREWARDED")
            {
                rewardedReady = true;
            }
            SendToListener(message);
        }
    }

    static void SendToListener(string message)
    {
        if (string.IsNullOrEmpty(listenerName))
        {
            return;
        }
        foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (behaviour.gameObject.name != listenerName)
            {
                continue;
            }
            MethodInfo method = behaviour.GetType().GetMethod(ListenerMethod,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
            if (method != null)
            {
                method.Invoke(behaviour, new object[] { message });
            }
        }
    }
}

/// <summary>Delivers AppLovin's queued messages once a frame on the main thread.</summary>
internal class AppLovinEventPump : MonoBehaviour
{
    void Update()
    {
        AppLovin.Deliver();
    }
}
