using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows "+1" for a moment when the ball picks up a point or a coin.
/// </summary>
public class FloatingNumberController : MonoBehaviour {

    public Text numberText;
    public float showTime = 1f;

    public void Initialize() {
        numberText.gameObject.SetActive(false);
        GameController.Instance.onPickup += OnPickup;
    }

    void OnPickup(TileData tileData) {
        numberText.text = tileData.pickupData.type == PickupType.Coin ? "+1 coin" : "+1";
        numberText.gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(Hide());
    }

    IEnumerator Hide() {
        yield return new WaitForSeconds(showTime);
        numberText.gameObject.SetActive(false);
    }
}
