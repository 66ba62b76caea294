using System;
using UnityEngine;

/// <summary>
/// Answers whether the device can reach the internet.
/// </summary>
public class InternetChecker
{
    public static readonly InternetChecker Instance = new InternetChecker();

    public void IsConnected(Action<bool> callback)
    {
        callback(Application.internetReachability != NetworkReachability.NotReachable);
    }
}
