using System;
using UnityEngine;

/// <summary>
/// Answers whether the device can reach the internet.
/// </summary>
public class InternetChecker
{
    private static InternetChecker instance;

    public static InternetChecker Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new InternetChecker();
            }
            return instance;
        }
    }

    public void IsConnected(Action<bool> callback)
    {
        callback(Application.internetReachability != NetworkReachability.NotReachable);
    }
}
