using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A character's ball in an Image: its sprite is Resources/&lt;name&gt;, and a blink shows
/// Resources/&lt;name&gt;_blink for blinkTime.
/// </summary>
public class BallSpriteAnimation : MonoBehaviour {

	public Image image;
	public float blinkTime = 0.15f;

	private Sprite ballSprite;
	private Sprite blinkSprite;

	public void Initialize(string spriteResourceName) {
		ballSprite = Resources.Load<Sprite>(spriteResourceName);
		blinkSprite = Resources.Load<Sprite>(spriteResourceName + "_blink");
		image.sprite = ballSprite;
	}

	public void Blink() {
		StopAllCoroutines();
		StartCoroutine(BlinkCoroutine());
	}

	private IEnumerator BlinkCoroutine() {
		image.sprite = blinkSprite;
		yield return new WaitForSeconds(blinkTime);
		image.sprite = ballSprite;
	}
}
