using System;

/// <summary>
/// Reward videos from the ad network: load one, check that it is there, show it.
/// </summary>
public class AdvertManager
{
    public enum VideoFinishedResult
    {
        Completed,
        Skipped,
        Failed
    }

    public static readonly AdvertManager Instance = new AdvertManager();

    private AdNetwork network = new AdNetwork();

    public void LoadRewardVideo(Action<bool> callback)
    {
        network.LoadRewardVideo(callback);
    }

    public bool IsRewardVideoLoaded()
    {
        return network.IsRewardVideoLoaded;
    }

    /// <summary>
    /// A video watched to its end is Completed; one closed before is Skipped.
    /// </summary>
    public void ShowRewardVideo(Action<VideoFinishedResult> callback)
    {
        network.ShowRewardVideo((watched) => {
            callback(watched ? VideoFinishedResult.Completed : VideoFinishedResult.Skipped);
        });
    }
}
