/*
 * Byte-level encoding helpers: a fixed byte-substitution table derived from a privately seeded
 * shuffle, a tag-prefixed bitwise-NOT transform, MD5 digests and checksums, RSA encryption and
 * MD5-based PKCS#1 signatures, DES in ECB mode with PKCS7 padding, and a table-driven 32-bit CRC.
 * MixedEncrypted combines substitution and signing: it frames a 4-byte big-endian signature
 * length, the signature over the plaintext and the substituted bytes. MixedDecrypt reverses the
 * framing and substitution, then verifies the signature against the recovered bytes. Several RSA
 * and DES entry points fall back to the class's default key constants when no key is given.
 */
using System;
using System.Text;
using System.Security.Cryptography;

using System.IO;

namespace Mars.Core
{

public class SecurityUtil
{
	/// <summary>
	/// Default DES key and IV text for overloads that take none; GetKeys keeps only their first 8
	/// encoded bytes.
	/// </summary>
	public const string DEFAULT_KEY = "YOUR_DES_KEY";
	public const string DEFAULT_IV = "YOUR_DES_IV";

	/// <summary>
	/// XML key holding only Modulus and Exponent; used when a null key reaches RSAEncrypt, the
	/// signature verifiers or MixedDecrypt.
	/// </summary>
	public const string DEFAULT_RSA_PUBLIC_KEY = 
		"<RSAKeyValue><Modulus>nEYg2SBB6S2m92jVIjdF64GkAnyNr4ADFWl1rczSvjo+8c2LEDHJpaNYtRM+qTILSNyo09B4g+5VufBAEWtJml/N3xEcKwv4RQ01J0Zx9lmb7pLkY5gdniEAIVnXf5b9Hn4T0THQSK2UdslNm1ZHrLocfPDg0AdKMq1h5PuijDc=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

	/// <summary>
	/// The signature covers the plaintext, not the substituted bytes, so MixedDecrypt must undo the
	/// substitution before verifying; signing needs a key with private parameters.
	/// </summary>
	public static byte[] MixedEncrypted(byte[] source, string key){
		byte[] binrBytes = BinrEncrypt(source);
		byte[] sign = RSASignatureFormatter(key, source);
		
		byte[] ret = new byte[sign.Length + 4 + binrBytes.Length];
		// Big-endian length prefix: a 128-byte signature writes 00 00 00 80.
		ret[0] = (byte)(sign.Length >> 24);
		ret[1] = (byte)(sign.Length >> 16);
		ret[2] = (byte)(sign.Length >> 8);
		ret[3] = (byte)(sign.Length);
		Buffer.BlockCopy(sign, 0, ret, 4, sign.Length);
		Buffer.BlockCopy(binrBytes, 0, ret, 4 + sign.Length, binrBytes.Length);
		return ret;
	}

	/// <summary>
	/// flag is true only when the signature verifies, but the decoded bytes are returned either
	/// way, so callers must check flag before using them.
	/// </summary>
	public static byte[] MixedDecrypt(byte[] dest, out bool flag, string key = null){
		flag = false;

		if(key == null) key = DEFAULT_RSA_PUBLIC_KEY;
		uint size = (uint)((dest[0]) << 24 | (dest[1] & 0xff) << 16 | (dest[2] & 0xff) << 8 | (dest[3] & 0xff));
		// Rejects a prefix that leaves no payload: for a 20-byte input, size 16 gives 16 >= 16 and
		// returns null.
		if((uint)size >= dest.Length - 4){
			return null;		//长度错误
		}

		byte[] sign = new byte[size];
		Buffer.BlockCopy(dest, 4, sign, 0, sign.Length);

		int binrSize = dest.Length - 4 - sign.Length;
		if(binrSize <= 0){
			return null;
		}

		byte[] binrBytes = new byte[binrSize];
		Buffer.BlockCopy(dest, 4 + sign.Length, binrBytes, 0, binrSize);

		byte[] decryptBytes = BinrDecrypt(binrBytes);
		// Verifies the de-substituted bytes because those are what MixedEncrypted signed.
		if(RSASignatureDeformatter(key, decryptBytes, sign)){
			flag = true;
		}
		return decryptBytes;
	}

