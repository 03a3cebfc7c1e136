/*
 * Connects the game to the Gamebase SDK and to an Android Java plugin, and holds the server lists
 * used at login. OnCloudToastInitialize initializes Gamebase, checks that the launching status is
 * playable, then logs in with the last provider or "google". A successful login moves
 * TitleSceneUIManager to CHECK_SEVER_HEALTH. Purchases go through RequestPurchase, then
 * RequestItemListOfNotConsumed, which sends each receipt to IFunNetworkManager. RequestServerList
 * leads to a coroutine that downloads the server-list JSON into m_listSeverListInfo, and
 * GetSelectServerInfo then picks one entry and writes its id back to the local user info. Android
 * plugin calls are skipped while the static m_plugins is null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Toast.Gamebase;
using Toast.Gamebase.GamebaseResponse.Auth;
using Toast.Gamebase.GamebaseResponse.Launching;
using Toast.Gamebase.GamebaseResponse.Push;
using Toast.Gamebase.GamebaseResponse.Purchase;

public partial class NativePlatformManager : MonoBehaviour
{
	//-----------------------------------------------
	// Cloud Define
	//-----------------------------------------------
	private string m_CloudUserCode = string.Empty;
	//-----------------------------------------------

	public const string GOOGLE_ACHIEVEMENT_1 = "ACHIEVEMENT_ID_1";
	public const string GOOGLE_ACHIEVEMENT_2 = "ACHIEVEMENT_ID_2";
	public const string GOOGLE_ACHIEVEMENT_3 = "ACHIEVEMENT_ID_3";
	public const string GOOGLE_ACHIEVEMENT_4 = "ACHIEVEMENT_ID_4";
	public const string GOOGLE_ACHIEVEMENT_5 = "ACHIEVEMENT_ID_5";
	public const string GOOGLE_ACHIEVEMENT_6 = "ACHIEVEMENT_ID_6";

	/// <summary>
	/// Filled only by DownLoadServerListJson and read by the selection methods below. It is emptied
	/// before each download starts, so lookups made during a download see an empty list.
	/// </summary>
	public List<ServerListInfo> m_listSeverListInfo = new List<ServerListInfo>();
	/// <summary>
	/// Rebuilt from a JSON string by MakeChattingSeverListInfo and matched against the current
	/// server id by GetSelectChattingServerAddr and GetSelectChattingServerPort.
	/// </summary>
	public List<ChattingServerListInfo> m_listChattingSeverListInfo = new List<ChattingServerListInfo>();

	/// <summary>
	/// Mirrors the pushEnabled flag from the last successful QueryPush. The two ad-agreement flags
	/// below are updated at the same time.
	/// </summary>
	public bool bPushEnable = false;
	private bool bAdAgreement = false;
	private bool bAdAgreementNight = false;

	/// <summary>
	/// When false, MakeSeverListInfo discards any buffer it is given and always downloads the list.
	/// </summary>
	public bool m_bUseServerList = false;

	private List<ServerListInfo> listSeverListInfoTemp = new List<ServerListInfo>();

	private Dictionary<int, TrackingCodeInfo> m_dicTrackingCodeInfo = new Dictionary<int, TrackingCodeInfo>();

	public string m_strServerIDForDevServer1 = "10001";
	public string m_strServerIDForDevServer2 = "10002";
	public string m_strServerIDForDevServerPlan = "10003";
	public string m_strServerIDForDev = "10000";
	public string m_strServerIDForQA = "999";
	public string m_strServerIDForStaging_1 = "998";
	public string m_strServerIDForReview = "997";
	public string m_strServerIDForStaging_2 = "996";

	public string m_strPlatformPrivateKey = string.Empty;
	public string m_strPlatformUserName = string.Empty;

	public E_MARKET_TYPE m_marketType = E_MARKET_TYPE.GOOGLE_MARKET;

	[DllImport ("__Internal")]
	private static extern int _ResolveIPv4Address (string ipv4, System.Text.StringBuilder buffer, int bufferSize);

	/// <summary>
	/// Static, so all instances share it. Every plugin call in this class first checks that it is
	/// not null.
	/// </summary>
	private static AndroidJavaObject m_plugins = null;

	public NativePlatformManager()
	{
	}

	private static NativePlatformManager s_instance = null;

	/// <summary>
	/// Holds the last value returned by CheckLogin. Where no plugin call runs, CheckLogin returns
	/// the value stored here.
	/// </summary>
	public int m_nCheckResult = 0;

	//-------------------------------------------------------------
	// gamebase
	//-------------------------------------------------------------
	public string GetSDKVersion()
	{
		return Gamebase.GetSDKVersion();
	}

	public string GetUserID()
	{
		return Gamebase.GetUserID();
	}

	public string GetAccessToken()
	{
		return Gamebase.GetAccessToken();
	}

	public string GetLastLoggedInProvider()
	{
		return Gamebase.GetLastLoggedInProvider();
	}

	public string GetLanguageCode()
	{
		return Gamebase.GetLanguageCode();
	}

	public string GetCarrierCode()
	{
		return Gamebase.GetCarrierCode();
	}

	public string GetCarrierName()
	{
		return Gamebase.GetCarrierName();
	}

	public string GetCountryCode()
	{
		return Gamebase.GetCountryCode();
	}

	public string GetCountryCodeOfUSIM()
	{
		return Gamebase.GetCountryCodeOfUSIM();
	}

	public string GetCountryCodeOfDevice()
	{
		return Gamebase.GetCountryCodeOfDevice();
	}

	public int GetStoreCodes()
	{
		int nStoreCode = 0;
		// Maps the Gamebase store code to the integer the game server expects. "GG" gives 0 and
		// "AS" gives 1; any other code also gives 0.
		string storeCode = Gamebase.Purchase.GetStoreCode();

		if(storeCode == "GG")
			nStoreCode = 0;
		else if(storeCode == "AS")
			nStoreCode = 1;

		return nStoreCode;
	}

	public void RequestItemListPurchasable()
	{
		// On success a non-null list is received, but the items are not stored or passed on here.
		Gamebase.Purchase.RequestItemListPurchasable((List<PurchasableItem> purchasableItemList, GamebaseError error) => {
			if( Gamebase.IsSuccess(error) == true ) {
				if( purchasableItemList != null ) {
				}
			} else {
			}
			
		});
	}

	public void RequestPurchase(string szProductID)
	{
		// Convert.ToInt64 throws on a non-numeric or out-of-range id, and a null string yields 0.
		// Either way the exception surfaces here, before any SDK call is made.
		long nProductID = System.Convert.ToInt64(szProductID);

		Gamebase.Purchase.RequestPurchase(nProductID, (PurchasableReceipt purchaseProductReceipt, GamebaseError error) => {
			if( Gamebase.IsSuccess(error) ) {
				// A successful purchase is not granted here. The unconsumed-receipt query that
				// follows sends it to the game server.
				RequestItemListOfNotConsumed();
			} else if(error.code == 4002) {
			} else {
			}
		});
	}

	public void RequestItemListOfNotConsumed()
	{
		Gamebase.Purchase.RequestItemListOfNotConsumed((List<PurchasableReceipt> purchasableReceiptList, GamebaseError error) => {
			if( Gamebase.IsSuccess(error) == true ) {
				// Each receipt still marked as not consumed is forwarded with its payment
				// sequence, item sequence and purchase token. The store code is computed once,
				// before the loop, and reused for every receipt.
				if( purchasableReceiptList.Count > 0 ) {

					int nStoreCodes = GetStoreCodes();

					for(int i = 0; i < purchasableReceiptList.Count; i++)
					{
						PurchasableReceipt purchaseProduct = purchasableReceiptList[i];
						Singleton<IFunNetworkManager>.Instance.RequestInAppPurchase(purchaseProduct.paymentSeq, 
						                                                    		purchaseProduct.itemSeq, 
						                                                    		purchaseProduct.purchaseToken, 
						                                                    		nStoreCodes);
					}
				}
			} else {
			}
		});
	}

	public void RequestRetryTransaction()
	{
		Gamebase.Purchase.RequestRetryTransaction((PurchasableRetryTransactionResult purchasableRetryTransactionResult, GamebaseError error) => {
			if( Gamebase.IsSuccess(error) ) {
				// Only receipts in failList are sent to the game server again; successful retries
				// need no further step here.
				if(purchasableRetryTransactionResult.failList.Count > 0) {
					int nStoreCodes = GetStoreCodes();
					
					for(int i = 0; i < purchasableRetryTransactionResult.failList.Count; i++)
					{
						PurchasableReceipt purchaseProduct = purchasableRetryTransactionResult.failList[i];
						Singleton<IFunNetworkManager>.Instance.RequestInAppPurchase(purchaseProduct.paymentSeq, 
						                                                            purchaseProduct.itemSeq, 
						                                                            purchaseProduct.purchaseToken, 
						                                                            nStoreCodes);
					}
				} else {
				}
			} else {
			}
		});
	}

	public void OnCloudToastInitialize()
	{
		//-------------------------------------
		// Initialize
		//-------------------------------------
		Gamebase.Util.ShowToast("Initialize Start", 3);

		// Login starts only after initialization succeeds and the status is in the 2xx range.
		// Status 300 gets its own toast, and any other status shows its code. An SDK error opens a
		// retry popup that calls this method again.
		Gamebase.Initialize((LaunchingInfo launchingInfo, GamebaseError error) => {
			if (Gamebase.IsSuccess(error)) {

				if(IsPlayable(launchingInfo.launching.status.code))
				{
					//-------------------------------------
					// Login
					//-------------------------------------
					if(Gamebase.GetLastLoggedInProvider() != string.Empty)
					{
						LoginForLastLoggedInProvider();
					}
					else
					{
						Login("google");
					}
					
					Gamebase.Util.ShowToast("Initialize Success! Playable!", 3);
				}
				else if(launchingInfo.launching.status.code == 300)
				{
					Gamebase.Util.ShowToast("Initialize Fail", 3);
				}
				else
				{
					Gamebase.Util.ShowToast(string.Format("Initialize failed. status is {0}", launchingInfo.launching.status.code), 3);
				}
			} else {
				ShowRetryPopup(string.Format("Initialize failed. error is {0}", error), OnCloudToastInitialize);
			}
		});
	}
	
	// 이 값이 true면 게임을 시작할 수 있습니다.
	// ------------------------------------------
	// 2xx : enum 으로 관리하지 말고 200 <= status < 300 으로 체크합니다.
	// ------------------------------------------
	private bool IsPlayable(int status)
	{
		// Example: 200 and 299 return true, while 300 and 199 return false.
		if(200 <= status && status < 300)
		{
			return true;
		}
		return false;
	}
	
	private void ShowRetryPopup(string msg, Action retry)
	{
		// Pressing OK ignores the popup's bool and runs retry. If no OKPopup can be obtained, only
		// a toast is shown and retry is never called.
		OKPopup okPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
		if(okPopup != null)
		{
			okPopup.Show((bool b)=>{ retry(); }, GameDataManager.GetClass().GetStaticText(30000921), msg, string.Empty);
		}
		else
		{
			Gamebase.Util.ShowToast(msg, 3);
		}
	}

	private void LoginForLastLoggedInProvider()
	{
		// On success this advances to CHECK_SEVER_HEALTH like Login, but it does not store the
		// user id in m_CloudUserCode. On failure it falls back to a fresh "google" login.
		Gamebase.LoginForLastLoggedInProvider((AuthToken authToken, GamebaseError error) => {
			if( Gamebase.IsSuccess(error) ) {

				PerftestManager.SetId(authToken.member.userId);
				PerftestManager.B(0);
				
				TitleSceneUIManager.GetClass().SetLoginStep(E_LOGIN_STEP.CHECK_SEVER_HEALTH);
			} else {
				Login("google");
				Gamebase.Util.ShowToast(string.Format("Error Messega :{0}\nError Code: {1}", error.message, error.code), 3);
			}
		});
	}

	private void Login(string providerName)
	{
		// A successful login stores the user id in m_CloudUserCode and reports it to
		// PerftestManager before advancing the login step. The retry closure captures
		// providerName, so a retry uses the same provider.
		Gamebase.Login(providerName, (AuthToken authToken, GamebaseError error) => {
			if( Gamebase.IsSuccess(error) ) {
				string strCloudUserCode = authToken.member.userId;
				m_CloudUserCode = strCloudUserCode;
				
				PerftestManager.SetId(m_CloudUserCode);
				PerftestManager.B(0);
				
				// 성공
				Gamebase.Util.ShowToast(string.Format("Login Success! \nuserId : {0}", authToken.member.userId), 3);

				TitleSceneUIManager.GetClass().SetLoginStep(E_LOGIN_STEP.CHECK_SEVER_HEALTH);
			} else {
				//실패
				ShowRetryPopup(string.Format("Login failed. error is {0}", error), () => { Login(providerName); });
			}
		});
	}

	public void ToastLogout()
	{
		Gamebase.Logout((GamebaseError error) => {
			if( Gamebase.IsSuccess(error) ) {
				Gamebase.Util.ShowToast("Logout succeeded.", 3);
			} else {
			} 
		});
	}

	public void ToastWithdraw()
	{
		Gamebase.Withdraw((GamebaseError error) => {
			if( Gamebase.IsSuccess(error) ) {
				Gamebase.Util.ShowToast("Withdraw succeeded.", 3);
			} else {
			}
		});
	}

	public void OnGetPushSetting(Action<bool> endCallback)
	{
		// Copies the three server-side push flags into the fields, then updates the options screen
		// if it exists. endCallback is not invoked by the code here.
		Gamebase.Push.QueryPush((PushConfiguration pushAdvertisements, GamebaseError error) => {
			if( Gamebase.IsSuccess(error) ) {
				bPushEnable = pushAdvertisements.pushEnabled;
				bAdAgreement = pushAdvertisements.adAgreement;
				bAdAgreementNight = pushAdvertisements.adAgreementNight;

				if(GameOptionController.GetClass() != null)
				{
					GameOptionController.GetClass().PushSetting(bPushEnable);
				}

				Gamebase.Util.ShowToast(string.Format("QueryPush Success"), 3);
			} else {
				Gamebase.Util.ShowToast(string.Format("QueryPush failed. error is {0}", error), 3);
			}
		});
	}

	public void DefaulRegisterPush()
	{
		// All three flags are true: push is on, and so are daytime and night ad agreement.
		RegisterPush(true, true, true);
	}

	public void SetPushRegister(bool b)
	{
		// One switch drives all three flags, so push and both ad agreements are always turned on
		// or off together.
		RegisterPush(b, b, b);
	}

	private void RegisterPush(bool pushEnabled, bool adAgreement, bool adAgreementNight)
	{

		// Uses the request-side PushConfiguration type, which is a different type from the
		// response type read in OnGetPushSetting.
		Toast.Gamebase.GamebaseRequest.Push.PushConfiguration push = new Toast.Gamebase.GamebaseRequest.Push.PushConfiguration();

		push.pushEnabled = pushEnabled;
		push.adAgreement = adAgreement;
		push.adAgreementNight = adAgreementNight;
		
		Gamebase.Push.RegisterPush(push, (GamebaseError error) => {

			if( Gamebase.IsSuccess(error) ) {
				
				// After a successful registration the settings are queried again, so the cached
				// flags reflect what the server stored. The title scene then moves on to
				// CONNECT_GAMESEVER.
				OnGetPushSetting(null);

				if(TitleSceneUIManager.GetClass() != null)
				{
					TitleSceneUIManager.GetClass().SetLoginStep(E_LOGIN_STEP.CONNECT_GAMESEVER);
				}
				
			} else {
			}
		});
	}

	public void MakeSeverListInfo(string strBuffer)
	{

		// Example: with m_bUseServerList false, a buffer "abc" becomes empty and a download
		// starts. With it true and "abc", neither branch runs and nothing happens.
		if(!m_bUseServerList)
			strBuffer = string.Empty;

		if(strBuffer.Length == 0)
		{
			StartCoroutine(DownLoadServerListJson());

			return;
		}
	}

	private IEnumerator DownLoadServerListJson()
	{
		for(int i = 0; i < m_listSeverListInfo.Count; i++)
		{
			m_listSeverListInfo[i] = null;
		}
		m_listSeverListInfo.Clear();

		// No separator is added after GetCDNAddress, so the base URL must already end with one.
		// The chat version from GatewayManager picks the folder the list is read from.
		string url = GetCDNAddress() + "ServerList/" + GatewayManager.GetClass().m_strChatVersion + "/NewServerList.json";
		WWW serverjson = new WWW (url);
		// The coroutine yields until the WWW request finishes. A null error means serverjson.text
		// holds the response body.
		yield return serverjson;

		if(serverjson.error == null)
		{
			SimpleJSON.JSONNode jsonBuffer = SimpleJSON.JSON.Parse(serverjson.text);

			// The root is expected to be a JSON array of objects. String fields are cast directly,
			// while role, status and best are read with AsInt.
			for(int i = 0; i < jsonBuffer.Count; i++)
			{
				ServerListInfo info = new ServerListInfo();
				
				info.m_strSeverID = (string)jsonBuffer[i]["id"];
				info.m_strSeverIDForUI = (string)jsonBuffer[i]["server"];
				info.m_strZoneID = (string)jsonBuffer[i]["zoneid"];
				info.m_strName = (string)jsonBuffer[i]["name"];
				info.m_strAddr = (string)jsonBuffer[i]["addr"];
				info.m_strPort = (string)jsonBuffer[i]["port"];
				info.m_nRole = jsonBuffer[i]["role"].AsInt;
				info.m_strVer = (string)jsonBuffer[i]["vers"];
				info.m_strMd5 = (string)jsonBuffer[i]["md5"];
				info.m_nStatus = jsonBuffer[i]["status"].AsInt;
				info.m_nBest = jsonBuffer[i]["best"].AsInt;
				info.m_strInfo = (string)jsonBuffer[i]["info"];
				info.m_strUserData = (string)jsonBuffer[i]["userdata"];
				
				m_listSeverListInfo.Add(info);
			}

			// The title scene is told the list is ready only after every entry has been added.
			TitleSceneUIManager.GetClass().CompleteMakeServerList();
		}
		else
		{
			// The retry starts a new coroutine, which clears the list again before downloading.
			ShowRetryPopup(string.Format("Server list download failed. error is {0}", serverjson.error), () => { StartCoroutine(DownLoadServerListJson()); });
		}
	}

	public void MakeChattingSeverListInfo(string strBuffer)
	{
		m_listChattingSeverListInfo.Clear();

		// An empty buffer leaves the list empty and does not advance the login step. A null buffer
		// throws at the Length check.
		if(strBuffer.Length == 0)
		{
			return;
		}

		SimpleJSON.JSONNode jsonBuffer = SimpleJSON.JSON.Parse(strBuffer);
		
		for (int i = 0; i < jsonBuffer.Count; i++)
		{
			ChattingServerListInfo info = new ChattingServerListInfo();

			info.m_strSeverID = (string)jsonBuffer[i]["id"];
			info.m_strAddr = (string)jsonBuffer[i]["addr"];
			// int.Parse throws if the port is missing or not numeric, which also stops the step
			// change below.
			info.m_nPort = int.Parse((string)jsonBuffer[i]["port"]);
			
			m_listChattingSeverListInfo.Add(info);
		}

		// The login moves on to CLOUD_LOGIN only after all chatting entries have parsed.
		TitleSceneUIManager.GetClass().SetLoginStep(E_LOGIN_STEP.CLOUD_LOGIN);
	}

	public ServerListInfo GetSelectServerInfo()
	{
		// Candidates are tried in priority order: the saved server id, then the first entry with
		// role 1, then the first with best 1, then the first entry in the list. Example: saved id
		// absent, entry A has role 0 and best 1, entry B has role 1 and best 0, so B is chosen
		// because role is checked before best. The chosen id is written back to the local user
		// info, and null is returned only when the list is empty.
		string strNowServerID = MainGameManager.GetClass().m_nineLocalUserInfo.m_strServerID;

		for(int i = 0; i < m_listSeverListInfo.Count; i++)
		{
			if(m_listSeverListInfo[i].m_strSeverID.CompareTo(strNowServerID) == 0)
			{
				MainGameManager.GetClass().m_nineLocalUserInfo.m_strServerID = m_listSeverListInfo[i].m_strSeverID;

				return m_listSeverListInfo[i];
			}
		}

		for(int i = 0; i < m_listSeverListInfo.Count; i++)
		{
			if(m_listSeverListInfo[i].m_nRole == 1)
			{
				MainGameManager.GetClass().m_nineLocalUserInfo.m_strServerID = m_listSeverListInfo[i].m_strSeverID;

				return m_listSeverListInfo[i];
			}
		}

		for(int i = 0; i < m_listSeverListInfo.Count; i++)
		{
			if(m_listSeverListInfo[i].m_nBest == 1)
			{
				MainGameManager.GetClass().m_nineLocalUserInfo.m_strServerID = m_listSeverListInfo[i].m_strSeverID;
				
				return m_listSeverListInfo[i];
			}
		}

		// This loop returns on its first pass, so it picks element 0 when the list is not empty.
		for(int i = 0; i < m_listSeverListInfo.Count; i++)
		{
			MainGameManager.GetClass().m_nineLocalUserInfo.m_strServerID = m_listSeverListInfo[i].m_strSeverID;
			
			return m_listSeverListInfo[i];
		}

		return null;
	}

	public int GetSelectServerIndex(ServerListInfo info)
	{
		// Matches by reference, so info must be an object taken from m_listSeverListInfo. A result
		// of 0 cannot be told apart from a miss or a null info.
		for(int i = 0; i < m_listSeverListInfo.Count; i++)
		{
			if(m_listSeverListInfo[i] == info)
			{
				return i;
			}
		}

		return 0;
	}

	public string GetSelectChattingServerAddr()
	{
		// Reads the server id that GetSelectServerInfo writes, so it should run after a server has
		// been selected. It returns null when no chatting entry has that id.
		string strNowServerID = MainGameManager.GetClass().m_nineLocalUserInfo.m_strServerID;
		
		for(int i = 0; i < m_listChattingSeverListInfo.Count; i++)
		{
			if(m_listChattingSeverListInfo[i].m_strSeverID.CompareTo(strNowServerID) == 0)
			{
				return m_listChattingSeverListInfo[i].m_strAddr;
			}
		}
		
		return null;
	}

	public int GetSelectChattingServerPort()
	{
		// Same lookup as the address method. It returns 0 when no chatting entry matches the
		// current server id.
		string strNowServerID = MainGameManager.GetClass().m_nineLocalUserInfo.m_strServerID;
		
		for(int i = 0; i < m_listChattingSeverListInfo.Count; i++)
		{
			if(m_listChattingSeverListInfo[i].m_strSeverID.CompareTo(strNowServerID) == 0)
			{
				return m_listChattingSeverListInfo[i].m_nPort;
			}
		}
		
		return 0;
	}

	public static NativePlatformManager GetClass()
	{
		// Looks up an existing scene instance first, and creates a persistent GameObject with this
		// component only if none is found.
		if( s_instance == null ) 
		{
			s_instance = UnityEngine.Object.FindObjectOfType(typeof(NativePlatformManager)) as NativePlatformManager;
		}
		
		if ( s_instance == null ) 
		{
			GameObject obj = new GameObject("NativePlatformManager");
			s_instance = obj.AddComponent(typeof(NativePlatformManager)) as NativePlatformManager;
			UnityEngine.Object.DontDestroyOnLoad(obj);
		}
		return s_instance;
	}

	void OnDestroy()
	{
		// Clearing the static reference makes the next GetClass search the scene or create a new
		// instance.
		s_instance = null;
	}

	// Use this for initialization
	void Awake () 
	{
		// Each Awake overwrites s_instance, so the most recently awakened instance becomes the one
		// GetClass returns.
		s_instance = this;

		DontDestroyOnLoad(this);
	}

	public void SetPlatformUserName(string strUserName)
	{
		m_strPlatformUserName = strUserName;
	}

	public void SetPlatformUserKey(string strKey)
	{
		m_strPlatformPrivateKey = strKey;
	}

	public void RunCheckSeverHealth(string strBuffer)
	{
		TitleSceneUIManager.GetClass().SetLoginStep(E_LOGIN_STEP.CHECK_SEVER_HEALTH);
	}

	public void GoTitleForLogoutAndUnregisterAccount(string strBuffer)
	{
		MainGameManager.GetClass().OnLogout(true, true);
	}

	public void SetPushState(string strActive)
	{
		bool bActive = false;
		
		// The comparison is exact and case-sensitive: only "true" turns push on, and any other
		// text turns it off. A null argument throws.
		if(strActive.CompareTo("true") == 0)
		{
			bActive = true;
		}

		GameOptionController.GetClass().PushStateChange(bActive);
	}

	public void RunGameExit(string strBuffer)
	{
		MainGameManager.GetClass().RunGameExit();
	}

	public int CheckLogin()
	{	
		// On Android the plugin's value is stored and returned, or the previous value if m_plugins
		// is null. On iPhone the result is reset to 0. On other platforms the last stored value is
		// returned unchanged.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				m_nCheckResult = m_plugins.Call<int>("CheckLogin");
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			m_nCheckResult = 0;
			return m_nCheckResult;
		}

		return m_nCheckResult;
	}

	public void RunLogin()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				m_plugins.Call("RunLogin");
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{

		}
	}

	public void RunAccountLinking()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				m_plugins.Call("RunAccountLinking");
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
		}
	}

	public bool CheckAccountLinking()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				// The result is false only on Android with a loaded plugin that returns 0. Every
				// other case, including a missing plugin, returns true.
				int nCheck = m_plugins.Call<int>("CheckAccountLinking");

				if(nCheck == 0)
				{
					return false;
				}
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		
		}

		return true;
	}

	public void SendPlayerInfo(string playerId, string name, string level, string exp, string cash, string severID)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				// All values are passed as strings in this exact order and must match the Java
				// method's signature.
				m_plugins.Call("SendPlayerInfo", playerId, name, level, exp, cash, severID);
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	public void ShowHomepage()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				m_plugins.Call("ShowHomepage");
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}
	public void ShowEvent()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				// The Java method name is passed exactly as written and must match the plugin's
				// method name.
				m_plugins.Call("ShowEvenet");
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	public void ShowHelp()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				m_plugins.Call("ShowHelp");
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	public void ShowExitPopup()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// Android exits through KeyListener rather than the plugin, so this works even when
			// m_plugins is null.
			KeyListener.GetClass().QuitGame();
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	public void SetLoaclPush(string strName, string strTitle, string strMsg, int nDelayTimeForSec, int nId)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				// nId is the key CancelLocalPush uses later to remove this notification.
				m_plugins.Call("SetLocalPush", strName, strTitle, strMsg, nDelayTimeForSec, nId);
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	public void CancelLocalPush(int nId)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				m_plugins.Call("CancelLocalPush", nId);
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	public void ChangePushStatus()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				m_plugins.Call("TogglePushStatus");
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	public bool GetPushStatus()
	{
		// Returns a constant false, independent of bPushEnable.
		return false;
	}

	public void RunInappCharge(string strProductId)
	{
		// Takes the same path as RequestPurchase, including its numeric parse of the product id.
		RequestPurchase(strProductId);
	}

	public void RunScreenBrightness(int nBrightness)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			float fBrightness = nBrightness;
			// Scales a 0–100 value to a fraction; for example, 75 becomes 0.75.
			fBrightness = fBrightness * 0.01f;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	public void OnRunInappCharge(string szSucProductSeq)
	{
		// A non-empty sequence means a purchase completed. In that case the UI is refreshed, the
		// purchase is reported, and the user is marked as having bought from the shop. An empty
		// sequence only refreshes an open package shop.
		if(!string.IsNullOrEmpty(szSucProductSeq))
		{
			Singleton<NineEventManager>.Instance.RequestEventList(null);

			NineMarketInfo marketInfo = Singleton<MarketManager>.Instance.GetMarketINfoByIAP(szSucProductSeq);
			if(marketInfo != null)
			{
				AlarmPopup popup = SystemCommonPopupManager.Instance.GetPopup<AlarmPopup>();
				popup.Show(string.Format("{0}{1}", marketInfo.Title, GameDataManager.GetClass().GetText(30000683)));
				
				DTShopCashItemInfo cashInfo = GameDataManager.GetClass().GetDTShopCashItemInfo(marketInfo.TID);
				if(cashInfo != null)
				{
					// Reports the item's price_IOS value with the title to KochavaConfiguration,
					// and only when a cash item entry exists for the TID.
					KochavaConfiguration.Instance.PhaseShopItem(cashInfo.price_IOS, marketInfo.Title);
				}
				
				if(MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY && LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.PACKAGE_SHOP)
				{
					PackageShopUI shopUI = LobbySceneUIManager.GetClass().FindLobbySubUIObject<PackageShopUI>();
					shopUI.RefreshMargetGoodsList();
				}

				// Requested a second time with a callback. Once the event list returns, an open
				// shop or event tab is refreshed and mail is shown, but only while the lobby is
				// the current scene.
				Singleton<NineEventManager>.Instance.RequestEventList(()=>{
					if(MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
					{
						if(LobbySceneUIManager.GetClass() == null)
							return;

						if(LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.SHOP)
						{
							LobbySceneUIManager.GetClass().FindLobbySubUIObject<ShopUI>().UpdateUI();
						}
						else if(LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.EVENT)
						{
							LobbySceneUIManager.GetClass().FindLobbySubUIObject<EventUI>().UpdateUI();
						}
						
						MainGameManager.GetClass().ShowNewMail(true);
					}
				});

				// Sets the user flag to true on the first purchase, and leaves it as it is after
				// that.
				if(!MainGameManager.GetClass().NetUserInfoMine.User.buy_shop_item)
				{
					MainGameManager.GetClass().NetUserInfoMine.User.buy_shop_item = true;
				}
			}
		}
		else
		{
			if(LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.PACKAGE_SHOP)
			{
				PackageShopUI shopUI = LobbySceneUIManager.GetClass().FindLobbySubUIObject<PackageShopUI>();
				if(shopUI != null)
				{
					shopUI.UpdateUI();
				}
			}
		}

		if(MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
		{
			// This runs whether or not szSucProductSeq was empty. The banner is updated only after
			// a fresh market goods list arrives, and then any real-time wait popup is hidden.
			GameObject objBannerUI = LobbySceneUIManager.GetClass().transform.FindChild("UI Root/Camera/BannerUI").gameObject;
			
			if(objBannerUI != null && objBannerUI.activeSelf)
			{
				Singleton<MarketManager>.Instance.RequestMarketGoodsList(()=>{
					
					objBannerUI.GetComponent<BannerUI>().UpdateBannerInfo();
					
					//------------------------------------------------
					if(SystemCommonPopupManager.Instance.HasCacheObject<WaitSeverRealTimeResponse>())
					{
						SystemCommonPopupManager.Instance.GetPopup<WaitSeverRealTimeResponse>().Hide();
					}
				});
			}
		}
	}

	//-----------------------------------------------------------------

	public void ShowGoogleAchievement()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				m_plugins.Call("ShowGoogleAchievement");
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	public void UnlockGoogleAchievement(string strAchievementId)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
				m_plugins.Call("UnlockGoogleAchievement", strAchievementId);
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	public string GetCDNAddress()
	{

		// Every platform currently gets the gateway's base URL unchanged.
		string url = GatewayManager.GetClass().GetBaseUrl();

		if(Application.isEditor)
		{
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		//-----------------------------------------------------------------

		return url;
	}

	public void RequestServerList()
	{
		// Entries are nulled and the list is cleared before the wait popup is shown.
		for(int i = 0; i < m_listSeverListInfo.Count; i++)
		{
			m_listSeverListInfo[i] = null;
		}
		m_listSeverListInfo.Clear();

		WaitServerResponsePopup popup = SystemCommonPopupManager.Instance.GetPopup<WaitServerResponsePopup>();
		if(popup != null)
		{
			popup.Show();
		}

		// The empty string passed on makes OnSetServerListInfo hide the popup and
		// MakeSeverListInfo start the JSON download.
		OnSetServerListInfo(string.Empty);
	}

	public void OnRunConnectGameSever(string strBuffer)
	{
		if(TitleSceneUIManager.GetClass() != null)
		{
			TitleSceneUIManager.GetClass().SetLoginStep(E_LOGIN_STEP.CONNECT_GAMESEVER);
		}
	}

	public void OnRunExitPopupForHealthCheckSever(string strMsg)
	{
		OKPopup okPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();

		string msg = strMsg;
		if(okPopup != null)
		{
			// The only button exits the game. If no OKPopup is available, nothing is shown and the
			// game keeps running.
			okPopup.Show ((bool b)=>{

				MainGameManager.GetClass().RunGameExit();

			}, GameDataManager.GetClass().GetStaticText(30000921), msg ,string.Empty);
		}
	}

	public void OnSendWithdrawMembershipForGameSever()
	{
		Singleton<IFunNetworkManager>.Instance.RequestWithdrawMemberShip();
	}

	public void OnSetServerListInfo(string strServerList)
	{
		WaitServerResponsePopup popup = SystemCommonPopupManager.Instance.GetPopup<WaitServerResponsePopup>();
		if(popup != null)
		{
			popup.Hide();
		}

		// A non-empty buffer is handled by MakeSeverListInfo, which decides whether a download is
		// needed.
		MakeSeverListInfo(strServerList);
	}

	public string ResolveIPv4Address(string ipv4)
	{
		// Returns the address as given.
		return ipv4;
	}

	public bool CheckStoreReview()
	{
		return false;
	}

	public void SendLog(string log)
	{
		// Logs go to the plugin only on Android devices. In the editor and on iPhone nothing is
		// sent.
		if(Application.isEditor)
		{
			
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			if(m_plugins != null)
			{
			m_plugins.Call("SendLog", log);
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
		}
	}
}
