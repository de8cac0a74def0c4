/*
 * Sends every pointer click on an object with this component to one shared static callback, if one
 * is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButton : MonoBehaviour,IPointerClickHandler
{
	public static System.Action OnButtonPointerClick;

    public void OnPointerClick(PointerEventData eventData){

		if (OnButtonPointerClick != null) {
			OnButtonPointerClick ();
		}
    }
}
