/*
 * Uses one shared Rijndael instance, set to a 256-bit key and block, CBC mode and zero padding, to
 * turn UTF-8 text into Base64 ciphertext and back. EncryptRJ256 and DecryptRJ256 read the static
 * szKey and szIv strings, so SetKey and SetIv must run before them. The FromKey variants take the
 * key and IV on each call and leave the statics untouched. Every cipher method returns null on
 * failure instead of throwing. SHA1_HASH and the Base64 helpers do not use the key state.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 암호화 클레스
/// utf8로 암호화 한다.
/// </summary>
public class Crypt
{
	/// 암호화 키
	public static string szKey = null;
	/// 암호화 IV
	public static string szIv = null;

	//=================================================================================================================
	// * 클래스 설명
	// 문자열 암호화 (AES Rijndael 알고리즘 사용)
	// Request.bin  파일을 RJ256 으로 암호화 할때는 파일의 Key 와 IV 값이 필요 합니다.
	// Response.bin  파일을 RJ256 으로 문호화 할때는 파일이 Key 와 IV 값이 필요 합니다.
	//=================================================================================================================

	// 클래스 생성자
	// 클래스생성시 초기 AES 암호화 클래스를 설정
	private static RijndaelManaged myRijndael = new RijndaelManaged
	{
		Padding = PaddingMode.Zeros ,
		Mode = CipherMode.CBC ,
		KeySize = 256 ,
		BlockSize = 256 ,
	} ;

	/// <summary>
	/// 암호화 키 설정
	/// </summary>
	/// <param name="key">암호화 키</param>
	public static void SetKey(string key)
	{
		// Only stores the string; its length is checked later, when a transform is built from it.
		Crypt.szKey = key;
	}

	/// <summary>
	/// 암호화 iv 설정
	/// </summary>
	/// <param name="iv">암호화 iv</param>
	public static void SetIv(string iv)
	{
		// Like SetKey, this takes effect on the next EncryptRJ256 or DecryptRJ256 call.
		Crypt.szIv = iv;
	}

	/// <summary>
	/// AES256 형태로 복호화 한다.
	/// </summary>
	/// <param name="prm_text_to_decrypt">복호화할 문자열.</param>
	/// <returns>return 복호화된 문자열 null반환시 에러</returns>
	public static string DecryptRJ256(string prm_text_to_decrypt)
	{
		try
		{
			string sEncryptedString = prm_text_to_decrypt;
			// The UTF-8 bytes of the key must number 16, 24 or 32; otherwise creating the
			// transform throws and the catch returns null. A null szKey also throws here.
			byte[] key = Encoding.UTF8.GetBytes(Crypt.szKey);
			// With BlockSize 256 the IV must be exactly 32 UTF-8 bytes, for example 32 ASCII
			// characters.
			byte[] IV = Encoding.UTF8.GetBytes(Crypt.szIv);
			// Create a decryptor to perform the stream transform.
			System.Security.Cryptography.ICryptoTransform desencrypt = myRijndael.CreateDecryptor(key, IV);
			// Input that is not valid Base64 throws FormatException here, and the catch below
			// turns it into null.
			byte[] encryptedData = Convert.FromBase64String(sEncryptedString);
			// Create the streams used for decryption.
			byte[] fromEncrypt = new byte[encryptedData.Length];
			//Create a MemoryStream that is going to contain the encrypted text.
			MemoryStream msDecrypt = new MemoryStream(encryptedData);
			CryptoStream csDecrypt = new CryptoStream(msDecrypt , desencrypt , CryptoStreamMode.Read);
			// A single Read fills a buffer as long as the ciphertext; the plaintext can never be
			// longer, so any bytes it leaves unfilled stay zero.
			csDecrypt.Read(fromEncrypt , 0 , fromEncrypt.Length);
			msDecrypt.Close();
			csDecrypt.Close();
			// Zero padding leaves zero bytes after the UTF-8 text; removing every \0 character
			// strips them from the decoded string.
			return Encoding.UTF8.GetString(fromEncrypt).Replace("\0" , string.Empty);
		} catch(Exception ex)
		{
			// Only the message is logged; the caller just sees null.
			Debug.Log(ex.Message);
		}
		return null;
	}

	/// <summary>
	/// AES256 형태로 암호화 한다.
	/// </summary>
	/// <param name="prm_text_to_encrypt">암호화할 문자열</param>
	/// <returns>return 암호화된 문자열 null 반환시 에러</returns>
	public static string EncryptRJ256(string prm_text_to_encrypt)
	{
		// Uses the same shared transform settings as DecryptRJ256, so its output decrypts there
		// under the same key and IV.
		try
		{
			// Declare the streams used
			// to encrypt to an in memory
			// array of bytes.
			string sToEncrypt = prm_text_to_encrypt;
			byte[] key = Encoding.UTF8.GetBytes(Crypt.szKey);
			byte[] IV = Encoding.UTF8.GetBytes(Crypt.szIv);
			// Create a encryptor to perform the stream transform.
			ICryptoTransform encryptor = myRijndael.CreateEncryptor(key , IV);
			// Create the streams used for encryption.
			// Declare the string used to hold
			// the encrypted text.
			MemoryStream msEncrypt = new MemoryStream();
			CryptoStream csEncrypt = new CryptoStream(msEncrypt , encryptor , CryptoStreamMode.Write);
			// "abc" gives 3 UTF-8 bytes, which are zero-padded to one 32-byte block; Base64 turns
			// that block into 44 characters.
			byte[] toEncrypt = Encoding.UTF8.GetBytes(sToEncrypt);
			// Write all data to the crypto stream and flush it.
			csEncrypt.Write(toEncrypt , 0 , toEncrypt.Length);
			// Pads and emits the last partial block; without it, input shorter than 32 bytes would
			// leave the MemoryStream empty.
			csEncrypt.FlushFinalBlock();
			// Get the encrypted array of bytes.
			byte[] encrypted = msEncrypt.ToArray();
			msEncrypt.Close();
			csEncrypt.Close();
			// Return the encrypted text in Base64.
			return Convert.ToBase64String(encrypted);
		} catch(Exception ex)
		{
		}
		// Reached only after an exception, which is discarded without logging.
		return null;
	}
	/// <summary>
	/// AES256 형태로 암호화 한다.
	/// </summary>
	/// <param name="prm_text_to_encrypt">암호화할 문자열</param>
	/// <param name="file_key">암호화 키</param>
	/// <param name="file_iv">암호화 iv</param>
	/// <returns>return 암호화된 문자열 null 반환시 에러</returns>
	public static string EncryptRJ256FromKey(string prm_text_to_encrypt , string file_key , string file_iv)
	{
		// Identical to EncryptRJ256 except that the key and IV come from the arguments, so a
		// caller can use its own key without changing szKey and szIv.
		try
		{
			// Declare the streams used
			// to encrypt to an in memory
			// array of bytes.
			string sToEncrypt = prm_text_to_encrypt;
			byte[] key = Encoding.UTF8.GetBytes(file_key);
			byte[] IV = Encoding.UTF8.GetBytes(file_iv);
			// Create a encryptor to perform the stream transform.
			ICryptoTransform encryptor = myRijndael.CreateEncryptor(key , IV);
			// Create the streams used for encryption.
			// Declare the string used to hold
			// the encrypted text.
			MemoryStream msEncrypt = new MemoryStream();
			CryptoStream csEncrypt = new CryptoStream(msEncrypt , encryptor , CryptoStreamMode.Write);
			byte[] toEncrypt = Encoding.UTF8.GetBytes(sToEncrypt);
			// Write all data to the crypto stream and flush it.
			csEncrypt.Write(toEncrypt , 0 , toEncrypt.Length);
			csEncrypt.FlushFinalBlock();
			// Get the encrypted array of bytes.
			byte[] encrypted = msEncrypt.ToArray();
			msEncrypt.Close();
			csEncrypt.Close();
			// Return the encrypted text in Base64.
			return Convert.ToBase64String(encrypted);
		} catch(Exception ex)
		{
		}
		return null;
	}

	/// <summary>
	/// AES256 형태로 복호화 한다.
	/// </summary>
	/// <param name="prm_text_to_decrypt">복호화할 문자열.</param>
	/// <returns>return 복호화된 문자열 null반환시 에러</returns>
	public static string DecryptRJ256FromKey(string prm_text_to_decrypt , string file_key , string file_iv)
	{
		// Counterpart of EncryptRJ256FromKey; unlike DecryptRJ256, it returns null without logging
		// the exception.
		try
		{
			string sEncryptedString = prm_text_to_decrypt;
			byte[] key = Encoding.UTF8.GetBytes(file_key);
			byte[] IV = Encoding.UTF8.GetBytes(file_iv);
			// Create a decryptor to perform the stream transform.
			System.Security.Cryptography.ICryptoTransform desencrypt = myRijndael.CreateDecryptor(key , IV);
			byte[] encryptedData = Convert.FromBase64String(sEncryptedString);
			// Create the streams used for decryption.
			byte[] fromEncrypt = new byte[encryptedData.Length];
			//Create a MemoryStream that is going to contain the encrypted text.
			MemoryStream msDecrypt = new MemoryStream(encryptedData);
			CryptoStream csDecrypt = new CryptoStream(msDecrypt , desencrypt , CryptoStreamMode.Read);
			csDecrypt.Read(fromEncrypt , 0 , fromEncrypt.Length);
			msDecrypt.Close();
			csDecrypt.Close();
			return Encoding.UTF8.GetString(fromEncrypt).Replace("\0" , string.Empty);
		} catch(Exception ex)
		{
		}
		return null;
	}



	/// <summary>
	/// SHA1 HAHS 값 생성
	/// </summary>
	/// <param name="str">원본 문자</param>
	/// <returns>해쉬값</returns>
	public static string SHA1_HASH(string str)
	{
		System.Text.UTF8Encoding enc = new UTF8Encoding();
		// A null str throws here, and this method has no catch.
		byte[] data = enc.GetBytes(str);
		System.Security.Cryptography.SHA1 sha1 = new SHA1CryptoServiceProvider();
		byte[] result = sha1.ComputeHash(data);
		StringBuilder sb = new StringBuilder();
		// Each of the 20 digest bytes becomes two lowercase hex digits, so 0x0a gives "0a" and the
		// result is always 40 characters.
		for(int i = 0 ; i < result.Length ; i++)
			sb.Append(result[i].ToString("x2"));

		return sb.ToString();
	}

	// * 함수설명 Base64로 Encode
	// 
	// * 입력값 :toEncode: 문자열
	// 
	// * 반환값 :변환된 문자열
	//==========================================================================================
	public static string EncodeTo64(string toEncode)
	{
		// Plain UTF-8 to Base64 with no key involved; null input throws.
		byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(toEncode);
		return System.Convert.ToBase64String(toEncodeAsBytes);
	}

	// * 함수설명 Base64 Decode
	// 
	// * 입력값 :인코딩된 문자열
	// 
	// * 반환값 :디코딩된 문자열
	//==========================================================================================
	public static string DecodeFrom64(string encodedData)
	{
		// Malformed Base64 throws FormatException out to the caller, unlike DecryptRJ256, which
		// returns null.
		byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
		return System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
	}
}
