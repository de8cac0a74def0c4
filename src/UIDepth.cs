/*
 * Applies order once, in Start. For UI it makes sure a Canvas exists with overrideSorting on, so
 * that its own sortingOrder is used. Otherwise it sets sortingOrder on every Renderer on this
 * object and its children.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// UI深度
/// </summary>
public class UIDepth : MonoBehaviour {

    /// <summary>
    /// 排序
    /// </summary>
    public int order;

    public bool isUI = true;

    void Start () {
        if (isUI)
        {
            Canvas panelCanvas = GetComponent<Canvas>();
            if (panelCanvas == null)
            {
                panelCanvas = gameObject.AddComponent<Canvas>();
            }
            panelCanvas.overrideSorting = true;
            panelCanvas.sortingOrder = order;
        }
        else
        {
            Renderer[] render = GetComponentsInChildren<Renderer>();
            foreach(var v in render)
            {
                v.sortingOrder = order;
            }
        }
    }
}
