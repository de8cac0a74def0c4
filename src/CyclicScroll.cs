/*
 * Moves the object along one local axis from StartValue to EndValue over Duration seconds, then
 * restarts from StartValue, giving a looping scroll. currValue holds the elapsed time within the
 * current cycle. Awake or SetData derive it from the object's current position, so the loop
 * continues from where the object sits. A Duration of zero or less pauses movement.
 */
using UnityEngine;

/// <summary>
/// 滚动图片
/// </summary>
public class CyclicScroll : MonoBehaviour
{
    [Tooltip("滚动一圈后重置的位置")]
    public float StartValue;

    [Tooltip("滚动结束位置")]
    public float EndValue;

    [Tooltip("滚动周期")]
    public float Duration;

    [Tooltip("是否垂直滚动")]
    public bool Vertical = true;

    /// <summary>
    /// 范围
    /// </summary>
    private float range;

    /// <summary>
    /// 当前值
    /// </summary>
    private float currValue;

    /// <summary>
    /// Lets SetData, when called before Awake, stop Awake from recomputing the state.
    /// </summary>
    private bool isInit;

    private void Awake()
    {
        if (isInit) return;
        AdjustValue();
    }

    private void Update()
    {
        if (Duration <= 0) return;

        currValue += Time.deltaTime;
        if (currValue > Duration)
        {
            // Subtracting rather than resetting keeps the leftover time. With Duration 2, a
            // currValue of 2.03 becomes 0.03.
            currValue -= Duration;
        }

        if (Vertical)
        {
            Vector3 pos = transform.localPosition;
            // Mathf.Lerp clamps the ratio to 0..1.
            pos.y = Mathf.Lerp(StartValue, EndValue, currValue / Duration);
            transform.localPosition = pos;
        }
        else
        {
            Vector3 pos = transform.localPosition;
            pos.x = Mathf.Lerp(StartValue, EndValue, currValue / Duration);
            transform.localPosition = pos;
        }
    }

    /// <summary>
    /// 重新调整数据
    /// </summary>
    private void AdjustValue()
    {
        isInit = true;
        // range is end minus start and can be negative for a reverse scroll.
        range = EndValue - StartValue;
        CalcCurrValue();
    }

    /// <summary>
    /// 计算当前值
    /// </summary>
    private void CalcCurrValue()
    {
        if (Duration > 0)
        {
            if (Vertical)
            {
                // Turns the position into elapsed time. With Start 0, End 100, Duration 4 and y at
                // 25, this gives 25/100*4 = 1 second.
                currValue = (transform.localPosition.y - StartValue) / range * Duration;
            }
            else
            {
                currValue = (transform.localPosition.x - StartValue) / range * Duration;
            }
        }
    }

    public void SetData(float startValue, float endValue, float duration, bool vertical = true)
    {
        StartValue = startValue;
        EndValue = endValue;
        Vertical = vertical;
        Duration = duration;
        AdjustValue();
    }

    /// <summary>
    /// Changes the speed but keeps the object in place: elapsed time is recomputed from the current
    /// position using the range from the last AdjustValue.
    /// </summary>
    public void SetTime(float duration)
    {
        Duration = duration;
        CalcCurrValue();
    }
}
