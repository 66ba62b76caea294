using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's instruction line on the HUD.
/// </summary>
public class TutorialMessage : MonoBehaviour {

	public Text message;
}