	/// <summary>
	/// Four-byte tag that TextEncrypt prepends and IsEncrypted looks for.
	/// </summary>
	static byte [] header = new byte[]{
		(byte)'E', (byte)'N', (byte)'C', (byte)'0'
	};

	public static bool IsEncrypted(byte[] rawBytes){
		// 小于文件头, 直接返回
		if(rawBytes == null || rawBytes.Length < header.Length) return false;
		// All four tag bytes must match; null or shorter input counts as untagged.
		bool ret = true;
		for(int i = 0; i < header.Length; ++ i){
			if(header[i] != rawBytes[i]){
				ret = false;
			}
		}
		return ret;
	}

	/// <summary>
	/// 加密一组字节数组
	/// </summary>
	/// <param name="unencryptBytes">未被处理的字节</param>
	/// <returns>处理后的字节（未处理字节为null时将返回null）</returns>
	public static byte [] TextEncrypt(byte [] unencryptBytes){
		if(unencryptBytes == null) return null;
		byte [] encryptBytes = new byte[unencryptBytes.Length + header.Length];
		System.Array.Copy(header, encryptBytes, header.Length);
		for(int i = 0; i < unencryptBytes.Length; ++ i){
			// Each byte is bitwise-inverted after the tag, e.g. 0x41 becomes 0xBE; output is 4
			// bytes longer than input.
			encryptBytes[i + header.Length] = (byte)~((byte)unencryptBytes[i]);
		}
		return encryptBytes;
	}

	/// <summary>
	/// 解密一组字节数组
	/// </summary>
	/// <param name="encryptBytes">被处理后的字节</param>
	/// <returns>未被处理的字节（未加密时原样返回）</returns>
	public static byte [] TextUnencrypt(byte [] encryptBytes){
		// Untagged input, including null, comes back as the same array; any input starting with
		// the tag is treated as transformed and inverted back.
		if(!IsEncrypted(encryptBytes)) return encryptBytes;

		byte [] unencryptBytes = new byte[encryptBytes.Length - header.Length];
		for(int i = 0; i < unencryptBytes.Length; ++ i){
			unencryptBytes[i] = (byte)~((byte)encryptBytes[i+header.Length]);
		}
		return unencryptBytes;
	}
	
	
	/// <summary>
	/// MD5 ByteArray簇
	/// </summary>
	public static string Md5(string input, Encoding encoding){
		byte[] bytes = null;
		byte[] md5Bytes = null;

		bytes = encoding.GetBytes(input);
		md5Bytes = Md5(bytes);

		StringBuilder sb = new StringBuilder();
		for(int i = 0; i < md5Bytes.Length; ++ i){
			// X2 writes two uppercase hex digits per byte, so MD5's 16 bytes become 32 characters.
			sb.Append(md5Bytes[i].ToString("X2"));
		}

		return sb.ToString();
	}
	public static string Md5(string input, string encodeType = "UTF-8"){
		Encoding e = Encoding.GetEncoding(encodeType);
		if(e == null) return string.Empty;
		return Md5(input, e);
	}
	
	public static byte[] Md5(byte[] inputByteArray){
		byte[] hashBytes = null;
		// Each call creates and disposes its own provider, so no hash state carries between calls.
		using(MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider()){
			hashBytes = md5.ComputeHash(inputByteArray);
		}
		return hashBytes;
	}

	public static byte[] Md5(byte[] inputByteArray, int offset, int count){
		byte[] hashBytes = null;
		using(MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider()){
			hashBytes = md5.ComputeHash(inputByteArray, offset, count);
		}
		return hashBytes;
	}

	public static string MakeCheckSum(params object[] args){
		StringBuilder builder = new StringBuilder();
		for(int i = 0; i < args.Length; i ++){
			// Arguments are joined with '#' before hashing, e.g. (1, "a", 2) hashes "1#a#2"; order
			// and count change the result.
			builder.Append(args[i]);
			if(i < args.Length - 1){
				builder.Append('#');
			}
		}

		
		return Md5(builder.ToString(), "UTF-8");
	}

	#region RSA

	public static byte[] RSAEncrypt(string key, byte[] bs){
		if(key == null) key = DEFAULT_RSA_PUBLIC_KEY;

		using(RSACryptoServiceProvider rsa = new RSACryptoServiceProvider()){
			rsa.FromXmlString(key);
			// false selects PKCS#1 v1.5 padding rather than OAEP.
			return  rsa.Encrypt(bs, false);
		}
	}

