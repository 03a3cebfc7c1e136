using UnityEngine;

/// <summary>
/// Battle and viewer camera: orbits TargetObject at a distance and two angles that ease toward
/// the "next" values, shakes, and keeps the screen effects (black fade, motion blur) that motions
/// and area events ask for.
/// </summary>
public class MoveCamera : MonoBehaviour
{
	// 바라보는 대상
	public GameObject TargetObject;

	// 목표 거리, 각도 (현재 값이 따라간다)
	public float nextDistance = 6.0f;
	public float nextCamAngleH = 0.0f;
	public float nextCamAngleV = 30.0f;

	// 기본 거리, 각도 (ResetCamInfo로 돌아가는 값)
	public float baseNextDistance = 6.0f;
	public float baseNextCamAngleH = 0.0f;
	public float baseNextCamAngleV = 30.0f;

	// 오빗 중심 오프셋
	public float fOffsetX = 0.0f;
	public float fOffsetY = 0.0f;
	public float fOffsetZ = 0.0f;

	// Follows the target (without the offset); the offset is measured from it.
	public Transform m_transformForOffset;

	public float moveSpeed = 5.0f;
	public float rotationSpeed = 5.0f;

	// Ignores the time scale (events slow the game down but not the camera).
	public bool m_bRealTime = false;

	// 레이드: the horizontal angle keeps behind the target while m_bSetTargetAngleForRaidMode is on.
	public bool m_bRaidMode = false;
	public bool m_bSetTargetAngleForRaidMode = false;

	// Target mode: the orbit centre moves from where it was to TargetObject by m_fTargetModeStep.
	public bool m_bTargetStandardMode = false;
	public float m_fTargetModeStep = 0.0f;

	public CoolMotionBlur m_coolMotionBlur;

	// 화면 효과 상태
	public bool m_bImpactBlack = false;
	public float m_fBlackAlpha = 0.0f;
	public bool m_bMotionBlur = false;
	public float m_fMotionBlurAmount = 0.0f;

	float m_fDistance;
	float m_fAngleH;
	float m_fAngleV;

	// -1 shakes until EndShakeCam.
	float m_fShakeTime = 0.0f;
	float m_fShakePower = 0.0f;
	bool m_bShake = false;

	Vector3 m_posTargetModeStart;
	bool m_bTargetModeStarted = false;

	Camera m_camera;
	float m_fBaseFov = 60.0f;

	void Awake()
	{
		m_camera = GetComponent<Camera>();
		if (m_camera != null)
		{
			m_fBaseFov = m_camera.fieldOfView;
		}

		if (m_transformForOffset == null)
		{
			m_transformForOffset = new GameObject("CamOffsetPivot").transform;
		}

		m_fDistance = nextDistance;
		m_fAngleH = nextCamAngleH;
		m_fAngleV = nextCamAngleV;

		if (m_coolMotionBlur == null)
		{
			m_coolMotionBlur = GetComponent<CoolMotionBlur>();
		}
	}

	void OnDestroy()
	{
		if (m_transformForOffset != null)
		{
			Destroy(m_transformForOffset.gameObject);
		}
	}

	void LateUpdate()
	{
		if (TargetObject == null)
		{
			return;
		}

		float dt = m_bRealTime ? Time.unscaledDeltaTime : Time.deltaTime;

		Transform target = TargetObject.transform;

		if (m_bRaidMode && m_bSetTargetAngleForRaidMode)
		{
			nextCamAngleH = target.eulerAngles.y + baseNextCamAngleH;
		}

		m_fDistance = Mathf.Lerp(m_fDistance, nextDistance, moveSpeed * dt);
		m_fAngleH = Mathf.LerpAngle(m_fAngleH, nextCamAngleH, rotationSpeed * dt);
		m_fAngleV = Mathf.LerpAngle(m_fAngleV, nextCamAngleV, rotationSpeed * dt);

		m_transformForOffset.position = target.position;

		Vector3 centre = target.position + new Vector3(fOffsetX, fOffsetY, fOffsetZ);

		if (m_bTargetStandardMode)
		{
			if (m_bTargetModeStarted == false)
			{
				m_bTargetModeStarted = true;
				m_posTargetModeStart = centre;
			}

			centre = Vector3.Lerp(m_posTargetModeStart, centre, Mathf.Clamp01(m_fTargetModeStep));
		}
		else
		{
			m_bTargetModeStarted = false;
		}

		Quaternion rot = Quaternion.Euler(m_fAngleV, m_fAngleH, 0.0f);
		Vector3 pos = centre + rot * new Vector3(0.0f, 0.0f, -m_fDistance);

		if (m_bShake)
		{
			pos += new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)) * (m_fShakePower * 0.01f);

			if (m_fShakeTime >= 0.0f)
			{
				m_fShakeTime -= dt;
				if (m_fShakeTime <= 0.0f)
				{
					EndShakeCam();
				}
			}
		}

		transform.position = pos;
		transform.LookAt(centre);
	}

	/// <summary>
	/// Shakes for fTime seconds (-1: until EndShakeCam); fPower 10 moves about 0.1 units.
	/// </summary>
	public void RunShakeCam(float fTime, float fPower)
	{
		m_bShake = true;
		m_fShakeTime = (fTime < 0.0f) ? -1.0f : fTime;
		m_fShakePower = fPower;
	}

	public void EndShakeCam()
	{
		m_bShake = false;
		m_fShakeTime = 0.0f;
		m_fShakePower = 0.0f;
	}

	public void SetFov(float fFov)
	{
		if (m_camera == null)
		{
			m_camera = GetComponent<Camera>();
		}

		if (m_camera != null)
		{
			m_camera.fieldOfView = fFov;
		}
	}

	/// <summary>
	/// Back to the base framing: base distance and angles, no offset, no target mode, no shake,
	/// the starting field of view and no screen effects.
	/// </summary>
	public void ResetCamInfo()
	{
		nextDistance = baseNextDistance;
		nextCamAngleH = baseNextCamAngleH;
		nextCamAngleV = baseNextCamAngleV;

		fOffsetX = 0.0f;
		fOffsetY = 0.0f;
		fOffsetZ = 0.0f;

		m_bTargetStandardMode = false;
		m_fTargetModeStep = 0.0f;

		EndShakeCam();
		SetFov(m_fBaseFov);

		PlayTargetImpactBlack(false);
		ActiveMotionBlur(false, 0.0f);
	}

	/// <summary>
	/// The black screen behind a finishing blow: on starts it fully clear, off clears it.
	/// </summary>
	public void PlayTargetImpactBlack(bool bPlay)
	{
		m_bImpactBlack = bPlay;
		m_fBlackAlpha = 0.0f;
	}

	/// <summary>
	/// Darkness at fStep (0 to 1) of its ramp up to fMaxAlpha.
	/// </summary>
	public void SetColorBlackStep(float fStep, float fMaxAlpha)
	{
		m_fBlackAlpha = Mathf.Clamp01(fStep) * fMaxAlpha;
	}

	public void ActiveMotionBlur(bool bActive, float fAmount)
	{
		m_bMotionBlur = bActive;
		m_fMotionBlurAmount = bActive ? fAmount : 0.0f;

		if (m_coolMotionBlur != null)
		{
			m_coolMotionBlur.enabled = bActive;
		}
	}
}
