/*
 * Wraps a Toggle as one page in a UIPages group. Turning it on makes it Pages.SelectedPage, and
 * turning it off clears that only if it was the selected page. User changes and SetIsOn both
 * update the label's UIText ToggleOn and raise onValueChanged. Pages must be assigned before any
 * change, because these handlers use it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class UIPage : MonoBehaviour {

	[HideInInspector]
	public UIPages Pages;

	bool isValueSet;


	public int SelCount;

	bool isSelected;



	Toggle toggle;
	Text label;
	UIText text;



	public bool UseToggleTextColor;


	public Toggle.ToggleEvent onValueChanged = new Toggle.ToggleEvent();



	bool IsInited;
	void Awake(){
		Init ();

	}

	void Init(){
		if (IsInited) {
			return;
		}

		IsInited = true;

		SelCount = 0;

		label = GetComponentInChildren<Text>();

		if (label != null) {
			text = label.GetComponent<UIText> ();
		}

		toggle = GetComponent<Toggle>();

		toggle.onValueChanged.AddListener((actived)=>{
			isSelected = actived;

			if (actived) {
				// SelCount counts on events in a row and drops to 0 when the toggle turns off.
				++SelCount;

				Pages.SelectedPage = this;
			} else {
				SelCount = 0;

				if (Pages.SelectedPage == this) {
					Pages.SelectedPage = null;
				}
			}

			RefreshLabel();

			onValueChanged.Invoke(actived);

		});
	}

	public bool IsSelected{
		get
		{
			// Reports false until SetIsOn has run at least once.
			return isValueSet ? isSelected : false;
		}
	}

	public UIPage SelectedPage{
		get
		{
			return Pages.SelectedPage;
		}
	}

	internal void SetIsOn(bool actived){

		Init ();

		isValueSet = true;

		isSelected = actived;
		// Changing isOn also fires the toggle listener registered in Init, which repeats the
		// selection work.
		toggle.isOn = actived;

		if(actived){
			Pages.SelectedPage = this;
		}else if(Pages.SelectedPage == this) {
			Pages.SelectedPage = null;
		}

		RefreshLabel();

		onValueChanged.Invoke(actived);
	}

	void RefreshLabel(){
		if (UseToggleTextColor && text != null) {
			text.ToggleOn = IsSelected;
		}
	}

	/// <summary>
	/// 由调用来处理默认事件
	/// </summary>
	public void SetDefault(){
		Init ();

		Pages.SetDefaultPage(this);
	}

}
