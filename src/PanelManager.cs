using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One layer of panels (screens or popups): at most one open at a time, with a history for going
/// back. A panel that is not a child of this layer is a prefab, instantiated under it once.
/// </summary>
public class PanelManager : MonoBehaviour {

	public Action<MenuPanel> panelOpened = (p) => { };
	public Action<MenuPanel> panelWillClose = (p) => { };

	private MenuSystem menuSystem;
	private MenuPanel current;
	private List<MenuPanel> history = new List<MenuPanel>();
	private Dictionary<MenuPanel, MenuPanel> instances = new Dictionary<MenuPanel, MenuPanel>();

	public MenuPanel Current {
		get {
			return current;
		}
	}

	public bool HasPrevious {
		get {
			return history.Count > 1;
		}
	}

	public void Init(MenuSystem menuSystem) {
		this.menuSystem = menuSystem;
	}

	/// <summary>
	/// Popups start hidden; one already opened stays.
	/// </summary>
	public void InitPopupLayer() {
		foreach (MenuPanel panel in GetComponentsInChildren<MenuPanel>()) {
			if (panel != current) {
				panel.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Closes this layer's open panel and opens the given one; opening the open panel again
	/// reopens it with the new data.
	/// </summary>
	public void OpenPanel(MenuPanel panel, Hashtable data = null) {
		if (panel.transform.parent != transform) {
			MenuPanel instance;
			if (!instances.TryGetValue(panel, out instance)) {
				instance = Instantiate(panel);
				instance.transform.SetParent(transform);
				instance.transform.localScale = Vector3.one;
				instances[panel] = instance;
			}
			panel = instance;
		}

		int index = history.IndexOf(panel);
		if (index >= 0) {
			history.RemoveRange(index, history.Count - index);
		}
		history.Add(panel);
		Show(panel, data);
	}

	public void CloseCurrent() {
		if (current == null) {
			return;
		}
		MenuPanel panel = current;
		current = null;
		history.Remove(panel);
		panelWillClose(panel);
		panel.OnWillClose();
		panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Goes back to the panel opened before the current one; nothing happens without one.
	/// </summary>
	public void OpenPreviousPanel() {
		if (history.Count < 2) {
			return;
		}
		history.RemoveAt(history.Count - 1);
		Show(history[history.Count - 1], null);
	}

	private void Show(MenuPanel panel, Hashtable data) {
		if (current != null) {
			MenuPanel closing = current;
			current = null;
			panelWillClose(closing);
			closing.OnWillClose();
			if (closing != panel) {
				closing.gameObject.SetActive(false);
			}
		}
		current = panel;
		panel.MenuSystem = menuSystem;
		panel.gameObject.SetActive(true);
		panel.transform.SetAsLastSibling();
		panel.OnOpened(data);
		panelOpened(panel);
	}
}
