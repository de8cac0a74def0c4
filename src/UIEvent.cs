/*
 * Forwards a pointer event to the first object in the raycast results that is not the one
 * currently under the pointer, so an object on top can pass the event to what lies beneath.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIEvent
{
	public static void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T:IEventSystemHandler{
		List<RaycastResult> list = new List<RaycastResult>();
		EventSystem.current.RaycastAll(data, list);

		GameObject current = data.pointerCurrentRaycast.gameObject;
		for (int i = 0; i < list.Count; i++)
		{
			// Only the first other hit receives the event, and the loop stops there.
			if (current != list[i].gameObject)
			{
				ExecuteEvents.Execute(list[i].gameObject, data, function);
				break;
			}
		}
	}
}
