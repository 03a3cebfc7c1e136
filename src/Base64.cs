using System;
using System.Text;

/// <summary>
/// The in-memory encoding that table rows keep their values in: each Secure/Encode has its
/// decoding pair, and SecureInt is its own inverse.
/// </summary>
public static class Base64
{
	const int INT_KEY = 0x5A3C96E1;

	public static int SecureInt(int nValue)
	{
		return nValue ^ INT_KEY;
	}

	public static string SecureFloat(float fValue)
	{
		return Convert.ToBase64String(BitConverter.GetBytes(fValue));
	}

	/// <summary>
	/// An empty or missing value reads as 0.
	/// </summary>
	public static float GetSecureFloat(string strValue)
	{
		if (string.IsNullOrEmpty(strValue))
			return 0f;

		return BitConverter.ToSingle(Convert.FromBase64String(strValue), 0);
	}

	public static string Encode(string strValue)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(strValue ?? string.Empty));
	}

	public static string Decode(string strValue)
	{
		if (string.IsNullOrEmpty(strValue))
			return string.Empty;

		return Encoding.UTF8.GetString(Convert.FromBase64String(strValue));
	}
}
