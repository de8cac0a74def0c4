/*
 * Keeps an integer quantity inside a range and shows it in a child InputField, for example "3" or
 * "3/10". Awake finds the child objects by name. It wires the add and subtract controls either as
 * plain Buttons or, when EnablePress is set, as long-press triggers that repeat the step while
 * held. An optional max button jumps to MaxValue. Every change goes through SetValue, which clamps
 * the value, redraws the text and raises onValueChanged only when the stored value really changes.
 * Typed text is accepted only when it parses and lies inside the range.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 购买数量调节器
/// </summary>
public class AmountRegulator : MonoBehaviour
{
    /// <summary>
    /// 最大按钮
    /// </summary>
    private Button maxBtn;

    /// <summary>
    /// 增加按钮
    /// </summary>
    private Button addBtn;

    /// <summary>
    /// 减少按钮
    /// </summary>
    private Button subBtn;

    /// <summary>
    /// 长按添加
    /// </summary>
    private LongPressEventTrigger addTrigger;

    /// <summary>
    /// 长按减少
    /// </summary>
    private LongPressEventTrigger subTrigger;

    /// <summary>
    /// 数量输入
    /// </summary>
    private InputField amountText;

    /// <summary>
    /// Set on the first InitThis call, so listeners are added only once.
    /// </summary>
    private bool inited;

    /// <summary>
    /// Receives the new, already clamped value after the text has been redrawn. It is not raised
    /// when clamping leaves the value unchanged.
    /// </summary>
    public Action<int> onValueChanged;

    /// <summary>
    /// 是否以（curr/max）显示当前值
    /// </summary>
    [Tooltip("以（curr/max）显示")]
    public bool ShowWithMax;

    /// <summary>
    /// 是否开启长按快速减少
    /// </summary>
    [Tooltip("长按快速调整数量")]
    public bool EnablePress;

    /// <summary>
    /// 是否显示MaxButton
    /// </summary>
    [Tooltip("显示最大按钮")]
    public bool ShowMaxButton;

    private int minValue;
    private int maxValue;
    public int MinValue
    {
        get => minValue;
        set
        {
            // A changed bound re-runs SetValue on the current value, pulling it into the new
            // range. For example, with Value 3 and MinValue set to 5, Value becomes 5 and the
            // event fires.
            if (TrySetValue(ref minValue, value))
            {
                SetValue(currValue);
                UpdateVisuals();
            }
        }
    }

    public int MaxValue
    {
        get => maxValue;
        set
        {
            if (TrySetValue(ref maxValue, value))
            {
                // UpdateVisuals runs even when Value stays the same, because the "curr/max" text
                // shows MaxValue.
                SetValue(currValue);
                UpdateVisuals();
            }
        }
    }

    private int currValue;
    public int Value
    {
        get => currValue;
        // Assigning outside the range stores the nearest bound: with range 1..10, setting 15
        // stores 10.
        set => SetValue(value);
    }

    void Awake()
    {
        InitThis();
    }

    private void InitThis()
    {
        if (inited) return;
        inited = true;

        //初始化组件布局
        amountText = transform.Find("AmountInputer").GetComponent<InputField>();

        // EnablePress is read only here, at Awake. In press mode AddBtn and SubBtn need a
        // LongPressEventTrigger; otherwise they need a Button.
        if (EnablePress)
        {
            addTrigger = transform.Find("AddBtn").GetComponent<LongPressEventTrigger>();
            subTrigger = transform.Find("SubBtn").GetComponent<LongPressEventTrigger>();

            // A short click still steps once in press mode.
            subTrigger.onPointerClick.AddListener(data => OnClickSubBtn());
            addTrigger.onPointerClick.AddListener(data => OnClickAddBtn());

            subTrigger.onLongPress.AddListener(data => OnPressSubBtn());
            subTrigger.onLongPressCancel.AddListener(data => OnPressSubCancel());

            addTrigger.onLongPress.AddListener(data => OnPressAddBtn());
            addTrigger.onLongPressCancel.AddListener(data => OnPressAddCancel());
        }
        else
        {
            //添加按钮的监听
            addBtn = transform.Find("AddBtn").GetComponent<Button>();
            subBtn = transform.Find("SubBtn").GetComponent<Button>();
            addBtn.onClick.AddListener(() => OnClickAddBtn());
            subBtn.onClick.AddListener(() => OnClickSubBtn());
        }

        var maxTrans = transform.Find("MaxBtn");
        // MaxBtn is optional; it is shown only when ShowMaxButton is set.
        if (maxTrans != null)
        {
            maxBtn = maxTrans.GetComponent<Button>();
            maxBtn.onClick.AddListener(OnClickMaxBtn);
            maxBtn.gameObject.SetActive(ShowMaxButton);
        }

        //直接更改数量的监听
        amountText.onEndEdit.AddListener((text) =>
        {
            int val;
            // Parses the field's current text and checks it against both bounds before assigning.
            if (int.TryParse(amountText.text, out val) && val >= MinValue && val <= MaxValue)
            {
                Value = val;
            }
            else
            {
                // Rejected input is not clamped. The field is rewritten with the current value
                // instead.
                amountText.text = Value.ToString();
            }
        });
    }

    /// <summary>
    /// 初始化进度条的数据
    /// </summary>
    /// <param name="initVal">当前值</param>
    /// <param name="maxVal">最大值</param>
    /// <param name="minVal">最小值</param>
    public void SetData(int initVal, int maxVal, int minVal = 0, bool showWithMax = false)
    {
        // ShowWithMax is set first so that redraws use the chosen format. The bounds come before
        // initVal, so initVal is clamped against the final range.
        ShowWithMax = showWithMax;
        MinValue = minVal;
        MaxValue = maxVal;
        Value = initVal;
    }

    /// <summary>
    /// 对外刷新
    /// </summary>
    public void Refresh()
    {
        // Redraws without changing the value, for example after ShowWithMax is toggled directly.
        UpdateVisuals();
    }

    /// <summary>
    /// Writes through ref and reports whether the field changed. Bound setters use the result to
    /// skip redundant work.
    /// </summary>
    private bool TrySetValue(ref int currVal, int newVal)
    {
        if (currVal != newVal)
        {
            currVal = newVal;
            return true;
        }

        return false;
    }

    private int ClampValue(int input)
    {
        // The lower bound is checked first. With range 2..8, an input of 0 gives 2 and 9 gives 8.
        if (input < MinValue)
            return MinValue;
        if (input > MaxValue)
            return MaxValue;
        return input;
    }

    private void SetValue(int input)
    {
        int val = ClampValue(input);
        // Compares after clamping, so repeated presses at a bound cause no redraw or event.
        if (currValue != val)
        {
            currValue = val;
            UpdateVisuals();
            if (onValueChanged != null)
                onValueChanged(currValue);
        }
    }

    private void UpdateVisuals()
    {
        if (ShowWithMax)
        {
            amountText.text = string.Format("{0}/{1}", Value, MaxValue);
        }
        else
        {
            amountText.text = Value.ToString();
        }
    }

    /// <summary>
    /// 添加按钮
    /// </summary>
    private void OnClickAddBtn()
    {
        AddAmount();
    }

    /// <summary>
    /// 长按增加按钮
    /// </summary>
    private void OnPressAddBtn()
    {
        // Uses Unity's name-based repeating invoke: first call immediately, then every 0.05 s,
        // about 20 steps per second. The name string must match AddAmountTimer and the
        // CancelInvoke call.
        InvokeRepeating("AddAmountTimer", 0, 0.05f);
    }

    /// <summary>
    /// 按下添加按钮取消
    /// </summary>
    private void OnPressAddCancel()
    {
        CancelInvoke("AddAmountTimer");
    }

    private void AddAmountTimer()
    {
        AddAmount();
    }

    private void AddAmount()
    {
        // Once at MaxValue, the repeating timer keeps firing but each call does nothing.
        if (Value >= MaxValue)
        {
            return;
        }

        Value++;
    }

    /// <summary>
    /// 减少按钮
    /// </summary>
    private void OnClickSubBtn()
    {
        SubAmount();
    }

    /// <summary>
    /// 长按减少按钮
    /// </summary>
    private void OnPressSubBtn()
    {
        // Same timing as the add press, about 20 steps per second until cancelled by name.
        InvokeRepeating("SubAmountTimer", 0, 0.05f);
    }

    /// <summary>
    /// 按下减少按钮取消
    /// </summary>
    private void OnPressSubCancel()
    {
        CancelInvoke("SubAmountTimer");
    }

    private void SubAmountTimer()
    {
        SubAmount();
    }

    private void SubAmount()
    {
        if (Value <= MinValue)
        {
            return;
        }

        Value--;
    }

    /// <summary>
    /// 最大按钮
    /// </summary>
    private void OnClickMaxBtn()
    {
        Value = MaxValue;
    }
}
