/*
 * Drives the store in the main menu through simulated clicks, with static flags on the Android
 * side deciding whether a payment succeeds, what the exchange yields and which order is pending.
 * Each test resets the flag it set in a finally block, because the flags are static and would
 * otherwise carry into later tests.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Android = com.dalbetra.game.MainActivity;

public class StoreTests
{
    // The MainMenu scene from the host's builder, with the store opened by its button.
    static StoreGui Store()
    {
        World.Start("MainMenu");
        Engine.Frame();
        Click("Store");
        return World.Find<StoreGui>();
    }

    static void Click(string name)
    {
        GameObject target = GameObject.Find(name);
        Assert.NotNull(target);
        // Each press and each release is followed by a frame, so the event system handles it
        // before the next step.
        EventSystem.PointerDown(target);
        Engine.Frame();
        EventSystem.PointerUp(target);
        Engine.Frame();
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Casts the current popup to MessagePopup, and throws if no popup or a popup of another kind
    /// is open.
    /// </summary>
    static string Popup() => ((MessagePopup)World.Find<MenuSystem>().popupLayer.Current).messageText.text;

    [Fact]
    public void TheStoreShowsItsPricesAndAnUnpaidPurchaseGrantsNothing()
    {
        StoreGui store = Store();
        // Coin counts and prices are read from the labels named after each product.
        Assert.Equal(("3", "6元"), (Text("shieldForever Coins"), Text("shieldForever Price")));
        Assert.Equal("12元", Text("GiftPack51 Price"));
        // Without answerPaid, every Buy button and a direct PurchaseItem call grant nothing and
        // open no popup.
        foreach (Products product in System.Enum.GetValues(typeof(Products)))
        {
            Click("Buy " + product);
        }
        store.PurchaseItem(Products.OpenAllMap);
        SaveManager save = SaveManager.Instance;
        Assert.Equal(0, save.GetTotalCollectedCoins());
        Assert.False(save.GetShieldForever() || save.IsLevelPackUnlocked(1) || save.IsFreeCheckpointsGranted());
        Assert.Null(store.MenuSystem.popupLayer.Current);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void APaidPurchaseGrantsItsItemWithItsPopup()
    {
        StoreGui store = Store();
        try
        {
            Android.answerPaid = true;
            Click("Buy OpenAllMap");
            Assert.True(SaveManager.Instance.IsLevelPackUnlocked(2));
            Assert.Equal("购买成功，关卡已全部解锁", Popup());
            // Dismisses the first popup so that Popup later reads the gift pack's message.
            Click("MessageButton0");
            store.PurchaseItem(Products.GiftPack51);
        }
        finally
        {
            Android.answerPaid = false;
        }
        Assert.Equal("购买成功，恭喜您获得5.1大礼包！", Popup());
        // The gift pack grants the shield, free checkpoints, 510 coins and a character all at
        // once.
        Assert.True(SaveManager.Instance.GetShieldForever() && SaveManager.Instance.IsFreeCheckpointsGranted());
        Assert.Equal("510", Text("StoreCoins"));
        Assert.Equal(CharacterId.Smurf, SaveManager.Instance.GetUsedCharacter());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheExchangeGrantsOnlyTheItemTheAndroidSideExchanged()
    {
        Store();
        // With no exchange item set, the exchange grants nothing.
        Click("Exchange");
        Assert.False(SaveManager.Instance.IsFreeCheckpointsGranted());
        try
        {
            Android.exchangeItem = "FreePoint";
            Click("Exchange");
        }
        finally
        {
            Android.exchangeItem = null;
        }
        Assert.True(SaveManager.Instance.IsFreeCheckpointsGranted());
        Assert.Equal("购买成功，可免费在检查点复活！", Popup());
        Assert.Empty(Engine.Exceptions);
    }

    // The order is asked for 20 s after InteractiveManager wakes; the main menu checks once, a
    // frame after it starts, so the order is granted on the next return to the main menu.
    [Fact]
    public void APendingOrderIsGrantedOnceAfterTheAndroidSideSignsIn()
    {
        // isLogin is static, so it is cleared first; running 21 s passes the 20 s request, after
        // which it is true.
        InteractiveManager.isLogin = false;
        try
        {
            Android.pendingOrder = "shieldForever";
            World.Start("MainMenu");
            Engine.Run(21f);
        }
        finally
        {
            Android.pendingOrder = null;
        }
        Assert.True(InteractiveManager.isLogin);
        Assert.False(SaveManager.Instance.GetShieldForever());

        SceneLoader.LoadLevel(SceneLoader.MainMenuScene);
        Engine.Run(0.5f);
        Assert.True(SaveManager.Instance.GetShieldForever());
        Assert.Equal("购买成功，已装备永久3护盾", Popup());
        Click("MessageButton0");

        // Clearing the shield and reloading shows the order is not granted again, and no popup
        // opens.
        SaveManager.Instance.SetShieldForever(false);
        SceneLoader.LoadLevel(SceneLoader.MainMenuScene);
        Engine.Run(0.5f);
        Assert.False(SaveManager.Instance.GetShieldForever());
        Assert.Null(World.Find<MenuSystem>().popupLayer.Current);
        Assert.Empty(Engine.Exceptions);
    }
}
