/*
 * Connects the game to an Android Java activity through a static AndroidJavaObject, calling named
 * Java methods for messages, exit, purchases, restoring unfinished orders and exchanges. The
 * public one-string methods BuySuccess, purchaseFail, BuDan, LoginCallBack and ExchangeSuccess
 * receive the results; nothing in this class calls them. The component survives scene loads and is
 * reached through the static Instance, which finds or creates it. A purchase keeps one pending
 * callback that the success or failure method runs once and then clears. A restored order arrives
 * as an ID in buDanId and is granted later by BuDan_1, which saves through SaveManager and shows a
 * popup.
 */
using UnityEngine;
using System;
using SmartLocalization;
/// <summary>
/// 单例 与 安卓 回调脚本
/// </summary>
public class InteractiveManager : MonoBehaviour
{
    public static InteractiveManager Instance
    {
        get
        {
            // The static field outlives scene changes; when it is empty, an existing component is
            // searched for before a new GameObject is created, and AddComponent runs Awake on the
            // new one immediately.
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<InteractiveManager>();
            }
            if (pInstance == null)
            {
                GameObject obj = new GameObject("InteractiveManager");
                pInstance = obj.AddComponent<InteractiveManager>();
            }
            return pInstance;
        }
    }

    public void GetAndroidInstance()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.dalbetra.game.MainActivity"))
        {
            _plugin = jc.CallStatic<AndroidJavaObject>("getInstance"); 
        }
    }
    public static bool isLogin = false;

    //为了兼容 在Unity有多个scene的情况，这里一定要把pInstance声明为static的，不然只有在一个scene里有用
    private static InteractiveManager pInstance = null;

    public static AndroidJavaObject _plugin; //安卓

    private Action<bool> _purchaseCallBack;
    public static string buDanId = string.Empty;
    public static string userid = string.Empty;
    void Awake()
    {
        //让实例在scene切换的时候不被destory
        DontDestroyOnLoad(transform.gameObject);
        // The plugin must be fetched before any method that uses _plugin is called; the restore
        // query is then scheduled by method name for 20 seconds later.
        GetAndroidInstance();

        Invoke("SupplementPurchase",20f);
    }

    //获取渠道ID
    public string GetChannelID()
    {
        return _plugin.Call<string>("getChannelID");
    }
    
    //打印
    public void Message(string unitynews)
    {
        _plugin.Call("Message", unitynews);
    }
    
    //关闭游戏
    public void ExitGame()
    {
        _plugin.Call("ExitGame");
    }

    //补单：向安卓查询未到账的订单，回调 BuDan
    public void SupplementPurchase()
    {
        _plugin.Call("supplementPurchase");
    }
   

    
    #region 支付

    public void purchase(string _purchaseID, Action<bool> _callBack)
    {
        // Only one purchase callback is held, so starting a second purchase before the first
        // result arrives replaces the earlier callback, which then never runs.
        _purchaseCallBack = _callBack;
        string strProductDesc = string.Empty;
        float orderCost = 6;
        switch (_purchaseID)
        {        
            case "GiftRecoder":
                strProductDesc = "音乐礼包";
                orderCost = 6;
                break;
            case "shieldForever":
                strProductDesc = "永久3护盾";
                orderCost = 12;
                break;
            case "openAllMap":
                strProductDesc = "解锁所有章节";
                orderCost = 8;
                break;
            case "coin1000":
                strProductDesc = "获取1000金币";
                orderCost = 6;
                break;
            case "FreePoint":
                strProductDesc = "免费复活点";
                orderCost = 6;
                break;
        }

        purchaseItem(_purchaseID);
    }

    //支付
    private void purchaseItem(string strProductId)
    {
        Debug.Log(strProductId);
        Debug.Log("now is release;[ProductId]"+strProductId);
        _plugin.Call("purchaseProduct", strProductId);
    }

    //登录回调
    public void LoginCallBack(string s)
    {
        Debug.Log("LoginSuccess");
        isLogin = true;
    }

    //补单回调
    public void BuDan(string s)
    {
        Debug.Log("supplementPurchase buDanId : " + s);
        // Only the ID is stored here; nothing is granted until BuDan_1 runs, and a later BuDan
        // call overwrites an ID that has not been processed yet.
        buDanId = s;
        Debug.Log("buDanId: "+buDanId);
    }

    /// <summary>
    /// 补单逻辑
    /// </summary>
    public void BuDan_1()
    {
        Message("开始补单");
        Debug.Log("开始补单");
        // Each granting case saves the item, shows the confirmation popup and clears buDanId, so
        // the next BuDan_1 call finds nothing to grant. GiftRecoder and any unlisted ID grant
        // nothing and leave buDanId set.
        switch (buDanId)
        {
            case "GiftRecoder":
                break;
         
            case "shieldForever":
                SaveManager.Instance.SetValuesAndKey("shieldForever", "purchased");
                SaveManager.Instance.SetShieldForever(true);
                BuySuccessPopup("购买成功，已装备永久3护盾");
                buDanId = string.Empty;
                break;   
         
            case "openAllMap":
                SaveManager.Instance.SetValuesAndKey("openAllMap", "purchased");
                SaveManager.Instance.SetLeveAllOpen(true);
                BuySuccessPopup("购买成功，关卡已全部解锁");
                buDanId = string.Empty;
                break;

            case "coin1000":
                SaveManager.Instance.AddCoinsOutsideOfStage(ConfigDatabase.Instance.storeCoinsConfig.coin1000);
                BuySuccessPopup("购买成功，恭喜你获得1000金币");
                buDanId = string.Empty;
                break;

            case "FreePoint":
                SaveManager.Instance.SetValuesAndKey("FreePoint", "purchased");        
                SaveManager.Instance.SetFreePoints(true);
                BuySuccessPopup("购买成功，可免费在检查点复活！");
                buDanId = string.Empty;
                break;
        }
    }

    public void BuySuccessPopup(string showText)
    {
        var popupTitle = showText;
        var popupMsg = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        var menu = GameObject.FindGameObjectWithTag("MenuSystem").GetComponent<MenuSystem>();
        // The popup has a single button labelled with the localized Ok text; its handler clears
        // buDanId again, closes the popup and reports completion to the Java side.
        menu.ShowPopupMessage(MessagePopup.IconType.Info, popupTitle, 1, new UnityEngine.Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) },new string[1]{popupMsg}, (int index) =>
        {
            buDanId = string.Empty;
            GameObject.FindGameObjectWithTag("MenuSystem").GetComponent<MenuSystem>().popupLayer.CloseCurrent();
            Message("补单完成");
        });
    }

    //看视频广告
    public void ShowAdFinish(string s)
    {
        Debug.Log("ShowAdFinish   +   para :  "+s);
    }

    //支付成功的回调
    public void BuySuccess(string productID)
    {
        Debug.Log("puchaseSuccess:"+productID);
        // The callback is cleared after one call, so a repeated success or failure report for the
        // same purchase only logs the ID, as it does when no purchase is pending.
        if (_purchaseCallBack != null)
        {
            _purchaseCallBack(true);
            _purchaseCallBack = null;
        }

    }

    public void purchaseFail(string productID)
    {
        Debug.Log("puchaseFil:" + productID);
        if (_purchaseCallBack != null)
        {
            _purchaseCallBack(false);
            _purchaseCallBack = null;
        }

    }
    public void Exchange()
    {
        _plugin.Call("Exchange");
        Debug.Log("android call exchange");
    }
    public void ExchangeSuccess(string msg)
    {
        Message("兑换成功!");
        // The message is treated as a product ID and mapped to the matching StoreItem success
        // method; IDs not listed do nothing.
        ExchangeSuccessItem(msg);

    }
    void ExchangeSuccessItem(string _purchaseID)
    {
        switch (_purchaseID)
        {
            case "GiftRecoder":
                break;
            
            case "shieldForever":
                StoreItem._instance.BuyShieldForeverSuccess();
                break;          
                
            case "openAllMap":
                StoreItem._instance.BuyOpenAllMapSuccess();
                break;

            case "coin1000":
                StoreItem._instance.Buy1000Success();
                break;

            case "FreePoint":
                StoreItem._instance.BuyFreePointSuccess();
                break;

            case "GiftPack51":
                StoreItem._instance.Buy51PACKgiftSuccess();
                break;

        }
    }

    public void CheckPay()
    {
    }

    public void Exit()
    {
        _plugin.Call("ExitGame");
        Debug.Log("android call ExitGame");
    }

    public void GoOppoMoreGame()
    {
        _plugin.Call("OppoMoreMarvellous");
        Debug.Log("android call GoOppoMoreGame");
    }

    /// <summary>
    /// 基于玩家账号的PlayerPrefs的Key
    /// </summary>
    public string playerPrefsAdd(string playerPrefsKey)
    {
        // For example, the key coins with userid 42 becomes coins_42; while userid is empty it
        // becomes coins_.
        return playerPrefsKey + "_" + userid;
    }
    #endregion
}
