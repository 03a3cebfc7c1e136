[System.Serializable]
public class DTClanGrade
{
	public int								_nGrade;				// : grade, 1 = the creation grade

	// Price of the grade (the first grade's is the clan creation price) and the money it is paid in.
	public the_nine_define.E_MONEY_TYPE		m_nMoneyType01;
	public int								_nCostValue01;

	public int nCostValue01
	{
		get			{ return Base64.SecureInt(_nCostValue01); }
	}
}
