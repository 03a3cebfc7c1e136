// Stand-in for the Funapi client plugin's log: it goes to the engine's log.
namespace Fun
{
	public static class FunDebug
	{
		public static void Log(string message, params object[] args)
		{
			UnityEngine.Debug.Log(args.Length > 0 ? string.Format(message, args) : message);
		}
	}
}
