/*
 * Runs once at startup: logs in to the game platform on the next frame, asks the advert manager to
 * load a reward video after one second, and loads the main menu scene after two seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class PluginLoader : MonoBehaviour
{
    public const string FlurryApiKey = "";
    void Awake()
    {
        
        // Invoke finds LoadScene by name, so renaming that method would stop the scene switch
        // without a compile error.
        Invoke("LoadScene", 2f);
        StartCoroutine(SetupPlugins());
        // Ends before LoadScene destroys this object.
        StartCoroutine(LoadRewardVideoAfter(1f));
    }
    void LoadScene()
    {
        SceneManager.LoadScene("MainMenu");
    }

    
   

    IEnumerator SetupPlugins()
    {
        // Yielding one frame puts the login after this frame's Awake calls.
        yield return null;

        bool autoLogin = true;
        if (autoLogin)
        {
            PluginManager.Instance.GamePlatform.Login((result) =>
            {

            });
        }

        if (PlatformChecker.PlatformType == PlatformTypes.Windows || PlatformChecker.PlatformType == null)
        {
          

        }
    }

    public static string supersonicAppKey = string.Empty;
    public static string rewardVideoPlace = string.Empty;
    public static string adMobIntersitialAdUnit = "";

    IEnumerator LoadRewardVideoAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        AdvertManager.Instance.LoadRewardVideo(null);
    }
}
