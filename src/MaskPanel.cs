/*
 * Manages a panel whose mask listener (by default the child named UIMask) hides the panel when
 * clicked, and gives keyed access to its widgets through OutletInfosBehaviour. Bind does this
 * setup at most once, from Awake or the first GetWidget call, so widgets are reachable before the
 * GameObject has been active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 介绍界面（所有的蒙版都做一份也提供了），只需要添加了该脚本，并绑定好outlet即可。
/// </summary>
[RequireComponent(typeof(OutletInfosBehaviour))]
public class MaskPanel : MonoBehaviour
{
    public EventTriggerListener listener;
    private OutletInfosBehaviour outlet;
    private bool inited;

    void Awake()
    {
        this.Bind();    
    }

    public void Show(bool visible = true)
    {
        this.gameObject.SetActive(visible);
    }

    /// <summary>
    /// The cast throws if the object under key is not a T; a null result stays null, which the
    /// setters below skip.
    /// </summary>
    public T GetWidget<T>(string key) where T : UnityEngine.Object
    {
        this.Bind();

        return (T)this.outlet.Get(key);
    }

    void Bind()
    {
        //如果已经绑定过导出物体，直接返回
        if (inited)
        {
            return;
        }

        inited = true;
        if(null == listener)
        {
            listener = transform.Find("UIMask").GetComponent<EventTriggerListener>();
        }
        listener.onPointerClick.AddListener((arg) => {
            Show(false);
        });
        //绑定导出物体
        outlet = this.gameObject.GetComponent<OutletInfosBehaviour>();
        outlet.Bind();
    }

    public void SetWidgetText(string key, string text)
    {
        Text component = this.GetWidget<Text>(key);

        if (component != null)
        {
            component.text = text;
        }
    }

    public void SetWidgetImage(string key, Sprite sprite)
    {
        Image component = this.GetWidget<Image>(key);

        if (component != null)
        {
            component.sprite = sprite;
        }
    }

    public void BindButtonEvent(string key, UnityEngine.Events.UnityAction action)
    {
        Button btn = this.GetWidget<Button>(key);

        if (null != btn)
        {
            btn.onClick.AddListener(action);
        }
    }

    /// <summary>
    /// Removes every listener added through AddListener, not only those from BindButtonEvent.
    /// </summary>
    public void UnBindButtonEvent(string key)
    {
        Button btn = this.GetWidget<Button>(key);

        if (null != btn)
        {
            btn.onClick.RemoveAllListeners();
        }
    }
}
