using System.Collections;
using UnityEngine;

/// <summary>
/// A full-screen cover over the scene: Cover fades it in over transitionTime (unscaled time, so it
/// runs while the game is paused), HideImmediate takes it away. A new scene starts uncovered.
/// The int names a kind of transition; there is one kind.
/// </summary>
public class ScreenTransition : MonoBehaviour {

	public static ScreenTransition Instance { get; private set; }

	public CanvasGroup canvasGroup;
	public float transitionTime = 0.3f;

	void Awake() {
		Instance = this;
		HideImmediate(0);
	}

	public void Cover(int transition) {
		StopAllCoroutines();
		StartCoroutine(CoverCoroutine());
	}

	public void HideImmediate(int transition) {
		StopAllCoroutines();
		canvasGroup.alpha = 0;
		canvasGroup.blocksRaycasts = false;
	}

	private IEnumerator CoverCoroutine() {
		canvasGroup.blocksRaycasts = true;
		float startTime = Time.unscaledTime;
		while (Time.unscaledTime < startTime + transitionTime) {
			canvasGroup.alpha = (Time.unscaledTime - startTime) / transitionTime;
			yield return null;
		}
		canvasGroup.alpha = 1;
	}
}
