using System;
using System.Collections;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace Nordedor.Framework.Components
{
public class InternetChecker : SingletonMono<InternetChecker>
{
    private const float AUTO_CHECK = 10;

    public static event EventHandler<bool> CHANGE_STATUS;
    public static event EventHandler CONNECTION_RESTORED;

    private float m_LastCheck = 0;

    public bool IsInternetAvailable = false;
    public bool FirstCheckingInProgress = false;

    private void Start()
    {
        if (Instance)
        {
            FirstCheckingInProgress = true;
            CheckConnection();
        }
    }
    
    public void CheckConnection()
    {
        // Every call, manual or automatic, pushes the next automatic check ten seconds ahead.
        m_LastCheck = Time.time + AUTO_CHECK;
        StartCoroutine(CheckInternetConnection());
    }

    void Update()
    {
        if (Time.time > m_LastCheck)
        {
            m_LastCheck = Time.time + AUTO_CHECK;
            CheckConnection();
        }
    }

    IEnumerator CheckInternetConnection()
    {
        WWW www = new WWW("http://google.com");

        yield return www;

        var prewIsInternetAvailable = IsInternetAvailable;

        // Any request error counts as offline.
        IsInternetAvailable = www.error == null ? true : false;
        if (prewIsInternetAvailable != IsInternetAvailable || FirstCheckingInProgress)
        {
            FirstCheckingInProgress = false;
            CHANGE_STATUS?.Invoke(this, IsInternetAvailable);
        }
        // The flag is cleared in the block above, so a first check that finds a connection also
        // raises this event.
        if (!FirstCheckingInProgress 
            && IsInternetAvailable == true 
            && prewIsInternetAvailable == false)
        {
            CONNECTION_RESTORED?.Invoke(this, EventArgs.Empty);
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            CheckConnection();
        }
    }

}
}
