/*
 * Opens and closes a group of sub-buttons by setting an Animator bool. The listed Button
 * components are enabled or disabled to match, and the open state is tracked for IsOpened and
 * Toggle. Reset clears the state and disables the buttons without touching the Animator.
 */
using UnityEngine;

using UnityEngine.UI;

public class Subbuttons : MonoBehaviour {

	public Animator animator;
	public Button[] objectsToHide;

	public bool IsOpened {
		get {
			return opened;
		}
	}

	private const string OpenParameter = "Open";
	private int openParameterHash;
	private bool opened = false;

	void Awake() {
		// Hashed once so each SetBool call skips the string lookup.
		openParameterHash = Animator.StringToHash (OpenParameter);
	}

    public void Reset()
    {
        opened = false;
        SetObjectsActive(false);
    }

	public void Open() {
		animator.SetBool (openParameterHash, true);
		opened = true;
		SetObjectsActive (true);
	}
	
	public void Close() {
		animator.SetBool (openParameterHash, false);
		opened = false;
		SetObjectsActive (false);
	}

	public void Toggle() {
		if (opened) {
			Close();
		} else {
			Open();
		}
	}

	void SetObjectsActive(bool active) {
		if (objectsToHide != null) {
			foreach (Button button in objectsToHide) {
				button.enabled = active;
			}
		}
	}
}
