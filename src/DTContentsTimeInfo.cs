/*
 * Holds paired hour windows and checks the current local hour against them. Window i opens at
 * _openTimes[i], inclusive, and closes at _closeTimes[i], exclusive.
 */
using UnityEngine;

[System.Serializable]
public class DTContentsTimeInfo
{
	public int _nTid;
	public int[] _openTimes;
	public int[] _closeTimes;
    public int nTid
	{
		get
		{
			return Base64.SecureInt(_nTid);
		}
	}
	public int GetopenTimes(int index)
	{
		return Base64.SecureInt(_openTimes[index]);
	}
	public int GetcloseTimes(int index)
	{
		return Base64.SecureInt(_closeTimes[index]);
	}
	public bool InContentTime()
	{
		// Only the hour is compared, so for a window of 9 to 12 an hour of 11 is inside and 12 is
		// outside. The loop stops at the end of the shorter array. It compares the raw array
		// values, without Base64.SecureInt.
		int h =  System.DateTime.Now.Hour;  
		for (int i = 0; i < _openTimes.Length && i < _closeTimes.Length; i++)
		{
			if ( h >= _openTimes[i] && h <_closeTimes[i])
				return true;
		}

		return false;
	}
	public int GetFinishHour()
	{
		int h =  System.DateTime.Now.Hour;
		for (int i = 0; i < _openTimes.Length && i < _closeTimes.Length; i++)
		{
			if ( h >= _openTimes[i] && h <_closeTimes[i])
			{
				return _closeTimes[i];
			}
		}

		// A result of -1 means the current hour lies in no window. If windows overlap, the first
		// match wins in both hour methods.
		return -1;
	}
	public int GetStartHour()
	{
		int h =  System.DateTime.Now.Hour;
		for (int i = 0; i < _openTimes.Length && i < _closeTimes.Length; i++)
		{
			if ( h >= _openTimes[i] && h <_closeTimes[i])
			{
				return _openTimes[i];
			}
		}
		return -1;
	}
}
