/// <summary>
/// Item compose price for one category and grade (GameDataManager.GetDtItemComponseInfo).
/// </summary>
[System.Serializable]
public class DTItemComposeInfo
{
	public the_nine_define.E_CATEGORY_TYPE	m_category;
	public the_nine_define.E_ITEM_GRADE		m_grade;
	public int			_costValue;

	public int costValue
	{
		get			{ return Base64.SecureInt(_costValue); }
	}
}
