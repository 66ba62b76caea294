using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shields left on the HUD.
/// </summary>
public class ShieldCounter : MonoBehaviour {

	public Text shieldText;
	public Image shieldImage;
}
