// Stand-in for the Funapi client plugin's log: it goes to the engine's log.
namespace Fun
{
	public static class FunDebug
	{
		public static void Log(string message, params object[] args)
		{
			UnityEngine.Debug.Log(Format(message, args));
		}

		public static void LogWarning(string message, params object[] args)
		{
			UnityEngine.Debug.LogWarning(Format(message, args));
		}

		public static void LogError(string message, params object[] args)
		{
			UnityEngine.Debug.LogError(Format(message, args));
		}

		/// <summary>Logs an error when the condition does not hold; the caller goes on either way.</summary>
		public static void Assert(bool condition)
		{
			if (!condition)
				UnityEngine.Debug.LogError("Assertion failed.");
		}

		static string Format(string message, object[] args)
		{
			return args != null && args.Length > 0 ? string.Format(message, args) : message;
		}
	}
}
