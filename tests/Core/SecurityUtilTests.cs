/*
 * Round-trips SecurityUtil's mixed package, RSA, DES, MD5, digest and text encryption, plus
 * EncryptInt's tamper check. Every RSA test makes a fresh key pair, so nothing depends on stored
 * keys. MixedDecrypt without a key uses a built-in key that cannot match a key made here.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Mars.Core;
using Xunit;

public class SecurityUtilTests
{
    /// <summary>
    /// Makes a 1024-bit pair as XML strings; the private one includes the private parameters, the
    /// public one only the modulus and exponent.
    /// </summary>
    static void NewKey(out string privateKey, out string publicKey)
    {
        using (RSA rsa = RSA.Create(1024))
        {
            privateKey = rsa.ToXmlString(true);
            publicKey = rsa.ToXmlString(false);
        }
    }

    [Fact]
    public void MixedEncryptionGivesTheBytesBackAndChecksTheSignature()
    {
        string privateKey, publicKey;
        NewKey(out privateKey, out publicKey);
        byte[] source = Encoding.UTF8.GetBytes("hot-fix payload 补丁");

        // Packed with the private key; opening it with the matching public key returns the bytes
        // and sets the flag true.
        byte[] packed = SecurityUtil.MixedEncrypted(source, privateKey);
        bool flag;
        byte[] back = SecurityUtil.MixedDecrypt(packed, out flag, publicKey);
        bool defaultFlag;
        // The built-in key still yields the bytes, but the check fails because the package was
        // signed with another key.
        byte[] withDefault = SecurityUtil.MixedDecrypt(packed, out defaultFlag);

        Assert.Equal(source, back);
        Assert.True(flag);
        Assert.Equal(source, withDefault);
        Assert.False(defaultFlag);
        Assert.NotEqual(source, SecurityUtil.BinrEncrypt(source));
        // A short malformed buffer gives null and a false flag instead of throwing.
        Assert.Null(SecurityUtil.MixedDecrypt(new byte[] { 0, 0, 0, 9, 1, 2 }, out flag));
        Assert.False(flag);
    }

    [Fact]
    public void RsaEncryptsAndSignsInBothForms()
    {
        string privateKey, publicKey;
        NewKey(out privateKey, out publicKey);
        byte[] data = Encoding.UTF8.GetBytes("data");

        Assert.Equal(data, SecurityUtil.RSADecrypt(privateKey, SecurityUtil.RSAEncrypt(publicKey, data)));

        byte[] sign = SecurityUtil.RSASignatureFormatter(privateKey, data);
        Assert.True(SecurityUtil.RSASignatureDeformatter(publicKey, data, sign));
        // Changing one letter of the data fails the check.
        Assert.False(SecurityUtil.RSASignatureDeformatter(publicKey, Encoding.UTF8.GetBytes("date"), sign));

        // The Ex form carries data and signature in one array, so verification needs no separate
        // data argument.
        byte[] signedEx = SecurityUtil.RSASignatureFormatterEx(privateKey, data);
        Assert.True(SecurityUtil.RSASignatureDeformatterEx(publicKey, signedEx));
        // Flipping the low bit of the first byte must fail the check, and so must a two-byte array
        // and a null key, all without throwing.
        signedEx[0] ^= 1;
        Assert.False(SecurityUtil.RSASignatureDeformatterEx(publicKey, signedEx));
        Assert.False(SecurityUtil.RSASignatureDeformatterEx(publicKey, new byte[] { 1, 2 }));
        Assert.False(SecurityUtil.RSASignatureDeformatterEx(null, SecurityUtil.RSASignatureFormatterEx(privateKey, data)));
    }

    [Fact]
    public void DesMd5ChecksumsAndDigests()
    {
        Assert.Equal("秘密 text", SecurityUtil.DesDecrypt(SecurityUtil.DesEncrypt("秘密 text")));
        // Three bytes pad to one 8-byte DES block, shown as 16 uppercase hex digits.
        string hex = SecurityUtil.DesEncrypt("abc", "key12345", "iv", SecurityUtil.OutputStyle.Hex16Str);
        Assert.Matches("^[0-9A-F]{16}$", hex);
        Assert.Equal("abc", SecurityUtil.DesDecrypt(hex, "key12345", "iv", SecurityUtil.OutputStyle.Hex16Str));

        // The well-known MD5 of "abc", in uppercase hex.
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", SecurityUtil.Md5("abc"));
        // MakeCheckSum joins its arguments with '#' using each one's ToString, so true becomes
        // "True", and then hashes the result.
        Assert.Equal(SecurityUtil.Md5("1#a#True"), SecurityUtil.MakeCheckSum(1, "a", true));
        byte[] check = Encoding.ASCII.GetBytes("123456789");
        // This is the standard CRC-32 check value for "123456789". With offset 1 and length 8 a
        // different range is hashed, so the check fails.
        Assert.Equal(0xCBF43926u, SecurityUtil.CalculateDigest(check));
        Assert.True(SecurityUtil.VerifyDigest(0xCBF43926u, check));
        Assert.False(SecurityUtil.VerifyDigest(0xCBF43926u, check, 1, 8));

        byte[] text = SecurityUtil.TextEncrypt(check);
        Assert.True(SecurityUtil.IsEncrypted(text));
        Assert.Equal(check, SecurityUtil.TextUnencrypt(text));
        // Input that is not encrypted comes back as the same array, not a copy.
        Assert.Same(check, SecurityUtil.TextUnencrypt(check));
    }
}

public class EncryptIntTests
{
    [Fact]
    public void KeepsTheValueAndCatchesATamperedCopy()
    {
        // Implicit conversion and + keep the plain value readable as 150 through casts,
        // comparisons, ToString and hashing.
        EncryptInt gold = 100;
        gold = gold + 50;

        Assert.Equal(150, (int)gold);
        Assert.True(gold > 149 && gold <= new EncryptInt(150) && 151 > gold);
        Assert.Equal("150", gold.ToString());
        Assert.Contains(new EncryptInt(150), new HashSet<EncryptInt> { gold });

        object boxed = gold;
        // Overwrites the private check field on the boxed copy so that it no longer matches the
        // stored value.
        typeof(EncryptInt).GetField("check", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(boxed, 12345);
        string reported = null;
        EncryptInt.ValueCheckAbnormal = s => reported = s;
        try
        {
            // Reading the value then reports "checkValue" to ValueCheckAbnormal and throws; the
            // static callback is cleared afterwards.
            Assert.Throws<MemoryCheatException>(() => (int)(EncryptInt)boxed);
            Assert.Equal("checkValue", reported);
        }
        finally
        {
            EncryptInt.ValueCheckAbnormal = null;
        }
    }
}
