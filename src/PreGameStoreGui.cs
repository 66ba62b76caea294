using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shield store opened before a run: a shield bought with coins gives its lives for this run
/// (paid back by IngameGui when the run is left unused). Too few coins buy nothing.
/// </summary>
public class PreGameStoreGui : MenuPanel {

    /// <summary>
    /// One per shieldItem.buyable, in its order: lives and price.
    /// </summary>
    public Text[] itemTexts;

    public override void OnOpened(Hashtable data) {
        base.OnOpened(data);
        for (int i = 0; i < itemTexts.Length; i++) {
            shieldItem item = shieldItem.buyable[i];
            itemTexts[i].text = item.life + " shield: " + item.coinNumber + " coins";
        }
    }

    public void ButtonShield1() {
        Buy(preGameStore.shield1);
    }

    public void ButtonShield2() {
        Buy(preGameStore.shield2);
    }

    public void ButtonShield3() {
        Buy(preGameStore.shield3);
    }

    public void ButtonClose() {
        Close();
    }

    void Buy(preGameStore type) {
        shieldItem item = shieldItem.GetItem(type);
        if (SaveManager.Instance.GetTotalCollectedCoins() < item.coinNumber) {
            return;
        }
        SaveManager.Instance.ReduceCoins(item.coinNumber);
        GameController.Instance.shieldSelect = type;
        IngameGui.Life = item.life;
        Close();
    }

    void Close() {
        MenuSystem.popupLayer.CloseCurrent();
        GameGuiController.Instance.SetBackground(false, 0);
        GameController.Instance.EndShieldSelect();
    }
}
