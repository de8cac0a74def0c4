using UnityEngine;
using UnityEngine.EventSystems;

// Builds objects under a parent and sends them pointer events as the event system does.
static class UiTest
{
    public static PointerEventData Data(GameObject over)
    {
        return new PointerEventData(EventSystem.current) { pointerCurrentRaycast = new RaycastResult { gameObject = over } };
    }

    public static void Click(GameObject go) { ExecuteEvents.Execute<IPointerClickHandler>(go, Data(go), (h, d) => h.OnPointerClick((PointerEventData)d)); }

    public static void Down(GameObject go) { ExecuteEvents.Execute<IPointerDownHandler>(go, Data(go), (h, d) => h.OnPointerDown((PointerEventData)d)); }

    public static void Up(GameObject go) { ExecuteEvents.Execute<IPointerUpHandler>(go, Data(go), (h, d) => h.OnPointerUp((PointerEventData)d)); }

    // A press released over the object: down, up, click.
    public static void Tap(GameObject go)
    {
        Down(go);
        Up(go);
        Click(go);
    }

    public static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
