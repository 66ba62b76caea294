/*
 * Acts as the waiting blocker's panel, passing opens and closes straight to MenuPanel.
 */
using UnityEngine;
using System.Collections;

public class WaitingBlockerPopup : MenuPanel {
	
	public override void OnOpened(Hashtable data)
	{
	    base.OnOpened(data);
	}

	public override void OnWillClose()
	{
	    base.OnWillClose();
	}
}