	/// <summary>
	/// No default key here: decryption needs an XML key with private parameters.
	/// </summary>
	public static byte[] RSADecrypt(string key, byte[] bs){
		using(RSACryptoServiceProvider rsa = new RSACryptoServiceProvider()){
			rsa.FromXmlString(key);
			return  rsa.Decrypt(bs, false);
		}
	}

	/// <summary>
	/// Signs the MD5 of source with PKCS#1; any failure, such as a key without private parameters,
	/// is logged and null is returned.
	/// </summary>
	public static byte[] RSASignatureFormatter(string key, byte[] source){
		try{
			byte[] hash = Md5(source);
			using(RSACryptoServiceProvider rsa = new RSACryptoServiceProvider()){
				rsa.FromXmlString(key);
				RSAPKCS1SignatureFormatter f = new RSAPKCS1SignatureFormatter(rsa);
				f.SetHashAlgorithm("MD5");
				return f.CreateSignature(hash);
			}
		}
		catch(Exception e){
			LogMgr.Instance.Exception(e);
			return null;
		}
	}

	/// <summary>
	/// Hashes source the same way as the formatter; any exception, including a malformed key or
	/// signature, yields false.
	/// </summary>
	public static bool RSASignatureDeformatter(string key, byte[] source, byte[] signature){
		try{

			if(key == null) key = DEFAULT_RSA_PUBLIC_KEY;
			byte[] hash = Md5(source);
			using(RSACryptoServiceProvider rsa = new RSACryptoServiceProvider()){
				rsa.FromXmlString(key);
				RSAPKCS1SignatureDeformatter f = new RSAPKCS1SignatureDeformatter(rsa); 
				f.SetHashAlgorithm("MD5");
				return f.VerifySignature(hash, signature);
			}

		}
		catch(Exception){
			return false;
		}
		
	}
	#endregion







	#region RSA EX 方案


	/// <summary>
	/// Appends instead of prefixing: source, signature, source length as 4 big-endian bytes, then
	/// the tag MZCC. A 10-byte source with a 128-byte signature gives 146 bytes, length bytes 00 00
	/// 00 0A at 138-141 and the tag at 142-145.
	/// </summary>
	public static byte[] RSASignatureFormatterEx(string key, byte[] source){
		try{
			byte[] hash = Md5(source);
			using(RSACryptoServiceProvider rsa = new RSACryptoServiceProvider()){
				rsa.FromXmlString(key);
				RSAPKCS1SignatureFormatter f = new RSAPKCS1SignatureFormatter(rsa);
				f.SetHashAlgorithm("MD5");
				byte[] signature = f.CreateSignature(hash);
				byte[] encryptBytes = new byte[source.Length + signature.Length + 8];
				Buffer.BlockCopy(source, 0, encryptBytes, 0, source.Length);
				Buffer.BlockCopy(signature, 0, encryptBytes, source.Length, signature.Length);
				encryptBytes[source.Length + signature.Length + 0
				             ] = (byte)(source.Length >>24);
				encryptBytes[source.Length + signature.Length + 1] = (byte)(source.Length >>16);
				encryptBytes[source.Length + signature.Length + 2] = (byte)(source.Length >>8);
				encryptBytes[source.Length + signature.Length + 3] = (byte)(source.Length);

				encryptBytes[source.Length + signature.Length + 4] = (byte)'M';
				encryptBytes[source.Length + signature.Length + 5] = (byte)'Z';
				encryptBytes[source.Length + signature.Length + 6] = (byte)'C';
				encryptBytes[source.Length + signature.Length + 7] = (byte)'C';

				return encryptBytes;
			}
		}
		catch(Exception e){
			LogMgr.Instance.Exception(e);
			return null;
		}
	}

