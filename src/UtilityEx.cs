/// <summary>
/// Helpers for the UI's numbers and text.
/// </summary>
public static partial class UtilityEx
{
	/// <summary>
	/// Thousands separated by commas; a fraction keeps up to two places (1234.5 gives "1,234.5").
	/// </summary>
	public static string SetCountComma(this float fValue)
	{
		return fValue.ToString("#,##0.##", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// One decimal place, for rates shown as percentages (0.25 gives "0.3").
	/// </summary>
	public static string DecimalPointForUI(float fValue)
	{
		return fValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
	}
}
