/*
 * Arranges items along curves from one horizontal value. Each item adds its CenterOffSet to that
 * value. positionCurve, scaled by the total width, gives x; scaleCurve gives scale; depthCurve
 * gives sibling order when defaultDepth is off. Init spaces the offsets dFactor apart and shifts
 * the value so the start item sits at curve input 0.5. Buttons, item clicks and drag end set a
 * target that Update lerps toward over lerpDuration. canChangeItem blocks new targets until the
 * tween ends, when OnTweenOver swaps selection and raises the centre events. Dragging moves the
 * value directly, without a tween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 曲线滚动控件
/// </summary>
public class EnhanceScrollView : MonoBehaviour
{
    /// <summary>
    /// Width per item. Init sets the total width to cellWidth × item count, for example 20 × 5 =
    /// 100 local units across the whole positionCurve.
    /// </summary>
    public float cellWidth = 20;
    private float totalHorizontalWidth = 500;
    /// <summary>
    /// Each curve is evaluated at the horizontal value plus the item's offset. Drags can push that
    /// input past 0..1.
    /// </summary>
    public AnimationCurve scaleCurve;
    public AnimationCurve positionCurve;
    public AnimationCurve depthCurve;

    /// <summary>
    /// y方向的固定值
    /// </summary>
    public float yFixedPositionValue = 46;

    /// <summary>
    /// 从一侧滚动到另一侧用移动的时间
    /// </summary>
    public float lerpDuration = 0.2f;

    /// <summary>
    /// 是否开启lerp过渡
    /// </summary>
    public bool enableLerpTween = true;

    /// <summary>
    /// 是否可以改变index，Tween过程中不允许改变
    /// </summary>
    private bool canChangeItem = true;

    /// <summary>
    /// 起始物体的位置
    /// </summary>
    [Tooltip("The Start center index")]
    public int startCenterIndex;

    /// <summary>
    /// 因为是用curve，无法设置单值，dFactor为不同图标间的差值偏移值
    /// </summary>
    private float dFactor = 0.2f;

    /// <summary>
    /// 原始水平值
    /// </summary>
    private float originHorizontalValue = 0.1f;

    /// <summary>
    /// 当前水平值，如0.45f
    /// </summary>
    public float curHorizontalValue = 0.5f;

    /// <summary>
    /// 水平方向物体移动的时间
    /// </summary>
    private float mCurrentDuration = 0;

    /// <summary>
    /// 正中间物体的index
    /// </summary>
    private int mCenterIndex;

    /// <summary>
    /// Z轴方向的偏移值
    /// </summary>
    private int depthFactor = 5;
    /// <summary>
    /// The item being moved to, or resting at, the centre. It is selected when the tween ends.
    /// </summary>
    public EnhanceScrollViewItem curCenterItem;
    /// <summary>
    /// The previous centre item. It is deselected and reported through onLeaveCenter at each tween
    /// end.
    /// </summary>
    public EnhanceScrollViewItem preCenterItem;

    /// <summary>
    /// 每个图标的设置
    /// </summary>
    public List<EnhanceScrollViewItem> listEnhanceItems;

    /// <summary>
    /// 排序后的位置列表，位置并非在循环中固定
    /// </summary>
    private List<EnhanceScrollViewItem> listSortedItems = new List<EnhanceScrollViewItem>();

    /// <summary>
    /// A separate copy re-sorted by distance from x = 0 each frame for default depth.
    /// </summary>
    private List<EnhanceScrollViewItem> depthSortedList;

    /// <summary>
    /// 是否是默认的深度设置
    /// </summary>
    [Tooltip("默认的深度控制")]
    public bool defaultDepth = true;

    private int itemCount = 0;

    /// <summary>
    /// 拖动时的调整参数
    /// </summary>
    public float factor = 0.05f;

    /// <summary>
    /// Update does nothing until Init has run. Awake calls Init by itself only when items were
    /// already assigned.
    /// </summary>
    private bool isInit;

    /// <summary>
    /// 照片进入中心事件
    /// </summary>
    public Action<EnhanceScrollViewItem> onEnterCenter;

    /// <summary>
    /// 照片离开中心事件
    /// </summary>
    public Action<EnhanceScrollViewItem> onLeaveCenter;

    /// <summary>
    /// A null curve keeps the curve already set on the component.
    /// </summary>
    public void Init(List<EnhanceScrollViewItem> list, AnimationCurve positionCurve = null, AnimationCurve scaleCurve = null)
    {
        listEnhanceItems = list;

        if (positionCurve != null)
        {
            this.positionCurve = positionCurve;
        }

        if (scaleCurve != null)
        {
            this.scaleCurve = scaleCurve;
        }

        Init();
    }

    public void Init(List<EnhanceScrollViewItem> list, int startIndex, AnimationCurve positionCurve = null, AnimationCurve scaleCurve = null)
    {
        // Stored before Init so that Init centres this item.
        startCenterIndex = startIndex;
        Init(list, positionCurve, scaleCurve);
    }

    void Awake()
    {
        if (listEnhanceItems != null && listEnhanceItems.Count > 0 && !isInit)
        {
            Init();
        }
    }

    private void Init()
    {
        canChangeItem = true;

        itemCount = listEnhanceItems.Count;
        // Rounds to four decimals: 5 items give 0.2 and 3 items give 0.3333.
        dFactor = Mathf.RoundToInt(1.0f / itemCount * 10000) * 0.0001f;

        // An odd count takes the middle item. An even count takes the left of the two middle
        // items, for example 4 gives 1.
        mCenterIndex = itemCount / 2;
        if (itemCount % 2 == 0)
        {
            mCenterIndex = (itemCount / 2) - 1;
        }
        // 初始化id，调整偏移值
        int j = 0;
        // Walks backwards while j counts up, so item i gets dFactor × (centre − (count−1−i)). With
        // 5 items, index 4 gets 0.4, index 2 gets 0 and index 0 gets −0.4. CurveOffSetIndex keeps
        // list order for the arrow buttons.
        for (int i = itemCount - 1; i >= 0; i--)
        {
            listEnhanceItems[i].CurveOffSetIndex = i;
            listEnhanceItems[i].CenterOffSet = dFactor * (mCenterIndex - j);
            listEnhanceItems[i].SetSelectState(false);
            j++;
        }

        // An out-of-range start index is logged and replaced by the centre index.
        if (startCenterIndex < 0 || startCenterIndex >= itemCount)
        {
            Debug.LogError("## startCenterIndex < 0 || startCenterIndex >= listEnhanceItems.Count  out of index ##");
            startCenterIndex = mCenterIndex;
        }

        // Separate copies, so sorting them never reorders listEnhanceItems, whose order defines
        // CurveOffSetIndex.
        listSortedItems = new List<EnhanceScrollViewItem>(listEnhanceItems.ToArray());
        depthSortedList = new List<EnhanceScrollViewItem>(listEnhanceItems.ToArray());

        totalHorizontalWidth = cellWidth * itemCount;
        curCenterItem = listEnhanceItems[startCenterIndex];
        // Puts the start item at curve input 0.5. An offset of 0.4 gives 0.1, and 0.1 + 0.4 = 0.5.
        curHorizontalValue = 0.5f - curCenterItem.CenterOffSet;
        isInit = true;

        // Places the items at once, without a tween, and marks the start item as selected.
        LerpTweenToTarget(0, curHorizontalValue);
    }

    /// <summary>
    /// 设置水平方向的目标
    /// </summary>
    /// <param name="originValue"></param>
    /// <param name="targetValue"></param>
    private void LerpTweenToTarget(float originValue, float targetValue, bool needTween = false)
    {
        // An immediate move re-ranks, snaps and fires the selection callbacks. A tweened move only
        // records its endpoints and resets the timer for Update.
        if (!needTween)
        {
            SortEnhanceItem();
            originHorizontalValue = targetValue;
            UpdateEnhanceScrollView(targetValue);
            OnTweenOver();
        }
        else
        {
            this.originHorizontalValue = originValue;
            this.curHorizontalValue = targetValue;
            this.mCurrentDuration = 0;
        }

        // Set on both paths, so an immediate move also stops any tween in progress.
        enableLerpTween = needTween;
    }

    /// <summary>
    /// 关闭lerp变换，使物体可以自由移动
    /// </summary>
    public void DisableLerpTween()
    {
        enableLerpTween = false;
    }

    /// <summary>
    /// 根据值更新滚动条
    /// </summary>
    /// <param name="fValue"></param>
    public void UpdateEnhanceScrollView(float fValue)
    {
        for (int i = 0; i < listEnhanceItems.Count; i++)
        {
            var item = listEnhanceItems[i];

            var xPos = GetXPosValue(fValue, item.CenterOffSet);
            var scaleValue = GetScaleValue(fValue, item.CenterOffSet);

            item.UpdateScrollViewItems(xPos, yFixedPositionValue, scaleValue);
            // Custom depth is set per item through the virtual SetItemDepth. Default depth is
            // sorted after the loop because it reads the new positions.
            if (!defaultDepth)
            {
                var depthValue = depthCurve.Evaluate(fValue + item.CenterOffSet);
                item.SetItemDepth(depthValue, depthFactor, listEnhanceItems.Count);
            }
        }

        if (defaultDepth)
        {
            SortDefaultDepth();
        }
    }

    void Update()
    {
        // 开启了lerp控制
        if (isInit && enableLerpTween)
        {
            TweenViewToTarget();
        }
    }

    /// <summary>
    /// 移动到指定位置
    /// </summary>
    private void TweenViewToTarget()
    {
        mCurrentDuration += Time.deltaTime;

        // Clamping makes fRate reach exactly 1, so the last frame lands on the target.
        if (mCurrentDuration > lerpDuration)
        {
            mCurrentDuration = lerpDuration;
        }

        float fRate = mCurrentDuration / lerpDuration;
        float tmpValue = Mathf.Lerp(originHorizontalValue, curHorizontalValue, fRate);

        UpdateEnhanceScrollView(tmpValue);

        // The end of a tween is the only place in this class that re-enables target changes.
        if (mCurrentDuration >= lerpDuration)
        {
            canChangeItem = true;
            enableLerpTween = false;
            OnTweenOver();
        }
    }

    private void OnTweenOver()
    {
        // Also runs after every immediate move, including each drag step, so the callbacks can
        // fire repeatedly for the same items.
        if (preCenterItem != null)
        {
            preCenterItem.SetSelectState(false);

            if (onLeaveCenter != null)
                onLeaveCenter(preCenterItem);
        }

        if (curCenterItem != null)
        {
            curCenterItem.SetSelectState(true);

            if (onEnterCenter != null)
                onEnterCenter(curCenterItem);
        }
    }

    /// <summary>
    /// 取得缩放的大小
    /// </summary>
    /// <param name="sliderValue"></param>
    /// <param name="added"></param>
    /// <returns></returns>
    private float GetScaleValue(float sliderValue, float added)
    {
        float len = scaleCurve.Evaluate(sliderValue + added);

        return len;
    }

    /// <summary>
    /// 取得x轴方向的位置
    /// </summary>
    /// <param name="sliderValue"></param>
    /// <param name="added"></param>
    /// <returns></returns>
    private float GetXPosValue(float sliderValue, float added)
    {
        // Curve output times the total width. With width 100, an output of 0.7 places the item at
        // x = 70.
        float len = positionCurve.Evaluate(sliderValue + added) * totalHorizontalWidth;

        return len;
    }

    private int GetMoveCurveFactorCount(EnhanceScrollViewItem preCenterItem, EnhanceScrollViewItem newCenterItem)
    {
        // Re-sorts first so that RealIndex reflects the current x order.
        SortEnhanceItem();

        // The distance in slots between the old and new centre by x rank: ranks 2 and 4 give 2.
        int marginDis = Mathf.Abs(newCenterItem.RealIndex) - Mathf.Abs(preCenterItem.RealIndex);

        return Mathf.Abs(marginDis);
    }

    private static int SortDepthComparer(EnhanceScrollViewItem a, EnhanceScrollViewItem b)
    {
        float ax = Mathf.Abs(a.transform.localPosition.x);
        float bx = Mathf.Abs(b.transform.localPosition.x);

        // Orders by absolute x, nearest to 0 first.
        return ax > bx ? 1 : ax < bx ? -1 : 0;
    }

    /// <summary>
    /// default的深度计算
    /// </summary>
    private void SortDefaultDepth()
    {
        depthSortedList.Sort(SortDepthComparer);
        for (int i = 0; i < depthSortedList.Count; i++)
        {
            // 调整Depth
            depthSortedList[i].transform.SetSiblingIndex(itemCount - 1 - i);
        }
    }

    /// <summary>
    /// Ascending x, so RealIndex 0 is the leftmost item.
    /// </summary>
    public static int SortPosition(EnhanceScrollViewItem a, EnhanceScrollViewItem b)
    {
        var pos = a.transform.localPosition;
        return pos.x.CompareTo(b.transform.localPosition.x);
    }

    private void SortEnhanceItem()
    {
        listSortedItems.Sort(SortPosition);
        for (int i = listSortedItems.Count - 1; i >= 0; i--)
        {
            listSortedItems[i].RealIndex = i;
        }
    }

    /// <summary>
    /// 设置水平方向的目标
    /// </summary>
    /// <param name="selectItem"></param>
    public void SetHorizontalTargetItemIndex(EnhanceScrollViewItem selectItem)
    {
        // Ignored while a tween runs or when the item is already centred.
        if (!canChangeItem) return;
        if (curCenterItem == selectItem) return;

        canChangeItem = false;

        preCenterItem = curCenterItem;
        curCenterItem = selectItem;

        // The centre x is the position curve at 0.5. An item right of it means moving left, which
        // lowers the value.
        float centerPosX = positionCurve.Evaluate(0.5f) * totalHorizontalWidth;
        bool isLeftMove = false;
        if (selectItem.transform.localPosition.x > centerPosX)
        {
            isLeftMove = true;
        }

        int marginDis = GetMoveCurveFactorCount(preCenterItem, selectItem);
        float value = 0;
        if (isLeftMove)
        {
            // One dFactor per slot. With 5 items and a target two slots to the right, the value
            // drops by 0.4.
            value = -dFactor * marginDis;
        }
        else
        {
            value = dFactor * marginDis;
        }

        LerpTweenToTarget(curHorizontalValue, curHorizontalValue + value, true);
    }

    /// <summary>
    /// 右侧按钮
    /// </summary>
    public void OnBtnRightClick()
    {
        if (!canChangeItem) return;

        // Steps by list order and wraps: with 5 items, index 4 goes to 0.
        int tmpTargetIndex = curCenterItem.CurveOffSetIndex + 1;

        if (tmpTargetIndex > listEnhanceItems.Count - 1)
            tmpTargetIndex = 0;

        SetHorizontalTargetItemIndex(listEnhanceItems[tmpTargetIndex]);
    }

    /// <summary>
    /// 左侧按钮
    /// </summary>
    public void OnBtnLeftClick()
    {
        if (!canChangeItem) return;

        int tmpTargetIndex = curCenterItem.CurveOffSetIndex - 1;

        if (tmpTargetIndex < 0)
            tmpTargetIndex = listEnhanceItems.Count - 1;

        SetHorizontalTargetItemIndex(listEnhanceItems[tmpTargetIndex]);
    }

    public void OnDragEnhanceViewMove(Vector2 delta)
    {
        if (Mathf.Abs(delta.x) > 0)
        {
            // Scales the drag delta: 10 pixels × 0.05 moves the value by 0.5, half the curve.
            curHorizontalValue += delta.x * factor;
            LerpTweenToTarget(0, curHorizontalValue);
        }
    }

    public void OnDragEnhanceViewEnd()
    {
        int nearestIndex = 0;
        // Keeps the sign of the value: −1.3 gives −0.3.
        float fraction = curHorizontalValue - (int)curHorizontalValue; //截断小数部分
        float minDistance = float.MaxValue;
        // Matches the sign of the centre to the fraction so both are compared on the same side.
        float center = 0.5f * (curHorizontalValue < 0 ? -1 : 1);

        for (int i = 0; i < listEnhanceItems.Count; i++)
        {
            // Finds the item whose offset brings the fraction closest to the centre. With value
            // 1.15 and 5 items, offset 0.4 scores 0.05 and wins.
            float distance = Mathf.Abs(Mathf.Abs(fraction) - Mathf.Abs(center - listEnhanceItems[i].CenterOffSet));
            if (distance < minDistance)
            {
                nearestIndex = i;
                minDistance = distance;
            }
        }

        originHorizontalValue = curHorizontalValue;
        // Keeps the whole part and adds centre minus offset. In the example this is 1 + 0.1 = 1.1,
        // and 1.1 + 0.4 ends at fraction 0.5.
        float target = (int)curHorizontalValue + (center - listEnhanceItems[nearestIndex].CenterOffSet);
        preCenterItem = curCenterItem;
        curCenterItem = listEnhanceItems[nearestIndex];

        LerpTweenToTarget(originHorizontalValue, target, true);

        // Cleared after starting the tween, so buttons and clicks wait until it finishes.
        canChangeItem = false;
    }
}
