/// <summary>
/// Helpers for the UI's numbers and text.
/// </summary>
public static partial class UtilityEx
{
	/// <summary>
	/// Thousands separated by commas (1234567 gives "1,234,567").
	/// </summary>
	public static string SetCountComma(this int nValue)
	{
		return nValue.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
	}

	public static string SetCountComma(this uint nValue)
	{
		return nValue.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
	}

	public static string SetCountComma(this long lValue)
	{
		return lValue.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A fraction keeps up to two places (1234.5 gives "1,234.5").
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

	/// <summary>
	/// Content that opens only on some days and hours: the contents day table has rows for it.
	/// </summary>
	public static bool IsTimeLimitContent(this the_nine_define.E_CONTENT_TYPE contentType)
	{
		return GameDataManager.GetClass().m_listDTContentsDayInfo.Exists(info => info.m_contentsType == contentType);
	}

	/// <summary>
	/// The top grade, which no grade-up goes past.
	/// </summary>
	public static bool IsFinalGrade(this the_nine_define.E_ITEM_GRADE grade)
	{
		return grade >= the_nine_define.E_ITEM_GRADE.MYTH;
	}
}
