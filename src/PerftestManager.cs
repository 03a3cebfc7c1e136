using UnityEngine;

/// <summary>
/// Performance test marks: after SetId names the signed-in user, B(step) writes a mark with the
/// time since start to the log, so a run's steps can be timed.
/// </summary>
public static class PerftestManager
{
	static string s_strId = string.Empty;

	public static void SetId(string strId)
	{
		s_strId = strId;
	}

	public static void B(int nStep)
	{
		Debug.Log(string.Format("[Perftest] id:{0} step:{1} time:{2:F3}", s_strId, nStep, Time.realtimeSinceStartup));
	}
}
