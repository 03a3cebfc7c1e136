// Stand-in for the Toast Gamebase SDK (sign-in, launching, billing, push). Nothing is reached over
// the network: sign-in signs in a guest whose user id stays the same for the whole run, launching
// answers that the game is playable, push settings are kept as registered, and a purchase is
// answered "not paid". Callbacks are called before the request returns.
using System;
using System.Collections.Generic;
using Toast.Gamebase.GamebaseResponse.Auth;
using Toast.Gamebase.GamebaseResponse.Launching;
using Toast.Gamebase.GamebaseResponse.Purchase;

namespace Toast.Gamebase
{
	public class GamebaseError
	{
		public int code;
		public string message;

		public GamebaseError(int code, string message)
		{
			this.code = code;
			this.message = message;
		}

		public override string ToString()
		{
			return string.Format("{0} ({1})", message, code);
		}
	}

	public static class Gamebase
	{
		/// <summary>The guest this run signs in as.</summary>
		static readonly string s_guestUserId = "guest-" + Guid.NewGuid().ToString("N").Substring(0, 16);
		static string s_lastLoggedInProvider = string.Empty;
		static string s_accessToken = string.Empty;

		public static string GetSDKVersion() { return "0.0.0-standin"; }
		/// <summary>The signed-in user's id; empty when no one is signed in.</summary>
		public static string GetUserID() { return s_accessToken.Length > 0 ? s_guestUserId : string.Empty; }
		public static string GetAccessToken() { return s_accessToken; }
		public static string GetLastLoggedInProvider() { return s_lastLoggedInProvider; }

		/// <summary>The device's language, from the engine's system language.</summary>
		public static string GetLanguageCode()
		{
			switch (UnityEngine.Application.systemLanguage)
			{
				case UnityEngine.SystemLanguage.Korean: return "ko";
				case UnityEngine.SystemLanguage.Japanese: return "ja";
				case UnityEngine.SystemLanguage.Chinese: return "zh";
				case UnityEngine.SystemLanguage.Thai: return "th";
				default: return "en";
			}
		}

		// A device with no SIM card: no carrier, and the country is the device's setting.
		public static string GetCarrierCode() { return string.Empty; }
		public static string GetCarrierName() { return string.Empty; }
		public static string GetCountryCode() { return GetCountryCodeOfDevice(); }
		public static string GetCountryCodeOfUSIM() { return string.Empty; }
		public static string GetCountryCodeOfDevice() { return "US"; }

		public static bool IsSuccess(GamebaseError error)
		{
			return error == null;
		}

		/// <summary>Launching answers that the game is playable (a 2xx status).</summary>
		public static void Initialize(Action<LaunchingInfo, GamebaseError> callback)
		{
			LaunchingInfo info = new LaunchingInfo();
			info.launching.status.code = 200;
			callback(info, null);
		}

		/// <summary>Signs in the run's guest, whatever the provider.</summary>
		public static void Login(string providerName, Action<AuthToken, GamebaseError> callback)
		{
			s_lastLoggedInProvider = providerName;
			s_accessToken = Guid.NewGuid().ToString("N");
			AuthToken token = new AuthToken();
			token.member.userId = s_guestUserId;
			callback(token, null);
		}

		public static void LoginForLastLoggedInProvider(Action<AuthToken, GamebaseError> callback)
		{
			if (s_lastLoggedInProvider.Length == 0)
			{
				callback(null, new GamebaseError(GamebaseErrorCode.NOT_LOGGED_IN, "not logged in"));
				return;
			}
			Login(s_lastLoggedInProvider, callback);
		}

		public static void Logout(Action<GamebaseError> callback)
		{
			s_lastLoggedInProvider = string.Empty;
			s_accessToken = string.Empty;
			callback(null);
		}

		public static void Withdraw(Action<GamebaseError> callback)
		{
			Logout(callback);
		}

