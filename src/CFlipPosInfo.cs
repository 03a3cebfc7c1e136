using UnityEngine;

public class CFlipPosInfo : MonoBehaviour
{
	/// <summary>
	/// Layer offset used by items moving left; the next field serves moving right.
	/// </summary>
	public int m_nZoderForLeft=0; // 相对轨道偏移
	public int m_nZoderForRight=0; // 相对轨道偏移
	public float m_fAlpha; // 透明度
	public Vector3 m_localScale=Vector3.zero; // 尺寸
	
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{

	}
}
