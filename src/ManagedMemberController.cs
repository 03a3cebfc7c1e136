using UnityEngine;

/// <summary>
/// The guild management tab: changing the guild emblem through ChangeSymbolPopup.
/// </summary>
public class ManagedMemberController : MonoBehaviour
{
	public CButton m_btnChangeEmblem;
	public ChangeSymbolPopup m_changeSymbolPopup;

	public void Init()
	{
		if (m_changeSymbolPopup != null)
		{
			m_changeSymbolPopup.Init(OnChangeEmblem);
			m_changeSymbolPopup.gameObject.SetActive(false);
		}

		if (m_btnChangeEmblem != null)
			m_btnChangeEmblem.m_btnFun = OnBtnChangeEmblem;
	}

	void OnBtnChangeEmblem()
	{
		if (m_changeSymbolPopup != null)
			m_changeSymbolPopup.Show();
	}

	/// <summary>
	/// The popup has checked the price; the emblem id is sent as it is.
	/// </summary>
	void OnChangeEmblem(int nEmblem)
	{
		Singleton<IFunNetworkManager>.Instance.RequestChangeGuildEmblem(nEmblem, RecvChangeEmblem);
	}

	void RecvChangeEmblem(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		GuildSubsciberController subController = GetComponentInParent<GuildSubsciberController>();
		if (subController != null)
			subController.GetGuildInfo();
	}
}