		public static class Util
		{
			/// <summary>A toast message goes to the engine's log.</summary>
			public static void ShowToast(string message, int duration)
			{
				UnityEngine.Debug.Log("Toast: " + message);
			}
		}

		public static class Purchase
		{
			/// <summary>"AS" on iOS, "GG" elsewhere.</summary>
			public static string GetStoreCode()
			{
				return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "AS" : "GG";
			}

			/// <summary>No store is reached, so no item is on sale.</summary>
			public static void RequestItemListPurchasable(Action<List<PurchasableItem>, GamebaseError> callback)
			{
				callback(new List<PurchasableItem>(), null);
			}

			/// <summary>Nothing is paid: every purchase is answered "not paid" (and logged).</summary>
			public static void RequestPurchase(long itemSeq, Action<PurchasableReceipt, GamebaseError> callback)
			{
				UnityEngine.Debug.Log("Gamebase: purchase of item " + itemSeq + " not paid");
				callback(null, new GamebaseError(GamebaseErrorCode.NOT_PAID, "not paid"));
			}

			/// <summary>Nothing is paid, so no purchase waits to be consumed.</summary>
			public static void RequestItemListOfNotConsumed(Action<List<PurchasableReceipt>, GamebaseError> callback)
			{
				callback(new List<PurchasableReceipt>(), null);
			}

			/// <summary>No transaction is left to retry.</summary>
			public static void RequestRetryTransaction(Action<PurchasableRetryTransactionResult, GamebaseError> callback)
			{
				callback(new PurchasableRetryTransactionResult(), null);
			}
		}

		public static class Push
		{
			static readonly GamebaseResponse.Push.PushConfiguration s_config = new GamebaseResponse.Push.PushConfiguration();

			public static void RegisterPush(GamebaseRequest.Push.PushConfiguration config, Action<GamebaseError> callback)
			{
				s_config.pushEnabled = config.pushEnabled;
				s_config.adAgreement = config.adAgreement;
				s_config.adAgreementNight = config.adAgreementNight;
				callback(null);
			}

			/// <summary>The settings last registered; all off before any.</summary>
			public static void QueryPush(Action<GamebaseResponse.Push.PushConfiguration, GamebaseError> callback)
			{
				GamebaseResponse.Push.PushConfiguration config = new GamebaseResponse.Push.PushConfiguration();
				config.pushEnabled = s_config.pushEnabled;
				config.adAgreement = s_config.adAgreement;
				config.adAgreementNight = s_config.adAgreementNight;
				callback(config, null);
			}
		}
	}

	/// <summary>The stand-in's own error codes.</summary>
	static class GamebaseErrorCode
	{
		public const int NOT_LOGGED_IN = 3001;
		public const int NOT_PAID = 4001;
	}
}

namespace Toast.Gamebase.GamebaseRequest.Push
{
	public class PushConfiguration
	{
		public bool pushEnabled;
		public bool adAgreement;
		public bool adAgreementNight;
	}
}

namespace Toast.Gamebase.GamebaseResponse.Push
{
	public class PushConfiguration
	{
		public bool pushEnabled;
		public bool adAgreement;
		public bool adAgreementNight;
	}
}

namespace Toast.Gamebase.GamebaseResponse.Auth
{
	public class AuthToken
	{
		public class Member { public string userId; }

		public Member member = new Member();
	}
}

namespace Toast.Gamebase.GamebaseResponse.Launching
{
	public class LaunchingInfo
	{
		public class Launching
		{
			public class Status
			{
				/// <summary>2xx: playable.</summary>
				public int code;
			}

			public Status status = new Status();
		}

		public Launching launching = new Launching();
	}
}

namespace Toast.Gamebase.GamebaseResponse.Purchase
{
	public class PurchasableItem
	{
	}

	public class PurchasableReceipt
	{
		public long itemSeq;
		public string paymentSeq;
		public string purchaseToken;
	}

	public class PurchasableRetryTransactionResult
	{
		public List<PurchasableReceipt> failList = new List<PurchasableReceipt>();
	}
}
