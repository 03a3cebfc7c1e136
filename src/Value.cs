using System.Globalization;

/// <summary>
/// Reads one table cell. The cell is trimmed in place; an empty or unreadable cell gives 0 (or
/// false, or an empty string). With bSecure the value comes back encoded through Base64, to be
/// read through the row's decoding property.
/// </summary>
public static class Value
{
	public static int GetInt(ref string strValue, bool bSecure = false)
	{
		strValue = strValue.Trim();
		int nValue;
		int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue);
		return bSecure ? Base64.SecureInt(nValue) : nValue;
	}

	public static long GetLong(ref string strValue)
	{
		strValue = strValue.Trim();
		long lValue;
		long.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out lValue);
		return lValue;
	}

	public static float GetFloat(ref string strValue)
	{
		strValue = strValue.Trim();
		float fValue;
		float.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue);
		return fValue;
	}

	/// <summary>
	/// "1" (any non-zero number) or "true" reads as true.
	/// </summary>
	public static bool GetBool(ref string strValue)
	{
		strValue = strValue.Trim();
		int nValue;
		if (int.TryParse(strValue, out nValue))
			return nValue != 0;

		return string.Compare(strValue, "true", true) == 0;
	}

	public static string GetString(ref string strValue, bool bSecure = false)
	{
		strValue = strValue.Trim();
		return bSecure ? Base64.Encode(strValue) : strValue;
	}
}
