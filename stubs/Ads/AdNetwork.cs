// Stands in for the ad network's SDK behind AdvertManager: a reward video loads on request and, shown, plays to its end; no real ads.
using System;
using UnityEngine;

public class AdNetwork
{
    public bool IsRewardVideoLoaded { get; private set; }

    public void LoadRewardVideo(Action<bool> callback)
    {
        IsRewardVideoLoaded = true;
        callback?.Invoke(true);
    }

    public void ShowRewardVideo(Action<bool> callback)
    {
        IsRewardVideoLoaded = false;
        Debug.Log("[AdNetwork] reward video shown");
        callback(true);
    }
}
