using UnityEngine;

/// <summary>
/// A camera effect of a motion state. It starts when the state's total play rate reaches
/// m_fStartNormal and ends at m_fEndNormal; targeting and darkening ramp up until m_fMiddleNormal.
/// The two flags record start and end for the current play.
/// </summary>
[System.Serializable]
public class MotionCamInfo
{
	public E_MOTION_CAM_TYPE	m_camType = E_MOTION_CAM_TYPE.BASE;

	public float		m_fStartNormal = 0.0f;
	public float		m_fMiddleNormal = 0.5f;
	public float		m_fEndNormal = 1.0f;

	// BASE : 거리, 각도 추가값
	public float		m_fCamAddValueLenght = 0.0f;
	public float		m_fCamAddAngleH = 0.0f;
	public float		m_fCamAddAngleV = 0.0f;

	// SHAKE
	public float		m_fShakePower = 0.0f;

	// BLACK
	public float		m_fMaxBlackAlpha = 1.0f;

	// TARGET : 가장 가까운 대상
	public GameObject[]	m_objTargets = new GameObject[0];

	// TIME_SCALE
	public float		m_fTimeScale = 1.0f;

	// SHADER_VALUE
	public string		m_strShaderValueName = string.Empty;
	public float		m_fStartShaderValue = 0.0f;
	public float		m_fEndShaderValue = 0.0f;

	// MOTION_BLUR
	public float		m_fMotionBlurAmount = 0.0f;

	public bool			m_bCamDirectionStart = false;
	public bool			m_bCamDirectionEnd = false;
}
