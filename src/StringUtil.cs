/*
 * Provides string helpers: joining a collection with a separator, converting bytes to and from hex
 * text, and formatting through a reused per-thread StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public static class StringUtil
{
    /// <summary>
    /// 将一组字符串依次连接在一起生成新的字符串。
    /// </summary>
    /// <param name="strArr">字符串组，如果容器为null或没有元素，那么返回null</param>
    /// <param name="sperator">如果sperator为null，那么使用string.Empty作为连接符。</param>
    /// <returns>新字符串</returns>
    public static string ImplodeString(this ICollection<string> strArr, string sperator)
    {
        if (strArr == null || strArr.Count == 0)
            return null;

        if (sperator == null)
            sperator = string.Empty;

        // 计算所需的字节数
        int bytesCount = 0;
        // Precomputes the final length so the StringBuilder does not have to grow. Null items
        // count as zero characters, and one separator is counted between each pair of items.
        foreach (var str in strArr)
        {
            if (str == null)
                continue;
            bytesCount = bytesCount + str.Length;
        }
        bytesCount = bytesCount + (strArr.Count - 1) * sperator.Length;

        // 创建连接的字符串
        var sb = new StringBuilder(bytesCount);
        string nextStr = null;
        if ((nextStr = strArr.ElementAt(0)) != null)
        {
            sb.Append(nextStr);
        }
        // The separator is written even around null items, so [a, null, b] joined with "," gives
        // "a,,b".
        for (int i = 1; i < strArr.Count; i++)
        {
            sb.Append(sperator);
            nextStr = strArr.ElementAt(i);
            if (nextStr != null)
            {
                sb.Append(nextStr);
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Writes two uppercase digits per byte, so {0x0F, 0xA0} gives "0FA0"; null gives an empty
    /// string.
    /// </summary>
    public static string ToHexString(byte[] bytes)
    {
        string hexString = string.Empty;
        if (bytes != null)
        {
            StringBuilder strB = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                strB.Append(bytes[i].ToString("X2"));
            }
            hexString = strB.ToString();
        }
        return hexString;
    }

    /// <summary>
    /// Returns the value of a hex digit in either case; any non-hex character yields 15 rather than
    /// an error.
    /// </summary>
    public static byte Convert2Digest(char c)
    {
        switch (c)
        {
            case '0':
                return 0;
            case '1':
                return 1;
            case '2':
                return 2;
            case '3':
                return 3;
            case '4':
                return 4;
            case '5':
                return 5;
            case '6':
                return 6;
            case '7':
                return 7;
            case '8':
                return 8;
            case '9':
                return 9;
            case 'A':
            case 'a':
                return 10;
            case 'B':
            case 'b':
                return 11;
            case 'C':
            case 'c':
                return 12;
            case 'D':
            case 'd':
                return 13;
            case 'E':
            case 'e':
                return 14;
            case 'F':
            case 'f':
                return 15;

            default:
                return 15;

        }
    }
    /// <summary>
    /// Null gives null and an odd length throws. "3f" gives (3 &lt;&lt; 4) | 15 = 63.
    /// </summary>
    public static byte[] FromHexString(string text)
    {
        if (text == null)
            return null;

        if (text.Length % 2 != 0)
        {
            throw new Exception(string.Format("Invalid hex string:{0}", text));
        }
        var bytes = new byte[text.Length / 2];
        for (var i = 0; i < text.Length; i += 2)
        {
            var l = Convert2Digest(text[i]);
            var r = Convert2Digest(text[i + 1]);
            bytes[i / 2] = (byte)(((l << 4) & 0xf0) | (r & 0xf));
        }
        return bytes;
    }

    /// <summary>
    /// One builder per thread, so callers on different threads never share it.
    /// </summary>
    [ThreadStatic]
    static StringBuilder formatStringBuilder;

    /// <summary>
    /// Each access clears and returns the same builder, so its contents must be used before the
    /// next access on that thread, including any access made while formatting.
    /// </summary>
    public static StringBuilder FormatStringBuilder
    {
        get
        {
            if (formatStringBuilder == null)
            {
                formatStringBuilder = new StringBuilder(100);
            }
            else
            {
                formatStringBuilder.Length = 0;
            }
            return formatStringBuilder;
        }
    }

    public static string FormatString(string format, params object[] args)
    {
        // With no arguments the format is returned untouched, so escaped braces such as {{ are not
        // unescaped.
        if (args == null || args.Length == 0)
            return format;

        var sb = FormatStringBuilder;
        sb.AppendFormat(format, args);
        return sb.ToString();
    }
}