	/// <summary>
	/// Checks the 8-byte trailer's tag, then treats the stored source length as the signature's
	/// start. The signature is everything from there up to the trailer, and only the bytes before
	/// it are hashed.
	/// </summary>
	public static bool RSASignatureDeformatterEx(string key, byte[] source){
		try{
			byte[] part = new byte[8];
			if(source.Length < part.Length){
				return false;
			}

			part[0] = source[source.Length - 8];
			part[1] = source[source.Length - 7];
			part[2] = source[source.Length - 6];
			part[3] = source[source.Length - 5];
			part[4] = source[source.Length - 4];
			part[5] = source[source.Length - 3];
			part[6] = source[source.Length - 2];
			part[7] = source[source.Length - 1];


			if(part[4] != (byte)'M' ||
			   part[5] != (byte)'Z' ||
			   part[6] != (byte)'C' ||
			   part[7] != (byte)'C'){
				return false;
			}


			uint signatureIndex = (uint)((part[0]) << 24 | (part[1] & 0xff) << 16 | (part[2] & 0xff) << 8 | (part[3] & 0xff));

			// A stored length beyond the trailer makes this size negative, which throws and is
			// caught as false.
			byte[] signature = new byte[source.Length - 8 - (long)signatureIndex];
			Array.Copy(source, (long)signatureIndex, signature, 0, source.Length - 8 - signatureIndex);


			if(key == null) key = DEFAULT_RSA_PUBLIC_KEY;
			byte[] hash = Md5(source, 0, (int)signatureIndex);
			using(RSACryptoServiceProvider rsa = new RSACryptoServiceProvider()){
				rsa.FromXmlString(key);
				RSAPKCS1SignatureDeformatter f = new RSAPKCS1SignatureDeformatter(rsa); 
				f.SetHashAlgorithm("MD5");
				return f.VerifySignature(hash, signature);
			}

		}
		catch(Exception){
			return false;
		}
		
	}
	#endregion





	








	#region DES

	/// <summary>
	/// DES加密
	/// </summary>
	/// <param name="inputByteArray">待加密字节数组</param>
	/// <param name="desKey">密钥</param>
	/// <param name="desIV">向量</param>
	/// <returns>加密后的字节数组</returns>
	public static byte[] DesEncrypt(byte[] inputByteArray, byte[] desKey, byte[] desIV){
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();

		byte[] retBytes = null;
		// ECB encrypts each 8-byte block independently and does not use desIV; PKCS7 adds 1 to 8
		// padding bytes, so 5 input bytes give 8 and 8 give 16.
		des.Mode = CipherMode.ECB;
		des.Padding = PaddingMode.PKCS7;

		using(MemoryStream ms = new MemoryStream())
		using(CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(desKey, desIV), CryptoStreamMode.Write)){
			cs.Write(inputByteArray, 0, inputByteArray.Length);
			// FlushFinalBlock writes the padded last block; reading ms before it would drop that
			// block.
			cs.FlushFinalBlock();
			retBytes = ms.ToArray();
		}

		return retBytes;
	}

	/// <summary>
	/// DES加密
	/// </summary>
	/// <param name="stringToEncrypt">待加密字符串</param>
	/// <param name="sKey">密钥</param>
	/// <param name="sIV">向量</param>
	/// <param name="encoding">字符编码</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>加密后的字符串</returns>
	public static string DesEncrypt(string stringToEncrypt, string sKey, string sIV,  Encoding encoding, OutputStyle outputStyle = OutputStyle.Base64){
		byte[] inputByteArray = encoding.GetBytes(stringToEncrypt);


		// Key and IV strings become 8-byte arrays through GetKeys, zero-padded or truncated.
		byte[] desKey = GetKeys(sKey, encoding);
		byte[] desIV = GetKeys(sIV, encoding);
		byte[] retBytes = DesEncrypt(inputByteArray, desKey, desIV);
		
		if(outputStyle == OutputStyle.Base64){
			return Convert.ToBase64String(retBytes);			
		}
		else{
			// BitConverter yields uppercase pairs like 0A-FF; removing dashes gives 0AFF, the form
			// HexStr2ByteArray reads back.
			return BitConverter.ToString(retBytes).Replace("-", string.Empty);
		}
	}

	/// <summary>
	/// DES加密
	/// </summary>
	/// <param name="stringToEncrypt">待加密字符串</param>
	/// <param name="sKey">密钥</param>
	/// <param name="sIV">向量</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>加密后的字符串</returns>
	public static string DesEncrypt(string stringToEncrypt, string sKey, string sIV,  OutputStyle outputStyle = OutputStyle.Base64){
		return DesEncrypt(stringToEncrypt, sKey, sIV, Encoding.UTF8, outputStyle);
	}

