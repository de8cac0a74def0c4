/*
 * Checks string helpers, time and number formatting with Chinese units and numerals, base-36 and
 * base-32 conversions, and FTree, a word tree that finds and masks listed words in text.
 */
using System;
using System.Collections.Generic;
using Mars.Core;
using Xunit;

public class TextUtilTests
{
    [Fact]
    public void StringUtilImplodesHexesAndFormats()
    {
        // Null elements join as empty text, a null separator joins with nothing, and an empty
        // array gives null rather than "".
        Assert.Equal("a,,c", new List<string> { "a", null, "c" }.ImplodeString(","));
        Assert.Equal("ab", new[] { "a", "b" }.ImplodeString(null));
        Assert.Null(new string[0].ImplodeString(","));
        Assert.Equal("00FF10", StringUtil.ToHexString(new byte[] { 0, 255, 16 }));
        Assert.Equal(new byte[] { 0, 255, 16 }, StringUtil.FromHexString("00ff10"));
        // An odd number of hex digits throws Exception itself, not a subclass, since Assert.Throws
        // checks the exact type.
        Assert.Throws<Exception>(() => StringUtil.FromHexString("abc"));
        Assert.Equal("1-x", StringUtil.FormatString("{0}-{1}", 1, "x"));
        // Without arguments, the format text comes back unchanged.
        Assert.Equal("{0}", StringUtil.FormatString("{0}"));
    }

    [Fact]
    public void UcsUtilFormatsTimesNumbersAndChineseNumerals()
    {
        Assert.Equal("00:59", UCSUtil.GetFormatTime(59));
        // Hours appear only from 3600 seconds on, and they are not wrapped: 360000 seconds shows
        // as 100 hours.
        Assert.Equal("01:01:01", UCSUtil.GetFormatTime(3661));
        Assert.Equal("100:00:00", UCSUtil.GetFormatTime(360000));
        Assert.Equal("9999", UCSUtil.GetFormatNumber(9999));
        // Above 9999, the number is scaled to 万 or 亿 units with two decimals, so 12345 gives 1.23.
        Assert.Equal("1.23万", UCSUtil.GetFormatNumber(12345));
        Assert.Equal("1.23亿", UCSUtil.GetFormatNumber(123456789));
        // G3 alone would print 1.23E+10; QFormat spells the three significant digits out as a
        // plain number.
        Assert.Equal("12300000000", UCSUtil.QFormat(12345678901d, "G3"));
        Assert.Equal("十二", UCSUtil.Convert2ChineseNumber(12));
        // 21 comes back as plain digits.
        Assert.Equal("21", UCSUtil.Convert2ChineseNumber(21));
        Assert.Equal("日", UCSUtil.Convert2ChineseWeekDesc(7));
        Assert.Equal("", UCSUtil.Convert2ChineseWeekDesc(0));
        Assert.Equal("两", UCSUtil.SingleNumToWord(2));
    }

    [Fact]
    public void Radix36UtilConvertsBothWays()
    {
        Assert.Equal("Z", Radix36Util.ConvertTo36(35));
        Assert.Equal("10", Radix36Util.ConvertTo36(36));
        Assert.Equal(123456789L, Radix36Util.ConvertTo10(Radix36Util.ConvertTo36(123456789)));
        // ConvertTo10 rejects lowercase, yet ChangeDec maps 'z' to 35.
        Assert.Throws<Exception>(() => Radix36Util.ConvertTo10("a"));
        Assert.Equal("32", Radix36Util.ConvertTo32(32));
        Assert.Equal(987654321L, Radix36Util.Convert32To10(Radix36Util.ConvertTo32(987654321)));
        Assert.Equal(35, Radix36Util.ChangeDec((byte)'z'));
    }
}

public class FTreeTests
{
    [Fact]
    public void ValidatesAndMasksTheLongestWords()
    {
        var tree = new FTree();
        // The empty word is inserted too; "hello" still validates, so it matches nothing.
        foreach (string w in new[] { "ab", "abc", "bad", "坏蛋", "" }) tree.InsertWord(w);

        Assert.True(tree.Validate("hello"));
        Assert.True(tree.Validate(null));
        Assert.False(tree.Validate("xxbadx"));
        // The longest word wins, so "abc" beats "ab" and leaves the d. In 坏坏蛋 the first 坏 starts
        // no word, so the match begins at the second.
        Assert.Equal("***d *** a 坏**", tree.Process("abcd bad a 坏坏蛋"));
        Assert.Equal("", tree.Process(null));
        int result = 0;
        // A match at the given index sets result to the matched length, here 3 for "abc"; no match
        // gives false and -1.
        Assert.True(tree.Process("abcd".ToCharArray(), 0, ref result));
        Assert.Equal(3, result);
        Assert.False(tree.Process("xa".ToCharArray(), 0, ref result));
        Assert.Equal(-1, result);
    }
}
