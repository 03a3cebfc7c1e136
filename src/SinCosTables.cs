using UnityEngine;

/// <summary>
/// Sine and cosine of a direction in degrees, read from tables made once at a tenth of a degree.
/// </summary>
public class SinCosTables
{
	static SinCosTables s_Instance = null;

	// Entries per degree; 3600 entries cover a full turn.
	const int STEPS_PER_DEGREE = 10;
	const int TABLE_SIZE = 360 * STEPS_PER_DEGREE;

	float[] m_sinTable = new float[TABLE_SIZE];
	float[] m_cosTable = new float[TABLE_SIZE];

	SinCosTables()
	{
		for (int i = 0; i < TABLE_SIZE; i++)
		{
			float fRadian = (i / (float)STEPS_PER_DEGREE) * Mathf.Deg2Rad;
			m_sinTable[i] = Mathf.Sin(fRadian);
			m_cosTable[i] = Mathf.Cos(fRadian);
		}
	}

	public static SinCosTables GetClass()
	{
		if (s_Instance == null)
			s_Instance = new SinCosTables();

		return s_Instance;
	}

	public float GetSin(float fDegree)
	{
		return m_sinTable[GetIndex(fDegree)];
	}

	public float GetCos(float fDegree)
	{
		return m_cosTable[GetIndex(fDegree)];
	}

	/// <summary>
	/// Any angle, negative or past a turn, is brought into 0..360 and rounded to the nearest step.
	/// </summary>
	static int GetIndex(float fDegree)
	{
		int nIndex = Mathf.RoundToInt(fDegree * STEPS_PER_DEGREE) % TABLE_SIZE;
		if (nIndex < 0)
			nIndex += TABLE_SIZE;

		return nIndex;
	}
}