	/// <summary>
	/// DES加密
	/// </summary>
	/// <param name="stringToEncrypt">待加密字符串</param>
	/// <param name="key">密钥</param>
	/// <param name="encoding">字符编码</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>加密后的字符串</returns>
	public static string DesEncrypt(string stringToEncrypt, string key, Encoding encoding, OutputStyle outputStyle = OutputStyle.Base64){
		// The key string doubles as the IV.
		return DesEncrypt(stringToEncrypt, key, key, encoding,  outputStyle);
	}

	/// <summary>
	/// DES加密
	/// </summary>
	/// <param name="stringToEncrypt">待加密字符</param>
	/// <param name="key">密钥</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>加密后的字符串</returns>
	public static string DesEncrypt(string stringToEncrypt, string key, OutputStyle outputStyle = OutputStyle.Base64){
		return DesEncrypt(stringToEncrypt, key, Encoding.UTF8, outputStyle);
	}

	/// <summary>
	/// DES加密
	/// </summary>
	/// <param name="stringToEncrypt">待加密字符</param>
	/// <param name="encoding">字符编码</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>加密后的字符串</returns>
	public static string DesEncrypt(string stringToEncrypt,  Encoding encoding, OutputStyle outputStyle = OutputStyle.Base64){
		return DesEncrypt(stringToEncrypt, DEFAULT_KEY, DEFAULT_IV, encoding, outputStyle);
	}

	/// <summary>
	/// DES加密
	/// </summary>
	/// <param name="stringToEncrypt">待加密字符</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>加密后的字符串</returns>
	public static string DesEncrypt(string stringToEncrypt, OutputStyle outputStyle = OutputStyle.Base64){
		return DesEncrypt(stringToEncrypt, Encoding.UTF8, outputStyle);
	}

	/// <summary>
	/// DES解密
	/// </summary>
	/// <param name="strClipher">待解密字符串</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>解密后的字符串</returns>
	public static string DesDecrypt(string strClipher, OutputStyle outputStyle = OutputStyle.Base64){
		return DesDecrypt(strClipher, Encoding.UTF8, outputStyle);
	}

	/// <summary>
	/// DES解密
	/// </summary>
	/// <param name="strClipher">待解密字符串</param>
	/// <param name="encoding">字符编码</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>解密后的字符串</returns>
	public static string DesDecrypt(string strClipher, Encoding encoding, OutputStyle outputStyle = OutputStyle.Base64){
		return DesDecrypt(strClipher, DEFAULT_KEY, DEFAULT_IV, encoding, outputStyle);
	}

	/// <summary>
	/// DES解密
	/// </summary>
	/// <param name="strClipher">待解密字符串</param>
	/// <param name="key">密钥</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>解密后的字符串</returns>
	public static string DesDecrypt(string strClipher, string key,  OutputStyle outputStyle = OutputStyle.Base64){
		return DesDecrypt(strClipher, key, Encoding.UTF8, outputStyle);
	}

	/// <summary>
	/// DES解密
	/// </summary>
	/// <param name="strClipher">待解密字符串</param>
	/// <param name="key">密钥</param>
	/// <param name="encoding">字符编码</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>解密后的字符串</returns>
	public static string DesDecrypt(string strClipher, string key, Encoding encoding, OutputStyle outputStyle = OutputStyle.Base64){
		return DesDecrypt(strClipher, key, key,  encoding, outputStyle);
	}

	/// <summary>
	/// DES解密
	/// </summary>
	/// <param name="strClipher">待解密字符串</param>
	/// <param name="key">密钥</param>
	/// <param name="IV">向量</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>解密后的字符串</returns>
	public static string DesDecrypt(string strClipher, string key, string IV,  OutputStyle outputStyle = OutputStyle.Base64){
		return DesDecrypt(strClipher, key, IV, Encoding.UTF8, outputStyle);
	}

