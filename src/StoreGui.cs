/*
 * Drives the store screen. Each time it opens, it gathers its StoreItem children and shows the
 * coin total. A product purchase is routed to the buy method of the matching item, so it takes the
 * same path as that item's button. Helpers called by that purchase flow give the first-purchase
 * character, add coins and show the success popup.
 */
using System.Collections;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store screen: its StoreItems (children) and the player's coins. Purchases go through
/// InteractiveManager like the items' own buy buttons.
/// </summary>
public class StoreGui : MenuPanel {

	public Text coinsText;

	private StoreItem[] items;

	public override void OnOpened(Hashtable data) {
		base.OnOpened(data);
		// Items are collected again on every open. Each gets this panel and its index among the
		// children.
		items = GetComponentsInChildren<StoreItem>();
		for (int i = 0; i < items.Length; i++) {
			items[i].Initialize(this, i);
		}
		RefreshCoins();
	}

	public void ItemSelected(StoreItem item) {
		Logger.Log("StoreGUI: selected " + item.productToBuy);
	}

	public void PurchaseItem(Products product) {
		// Takes the first child item offering the product, then calls the item's own buy method
		// for it.
		StoreItem item = System.Array.Find(items, i => i.productToBuy == product);
		switch (product) {
		case Products.shieldForever:
			item.ButtonShieldForever();
			break;
		case Products.smallCoin1000:
			item.ButtonBuyPressed1000();
			break;
		case Products.OpenAllMap:
			item.ButtonOpenAllMap();
			break;
		case Products.FreeCheckpoints:
			item.ButtonBuyFreePoint();
			break;
		case Products.GiftPack51:
			item.ButtonBuy51PackGift();
			break;
		}
	}

	/// <summary>
	/// The first purchase also gives the Smurf character and makes it the used one.
	/// </summary>
	public void AddCharacter() {
		// A marker string saved through SaveManager makes the character gift happen once. Later
		// calls return early.
		if (SaveManager.Instance.GetValueFromKey("firstBuy", "").Equals("geted")) {
			return;
		}
		SaveManager.Instance.AddOwnedCharacter(CharacterId.Smurf);
		SaveManager.Instance.SetUsedCharacter(CharacterId.Smurf);
		SaveManager.Instance.SetValuesAndKey("firstBuy", "geted");
	}

	public void AddCoins(int coins) {
		SaveManager.Instance.AddCoinsOutsideOfStage(coins);
		// The label is refreshed here because AddCoinsOutsideOfStage only updates the save.
		RefreshCoins();
	}

	public void BuySuccessPopup(string text) {
		string buttonOkText = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
		// One green OK button, and pressing it closes the popup.
		MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, text, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { buttonOkText }, (int index) => {
			MenuSystem.popupLayer.CloseCurrent();
		});
	}

	public void OpenAllMap() {
		// Shows only the success popup, with fixed text.
		BuySuccessPopup("购买成功，关卡已全部解锁");
	}

	private void RefreshCoins() {
		coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
	}
}
