using System;

/// <summary>
/// 定点数: internal_value 为放大 SCALE 倍后的整数, 网络与存档中按 Int64 传输
/// </summary>
public struct Float
{
    public const long SCALE = 1000;

    public long internal_value;

    public float flt_value
    {
        get { return (float)internal_value / SCALE; }
    }

    /// <summary>
    /// 由定点原始值构造(与 internal_value 对应)
    /// </summary>
    public static Float New(long raw)
    {
        Float f;
        f.internal_value = raw;
        return f;
    }

    /// <summary>
    /// 由整数值构造
    /// </summary>
    public static Float New(int v)
    {
        return New((long)v * SCALE);
    }
}
