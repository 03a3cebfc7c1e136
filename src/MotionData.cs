using UnityEngine;

/// <summary>
/// One step of a motion state: the clip and how it plays, its attack points, its movement, its
/// effects (plain and per element) and its sounds.
/// </summary>
[System.Serializable]
public class MotionData
{
	public string		m_aniName = string.Empty;		// 애니메이션 이름
	public float		m_aniSpeed = 1.0f;				// 재생 속도
	public WrapMode		m_wrap = WrapMode.Default;
	public bool			m_bCrossFade = true;
	public float		m_fBasePlayTime = 0.0f;			// 클립 길이 (InitData에서 채움)
	public bool			m_bActiveAngleChange = false;	// 재생 중 방향 전환 허용

	public AttackInfo[]	m_attackDatas = new AttackInfo[0];

	public MoveInfo		m_moveData = new MoveInfo();
	public MoveInfo[]	m_moveDatas = new MoveInfo[0];
	public MoveInfo		m_moveDataForBackIdle = new MoveInfo();

	public bool			m_bActiveFx = true;
	public bool			m_bCheckFxAttribute = false;	// 속성별 이펙트 사용
	public the_nine_define.E_ATTRIBUTE_TYPE m_fxAttributeType;
	public EffectData[]	m_effectData = new EffectData[0];
	public EffectData[]	m_effectDataFire = new EffectData[0];
	public EffectData[]	m_effectDataWater = new EffectData[0];
	public EffectData[]	m_effectDataThunder = new EffectData[0];
	public GameObject	m_stayEffect = null;			// 유지 이펙트

	public int[]		m_nFxSoundIndexForStarts = new int[0];
	public float[]		m_fFxSoundIndexForStartdelays = new float[0];	// 시작 사운드 지연 (normalized time)
	public bool[]		m_bFxSoundIndexForStartdelays = new bool[0];	// 지연 사운드 재생 여부
	public bool			m_bFxSoundRandomPlayForStarts = false;
	public int			m_nFxSoundIndexForStay = -1;	// 유지 사운드
}
