/*
 * Formats numbers and times for display. Durations become mm:ss or hh:mm:ss, written digit by
 * digit into one shared static char buffer and cached as strings for 0 to 999 seconds. Large
 * counts are shortened with the 万 and 亿 units, and small integers and weekdays map to Chinese
 * characters.
 */
using UnityEngine;

public class UCSUtil
{
    private static readonly char[] int2Chars = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
    private static readonly char[] charBuffer = new char[64];
    private static readonly int[] minuteAndSecond = new int[2];
    private static readonly int[] hourMinuteAndSecond = new int[3];

    /// <summary>
    /// Counts the digits plus one for a minus sign; zero counts as no digits, e.g. -45 gives 3 and
    /// 0 gives 0.
    /// </summary>
    private static int GetIntLen(int value)
    {
        int ret = 0;
        if (value < 0)
        {
            ret++;
            value = -value;
        }
        while (value > 0)
        {
            ret++;
            value /= 10;
        }

        return ret;
    }

    /// <summary>
    /// Writes the value at offset and advances it. Non-negative values are zero-padded to minLen,
    /// so 5 becomes "05" and 0 becomes "00" with the digit loop writing nothing, while -5 stays
    /// "-5".
    /// </summary>
    private static char[] GetIntChars(int value, int minLen, char[] chars, ref int offset)
    {
        int len = GetIntLen(value);

        if (value < 0)
        {
            chars[offset++] = '-';
            value = -value;
            --len;
        }
        else if (len < minLen)
        {
            for (int i = 0; i < minLen - len; ++i)
                chars[offset++] = int2Chars[0];
        }

        // Digits are produced lowest first, so they fill the slot from its right end.
        int beginOffset = offset + len;
        while (value > 0)
        {
            chars[--beginOffset] = int2Chars[value % 10];
            value /= 10;
        }

        offset += len;

        return chars;
    }

    private static string GetIntString(int[] values, char separator = ':', int minLen = 2)
    {
        // Precomputes the output length with the same padding rule: [1, 5] gives 1 separator + 2 +
        // 2 = 5 chars, "01:05".
        int totalLen = values.Length - 1;
        for (int i = 0; i < values.Length; ++i)
        {
            int value = values[i];
            int len = GetIntLen(value);
            if (value >= 0 && len < minLen)
                len = minLen;

            totalLen += len;
        }

        // Every call reuses the same 64-char buffer; the result is copied out into a new string.
        var chars = charBuffer;
        int offset = 0;
        GetIntChars(values[0], minLen, chars, ref offset);
        for (int i = 1; i < values.Length; ++i)
        {
            chars[offset++] = separator;
            GetIntChars(values[i], minLen, chars, ref offset);
        }

        return new string(chars, 0, totalLen);
    }

    private static string _GetFormatTime(long time)
    {
        // 3725 seconds gives hour 1, minute 2, second 5, formatted "01:02:05"; 125 gives hour 0
        // and "02:05".
        int hour = (int)(time / 3600);
        int minute = (int)((time - hour * 3600) / 60);
        int second = (int)(time - hour * 3600 - minute * 60);
        if (hour == 0)
        {
            minuteAndSecond[0] = minute;
            minuteAndSecond[1] = second;
            return GetIntString(minuteAndSecond, ':');
        }
        else
        {
            hourMinuteAndSecond[0] = hour;
            hourMinuteAndSecond[1] = minute;
            hourMinuteAndSecond[2] = second;
            return GetIntString(hourMinuteAndSecond, ':');
        }
    }
    /// <summary>
    /// Indexed by seconds; every value in 0..999 is under an hour, so the cache holds only mm:ss
    /// strings.
    /// </summary>
    private static string[] formatTimeBuffer = new string[1000];
    public static string GetFormatTime(long time)
    {
        // The range check comes first so the array is indexed only within its bounds.
        if (time >= 0 && time < 1000 && formatTimeBuffer[time] != null)
            return formatTimeBuffer[time];

        string s = _GetFormatTime(time);

        if (time >= 0 && time < 1000)
            formatTimeBuffer[time] = s;

        return s;
    }
    //解决科学计算，（名字不太好，因为原来的额那个输出指数）
    public static string QFormat(double dblQ, string format)
    {
        string strOut = dblQ.ToString(format);
        // Only the "E+" form is expanded: G3 turns 1234.5678 into "1.23E+03", which splits into
        // "1.23" and "03", giving 1.23 x 10^3 = 1230.
        if (strOut.Contains("E"))
        {
            string[] Strs = strOut.Split(new string[] { "E+" }, System.StringSplitOptions.RemoveEmptyEntries);
            strOut = (System.Convert.ToInt64((System.Convert.ToDouble(Strs[0]) * System.Math.Pow(10.0, System.Convert.ToDouble(Strs[1])))).ToString());
        }
        return strOut;
    }
    /*
        *G3 没有超过4位显示完整 大于5位保留3位有效数字
        */
    public static string GetFormatNumber(long number, string format = "G3")
    {

        // Values below 10000, negatives included, stay plain digits. 12345 gives 1.2345 and
        // "1.23万"; 12345678 gives 1234.5678, which G3 writes as "1.23E+03", so QFormat makes it
        // "1230万".
        if (number < 10000)
        {
            return number + "";
        }
        else if (number < 100000000)
        {
            return string.Format("{0}万", QFormat(number / 10000d, format));
        }
        else
        {
            return string.Format("{0}亿", QFormat(number / 100000000d, format));
        }
    }

    static string[] chineseNumbers = {
        "零","一","二","三","四","五","六","七","八","九","十",
        "十一","十二","十三","十四","十五","十六","十七","十八","十九","二十"};

    public static string Convert2ChineseNumber(int i)
    {
        // Only 0 to 20 have entries; other values fall back to digits.
        if (i < 0 || i > 20) return i.ToString();
        return chineseNumbers[i];
    }

    static string[] chineseWeekDesc = {
        "一","二","三","四","五","六","日"};

    public static string Convert2ChineseWeekDesc(int i)
    {
        // 1 maps to "一" and 7 to "日"; anything outside 1..7 gives an empty string.
        if (i < 1 || i > 7) return string.Empty;
        return chineseWeekDesc[i - 1];
    }

    /// <summary>
    /// Matches Convert2ChineseNumber except that 2 maps to "两"; values outside 0..20 fall back to
    /// digits.
    /// </summary>
    public static string SingleNumToWord(int num)
    {
        switch (num)
        {
            case 0:
                return "零";
            case 1:
                return "一";
            case 2:
                return "两";
            case 3:
                return "三";
            case 4:
                return "四";
            case 5:
                return "五";
            case 6:
                return "六";
            case 7:
                return "七";
            case 8:
                return "八";
            case 9:
                return "九";
            case 10:
                return "十";
            case 11:
                return "十一";
            case 12:
                return "十二";
            case 13:
                return "十三";
            case 14:
                return "十四";
            case 15:
                return "十五";
            case 16:
                return "十六";
            case 17:
                return "十七";
            case 18:
                return "十八";
            case 19:
                return "十九";
            case 20:
                return "二十";
            default:
                return num.ToString();
        }
    }
}
