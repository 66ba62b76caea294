/*
 * Shows a selected track's name on a text label, tinted with the given text color.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

public class DjDeck : MonoBehaviour {

	public Text musicNameText;

	public void SelectMusic(string name, string spriteResource, Color textColor) {
        musicNameText.text = name;
        musicNameText.color = textColor;
    }
}
