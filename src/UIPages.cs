/*
 * Gathers UIPage components from direct children at Awake. SetDefaultPage turns the given page on
 * and every other gathered page off.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPages : MonoBehaviour 
{
	#region Private Methods.
	void Awake()
	{
		pages = new List<UIPage>();

		foreach(Transform trans in transform)
		{
			UIPage page = trans.GetComponent<UIPage>();
			if(page != null)
				pages.Add(page);
		}
	}
	#endregion

	#region Internal Methods.
	internal void SetDefaultPage (UIPage page) 
	{
		// With no list built yet, the call does nothing.
		if(pages == null)
			return;

		foreach(UIPage p in pages)
		{
			if(p == page)
				p.SetIsOn(true);
			else
				p.SetIsOn(false);
		}
	}
	#endregion

	#region Public Fields.
	[HideInInspector]
	public List<UIPage> pages;

	[HideInInspector]
	public UIPage SelectedPage;
	#endregion

}
