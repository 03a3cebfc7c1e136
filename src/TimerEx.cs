using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One delayed call: after m_fDelayTime it calls m_OnCallBack, or m_OnCallBackForArray with
/// m_objectsForCallBack, and repeats every m_fDelayTime until m_nMaxCallCount calls are made.
/// </summary>
public class TimerExInfo
{
	public float m_fDelayTime = 0.0f;
	public int m_nMaxCallCount = 1;

	public DeleFuncVoid m_OnCallBack = null;
	public System.Action<object[]> m_OnCallBackForArray = null;
	public object[] m_objectsForCallBack = null;
}

/// <summary>
/// Runs TimerExInfo calls from its Update. Created on first use and kept across scenes.
/// </summary>
public class TimerEx : MonoBehaviour
{
	/// <summary>
	/// A running timer: the time since its last call and how many calls were made.
	/// </summary>
	class RunInfo
	{
		public TimerExInfo m_info;
		public float m_fNowTime;
		public int m_nCallCount;
		// Unscaled time, so a slowed Time.timeScale does not stretch the delay.
		public bool m_bRealTime;
		public bool m_bEnd;
	}

	static TimerEx s_Instance = null;

	List<RunInfo> m_listRunInfo = new List<RunInfo>();
	// Timers added during a frame start counting on the next one.
	List<RunInfo> m_listAddInfo = new List<RunInfo>();

	public static TimerEx GetClass()
	{
		if (s_Instance == null)
		{
			s_Instance = FindObjectOfType(typeof(TimerEx)) as TimerEx;
		}

		if (s_Instance == null)
		{
			GameObject go = new GameObject("TimerEx");
			s_Instance = go.AddComponent(typeof(TimerEx)) as TimerEx;
			DontDestroyOnLoad(go);
		}

		return s_Instance;
	}

	void OnDestroy()
	{
		if (s_Instance == this)
			s_Instance = null;
	}

	/// <summary>
	/// Calls func nMaxCallCount times, fDelayTime apart. bRealTime counts unscaled time.
	/// </summary>
	public void AddTimerExInfo(float fDelayTime, int nMaxCallCount, DeleFuncVoid func, bool bRealTime = false)
	{
		TimerExInfo info = new TimerExInfo();
		info.m_fDelayTime = fDelayTime;
		info.m_nMaxCallCount = nMaxCallCount;
		info.m_OnCallBack = func;

		AddTimerExInfo(info, bRealTime);
	}

	public void AddTimerExInfo(TimerExInfo info, bool bRealTime = false)
	{
		if (info == null)
			return;

		RunInfo run = new RunInfo();
		run.m_info = info;
		run.m_bRealTime = bRealTime;

		m_listAddInfo.Add(run);
	}

	void Update()
	{
		if (m_listAddInfo.Count > 0)
		{
			m_listRunInfo.AddRange(m_listAddInfo);
			m_listAddInfo.Clear();
		}

		for (int i = 0; i < m_listRunInfo.Count; i++)
		{
			RunInfo run = m_listRunInfo[i];
			TimerExInfo info = run.m_info;

			// A callback whose object was destroyed is dropped without being called.
			if (IsTargetDestroyed(info.m_OnCallBack) || IsTargetDestroyed(info.m_OnCallBackForArray))
			{
				run.m_bEnd = true;
				continue;
			}

			run.m_fNowTime += run.m_bRealTime ? Time.unscaledDeltaTime : Time.deltaTime;

			if (run.m_fNowTime < info.m_fDelayTime)
				continue;

			run.m_fNowTime -= info.m_fDelayTime;
			run.m_nCallCount++;
			// A count of 0 or less repeats until the object goes.
			run.m_bEnd = info.m_nMaxCallCount > 0 && run.m_nCallCount >= info.m_nMaxCallCount;

			if (info.m_OnCallBack != null)
				info.m_OnCallBack();

			if (info.m_OnCallBackForArray != null)
				info.m_OnCallBackForArray(info.m_objectsForCallBack);
		}

		m_listRunInfo.RemoveAll(run => run.m_bEnd);
	}

	static bool IsTargetDestroyed(System.Delegate func)
	{
		if (func == null)
			return false;

		UnityEngine.Object target = func.Target as UnityEngine.Object;
		return (object)target != null && target == null;
	}
}
