/// <summary>
/// Item compose price for one category and grade (GameDataManager.GetDtItemComponseInfo).
/// </summary>
[System.Serializable]
public class DTItemComposeInfo
{
	public int			_costValue;

	public int costValue
	{
		get			{ return Base64.SecureInt(_costValue); }
	}
}