	/// <summary>
	/// DES解密
	/// </summary>
	/// <param name="strClipher">待解密字符串</param>
	/// <param name="key">密钥</param>
	/// <param name="IV">向量</param>
	/// <param name="encoding">字符编码</param>
	/// <param name="outputStyle">输出风格</param>
	/// <returns>解密后的字符串</returns>
	public static string DesDecrypt(string strClipher, string key, string IV,  Encoding encoding, OutputStyle outputStyle = OutputStyle.Base64){
		byte[] inputByteArray = null;
		byte[] retBytes = null;

		// A null encoding returns an empty string before any decoding.
		if(encoding == null){
			return string.Empty;
		}

		if(outputStyle == OutputStyle.Base64){
			// The input must be in the same outputStyle used when encrypting, or decoding throws
			// or yields wrong bytes.
			inputByteArray = Convert.FromBase64String(strClipher);
		}
		else{
			inputByteArray = HexStr2ByteArray(strClipher);
		}

		byte[] desKey = GetKeys(key, encoding);
		byte[] desIV = GetKeys(IV, encoding);
		retBytes = DesDecrypt(inputByteArray, desKey, desIV);
		return encoding.GetString(retBytes);
	}

	/// <summary>
	/// DES解密
	/// </summary>
	/// <param name="inputByteArray">待解密的字符数组</param>
	/// <param name="desKey">密钥</param>
	/// <param name="desIV">向量</param>
	/// <returns>解密后的字节数组</returns>
	public static byte[] DesDecrypt(byte[] inputByteArray, byte[] desKey, byte[] desIV){
		byte[] retBytes = null;
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.Mode = CipherMode.ECB;
		des.Padding = PaddingMode.PKCS7;

		using(MemoryStream ms = new MemoryStream())
		using(CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(desKey, desIV), CryptoStreamMode.Write)){
			cs.Write(inputByteArray, 0, inputByteArray.Length);
			cs.FlushFinalBlock();
			retBytes = ms.ToArray();
		}
		return retBytes;
	}

	/// <summary>
	/// Hex16Str 转化为 Byte Array
	/// </summary>
	/// <param name="str">Hex16Str字符串</param>
	/// <returns>生成的字节数组</returns>
	private static byte[] HexStr2ByteArray(string str){
		// Two hex digits per byte: "0AFF" gives {0x0A, 0xFF}; an odd-length string throws on its
		// last Substring.
		int size = str.Length;
		byte[] bytes = new byte[size/2];
		
		for(int i = 0; i < size; i+=2){
			bytes[i/2] = Convert.ToByte(str.Substring(i,2),16);
		}

		return bytes;
	}

	private static byte[] GetKeys(string key){
		return GetKeys(key, Encoding.UTF8);
	}

	/// <summary>
	/// Copies at most 8 encoded bytes into a zeroed 8-byte buffer: "abc" gives 61 62 63 00 00 00 00
	/// 00, and a 12-byte key keeps its first 8.
	/// </summary>
	private static byte[] GetKeys(string key, Encoding encoding){
		byte[] keys = new byte[8]; 
		byte[] bytes = encoding.GetBytes(key);
		Array.Copy(bytes, keys, Math.Min(keys.Length, bytes.Length));
		return keys;
	}
	#endregion


	public static byte[] BinrEncrypt(byte[] src){
		// The fixed seed rebuilds the same 256-entry permutation on every call, which lets
		// BinrDecrypt invert it; changing the seed or BinrRandom makes earlier output unreadable.
		BinrRandom random = new BinrRandom(2060298631);
		int[] dict = random.SelectNFromM(256, 256);
		int[] dictInvert = new int[dict.Length];
		for(int i = 0; i < dict.Length; i ++){
			dictInvert[dict[i]] = i;
		}

		
		byte[] nb = new byte[src.Length];
		
		for(int i = 0; i < src.Length; ++ i){
			// Byte value v becomes dict[v]; output length equals input length.
			nb[i] = (byte)dict[((int)src[i])];
		}

		return nb;
	}


	public static byte[] BinrDecrypt(byte[] src){
		BinrRandom random = new BinrRandom(2060298631);
		int[] dict = random.SelectNFromM(256, 256);
		int[] dictInvert = new int[dict.Length];
		// dictInvert[dict[i]] = i makes dictInvert the inverse permutation, so dictInvert[dict[v]]
		// returns v.
		for(int i = 0; i < dict.Length; i ++){
			dictInvert[dict[i]] = i;
		}


		byte[] nb = new byte[src.Length];
		
		for(int i = 0; i < src.Length; ++ i){
			nb[i] = (byte)dictInvert[((int)src[i])];
		}

		return nb;
	}
	/// <summary>
	/// Incremental table-driven 32-bit CRC: the state starts at 0xFFFFFFFF, each byte updates it
	/// through Table, and GetDigest XORs the state with 0xFFFFFFFF. Call Init before reusing an
	/// instance for new data.
	/// </summary>
	public class Alder32
	{
		private uint _value = 0xFFFFFFFF;
		public static readonly uint[] Table;

		static Alder32()
		{
			// Builds the 256-entry lookup once per process by running each byte value through 8
			// shift-and-XOR steps.
			Table = new uint[256];
			for (uint i = 0; i < 256; i++)
			{
				uint r = i;
				for (int j = 0; j < 8; j++)
					if ((r & 1) != 0)
						r = (r >> 1) ^ 0xEDB88320;
					else
						r >>= 1;
				Table[i] = r;
			}
		}

		public void Init()
		{
			_value = 0xFFFFFFFF;
		}

		public void UpdateByte(byte b)
		{
			// The low byte of the state XOR the input byte selects the table entry, which is XORed
			// with the state shifted right by 8.
			_value = Table[(byte)(_value) ^ b] ^ (_value >> 8);
		}

		public void Update(byte[] data, uint offset, uint size)
		{
			// Covers data[offset] to data[offset + size - 1]; a range past the array end throws.
			for (uint i = 0; i < size; i++)
				_value = Table[(byte)(_value) ^ data[(int)(offset + i)]] ^ (_value >> 8);
		}

		public uint GetDigest()
		{
			return _value ^ 0xFFFFFFFF;
		}
	}

	public static uint CalculateDigest(byte[] data)
	{
		return CalculateDigest(data, 0, (uint)data.Length);
	}

	public static uint CalculateDigest(byte[] data, uint offset, uint size)
	{
		// A fresh instance per call keeps separate buffers' digests independent.
		Alder32 crc = new Alder32();
		crc.Update(data, offset, size);
		return crc.GetDigest();
	}
	public static bool VerifyDigest(uint digest, byte[] data)
	{
		return VerifyDigest(digest, data, 0, (uint)data.Length);
	}
	public static bool VerifyDigest(uint digest, byte[] data, uint offset, uint size)
	{
		// True only when the recomputed CRC over the same range equals digest.
		return CalculateDigest(data, offset, size) == digest;
	}

	/// <summary>
	/// Chooses Base64 or dash-free hex text for DES string input and output.
	/// </summary>
	public enum OutputStyle{ Base64, Hex16Str };

	/// <summary>
	/// Same 48-bit generator as RandomEx but private, unlocked and separately stateful, so the
	/// substitution table never depends on RandomEx.Instance or on thread timing.
	/// </summary>
	private class BinrRandom
	{
		private long seed;
		
		private const long multiplier = 0x5DEECE66DL;
		private const long addend = 0xBL;
		private const long mask = (1L << 48) - 1;

		public BinrRandom(int seed){
			SetSeed(seed);
		}
		
		private void SetSeed(long seed){
			this.seed = (seed ^ multiplier) & mask;
		}
		
		private int Next(int numBits){
			seed = (seed * multiplier + addend) & mask;
			return (int)((seed >> (48 - numBits)) & 0xffffffff);
		}

		internal int Next(){
			int r = Next(32);
			return r == int.MinValue ? 0 : System.Math.Abs(r);
		}
		
		/// <summary>
		/// No zero guard; SelectNFromM only passes M - i, which stays positive inside its loop.
		/// </summary>
		private int Random(int N){
			return Next() % N;
		}
		/// <summary>
		/// Same partial shuffle as RandomEx.SelectNFromM; with M = N = 256 it yields a full
		/// permutation of byte values.
		/// </summary>
		public int[] SelectNFromM(int M, int N){
			if(M < N || M > 0xffff || N > 0xffff){
				throw new System.ArgumentException("M >= N && M <= 0xFFFF && N < 0xFFFF");
			}
			
			int [] poolSet = new int[M];
			int [] picks = new int[N];
			
			for(int i = 0; i < M; i ++){
				poolSet[i] = i;
			}
			
			for(int i = 0; i < N; i ++){
				int r = Random(M - i);
				picks[i] = poolSet[r + i];
				
				int t;
				t = poolSet[i];
				poolSet[i] = poolSet[r + i];
				poolSet[r + i] = t;
			}
			
			return picks;
		}
	}


}

}
