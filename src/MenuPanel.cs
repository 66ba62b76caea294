/*
 * Gives menu screens and popups their shared behaviour under MenuSystem's two PanelManager layers.
 * Panels get button handlers that open or close panels on the gui or popup layer, a lazily found
 * child Animator, and the first active object to focus. OnOpened and OnWillClose raise static
 * events other code subscribes to, so subclasses that override them call the base versions to keep
 * those events firing.
 */
using System;
using UnityEngine;
using System.Collections;

public class MenuPanel : MonoBehaviour {

	/// <summary>
	/// Both start as empty lambdas, so they can be invoked without a null check when nothing has
	/// subscribed.
	/// </summary>
	public static Action<int, float, bool> OnOpenedEventForSound = (a, b, c ) => {  };
	public static Action OnClosedEvent = () => {  };

	public GameObject[] initiallySelected;
	
	public GameObject InitiallySelected
	{
		get {
			if (initiallySelected == null || initiallySelected.Length == 0) {
				return null;
			}

			// Returns the first entry active in the hierarchy: with a hidden first entry and a
			// shown second one, the second is returned; null when none is active.
			for (int i = 0; i < initiallySelected.Length; i++) {
				if (initiallySelected [i].activeInHierarchy) {
					return initiallySelected [i];
				}
			}
			return null;
		}
	}

	public int buttonAnimatonNumber = 3;
	public float buttonAnimatonDelay = 0.25f;
	public bool buttonAnimationFirst = true;

	private Animator animator;
	public Animator Animator
	{
		get {
			if (animator == null) {
				// Found on first access and cached; if no child Animator exists, the search runs
				// again on every access.
				animator = GetComponentInChildren<Animator>();
			}
			return animator;
		}
	}

	/// <summary>
	/// Must be set before any button handler below runs, since each one goes through it to reach a
	/// layer.
	/// </summary>
	protected MenuSystem menuSystem;
	public MenuSystem MenuSystem {
		get {
			return menuSystem;
		}
		set {
			menuSystem = value;
		}
	}

    public void ButtonOpenScreen(MenuPanel panel)
    {
        menuSystem.guiLayer.OpenPanel(panel);
    }

    public void ButtonCloseCurrentScreen()
    {
        menuSystem.guiLayer.CloseCurrent();
    }

    public void ButtonOpenPopup(MenuPanel panel)
    {
        menuSystem.popupLayer.OpenPanel(panel);
    }

    public void ButtonCloseCurrentPopup()
    {
        menuSystem.popupLayer.CloseCurrent();
    }

    public void ButtonBackToPreviousScreen()
    {
        menuSystem.guiLayer.OpenPreviousPanel();
    }

	public virtual void OnOpened(Hashtable data) {

		OnOpenedEventForSound (buttonAnimatonNumber, buttonAnimatonDelay, buttonAnimationFirst);
	}

	public virtual void OnWillClose() {
		OnClosedEvent();
	}
}
