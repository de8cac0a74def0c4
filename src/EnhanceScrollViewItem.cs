/*
 * Per-item state for the curve scroll view. The view writes the list index, the x-order rank and
 * the curve offset. It calls UpdateScrollViewItems to place and scale the item through a cached
 * transform, and SetSelectState to mark the centre item. SetSelectState tints the optional image
 * white or gray and forwards the state to OnSetSelectStateEvent. A click hands the item back to
 * its view as the new target.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EnhanceScrollViewItem : MonoBehaviour
{
    /// <summary>
    /// 物体偏移序号
    /// </summary>
    private int curveOffSetIndex;

    /// <summary>
    /// 当前物体的真实位置顺序
    /// </summary>
    private int curRealIndex;

    /// <summary>
    /// 曲线偏移值
    /// </summary>
    private float dCurveCenterOffset;

    /// <summary>
    /// Cached by Init. Awake calls Init, so positioning works once Awake has run even without an
    /// explicit call.
    /// </summary>
    private Transform mTrs;
    public EnhanceScrollView ScrollView { get; set; }
    public Image ItemImage { get; set; }
    public bool IsCenter { get; set; }

    public int CurveOffSetIndex
    {
        get { return curveOffSetIndex; }
        set { curveOffSetIndex = value; }
    }

    public int RealIndex
    {
        get { return curRealIndex; }
        set { this.curRealIndex = value; }
    }

    /// <summary>
    /// 曲线偏移值
    /// </summary>
    public float CenterOffSet
    {
        get { return dCurveCenterOffset; }
        set { dCurveCenterOffset = value; }
    }

    public Action<bool> OnSetSelectStateEvent;
    private bool isInit;

    void Awake()
    {
        if (!isInit)
        {
            Init();
        }
    }

    /// <summary>
    /// Null arguments keep existing values, so a second call can set just one of them.
    /// </summary>
    public void Init(EnhanceScrollView scrollView = null, Image itemImage = null)
    {
        mTrs = transform;

        if (scrollView != null)
        {
            ScrollView = scrollView;
        }

        if (itemImage != null)
        {
            ItemImage = itemImage;
        }

        isInit = true;
    }

    public void UpdateScrollViewItems(float xValue, float yValue, float scaleValue)
    {
        // Starting from Vector3.one keeps z position and z scale at 1; only x and y change.
        Vector3 targetPos = Vector3.one;
        Vector3 targetScale = Vector3.one;
        targetPos.x = xValue;
        targetPos.y = yValue;

        mTrs.localPosition = targetPos;

        targetScale.x = targetScale.y = scaleValue;
        mTrs.localScale = targetScale;
    }

    /// <summary>
    /// 点击物体
    /// </summary>
    public void OnClickEnhanceItem()
    {
        // Needs ScrollView, set through Init or the property, before clicks arrive.
        ScrollView.SetHorizontalTargetItemIndex(this);
    }

    public virtual void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount)
    {
        // Turns the depth curve value into a sibling slot: 0.6 with 5 items gives 3. The method is
        // virtual so subclasses can change the ordering.
        int order = (int)(depthCurveValue * itemCount);
        this.transform.SetSiblingIndex(order);
    }

    public void SetSelectState(bool isCenter)
    {
        IsCenter = isCenter;

        if (ItemImage != null)
        {
            // The image is optional. Subscribers to OnSetSelectStateEvent get the state either
            // way.
            if (isCenter)
            {
                ItemImage.color = Color.white;
            }
            else
            {
                ItemImage.color = Color.gray;
            }
        }

        if (OnSetSelectStateEvent != null)
        {
            OnSetSelectStateEvent(isCenter);
        }
    }
}
