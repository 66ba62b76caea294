/*
 * Provides one full-screen blocker popup, built from a prefab under the canvas in Awake and kept
 * inactive until needed. ShowWaitingBlocker moves it above its siblings and activates it, and
 * HideWaitingBlocker deactivates it. Listeners hear onWaitingBlockerShow before it appears and
 * onWaitingBlockerHide after it disappears.
 */
using System;
using UnityEngine;

public class WaitingBlocker : MonoBehaviour {

	public Canvas canvas;
	public WaitingBlockerPopup waitingBlockerPopupPrefab;

	private WaitingBlockerPopup waitingBlockerPopup;

	public bool IsWaiting {
		get {
			return waitingBlockerPopup.gameObject.activeInHierarchy;
		}
	}

	public Action onWaitingBlockerShow = () => {  };
	public Action onWaitingBlockerHide = () => {  };


	private static WaitingBlocker instance;
	public static WaitingBlocker Instance {
		get {
			// ReferenceEquals bypasses Unity's overloaded null check, so the search runs only
			// while no instance has been assigned, not after an assigned one is destroyed.
			if (ReferenceEquals(instance, null)) {
				instance = FindObjectOfType<WaitingBlocker>();
			}
			return instance;
		}
	}

	void Awake() {
		instance = this;

		waitingBlockerPopup = Instantiate (waitingBlockerPopupPrefab);
		waitingBlockerPopup.transform.SetParent (canvas.transform);
		waitingBlockerPopup.transform.localPosition = Vector3.zero;
		waitingBlockerPopup.transform.localScale = Vector3.one;

		RectTransform rt = waitingBlockerPopup.GetComponent<RectTransform> ();
		// Full-parent anchors with zero sizeDelta stretch the popup over the whole canvas.
		rt.anchorMin = Vector2.zero;
		rt.anchorMax = Vector2.one;
		rt.sizeDelta = Vector2.zero;

		waitingBlockerPopup.gameObject.SetActive (false);
	}

	public void ShowWaitingBlocker() {
		onWaitingBlockerShow ();

		waitingBlockerPopup.transform.SetAsLastSibling ();
	    waitingBlockerPopup.gameObject.SetActive (true);
	}

	public void HideWaitingBlocker() {
		waitingBlockerPopup.gameObject.SetActive (false);
		onWaitingBlockerHide ();
	}
}
