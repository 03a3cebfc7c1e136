/*
 * Plays the MotionStateInfo motions found on this object and its children in random order. At
 * start it gives each motion the shared CAniMotionCtrl, preloads its effects and starts one. Each
 * frame it lets the current motion run, and it switches to a different random motion once the
 * controller's play rate reaches a randomly drawn count.
 */
using UnityEngine;

public class AnimationRandomPlay : MonoBehaviour
{
	public CAniMotionCtrl  m_aniMotionCtrl;
	public MotionStateInfo[] m_motionStateInfos;

	int                    m_nNowPlayIndex;
	/// <summary>
	/// The play-rate threshold for the current motion. It is redrawn on every switch as 2, 3 or 4,
	/// because the integer Random.Range excludes its upper bound.
	/// </summary>
	int                    m_nPlayCountMax;

	// Use this for initialization
	void Start()
	{
		InitAniData();
	}

	// Update is called once per frame
	void Update()
	{
		ProcAni();
	}

	void InitAniData()
	{
		m_nNowPlayIndex = -1;

		m_aniMotionCtrl = gameObject.GetComponent<CAniMotionCtrl>();
		m_motionStateInfos = gameObject.GetComponentsInChildren<MotionStateInfo>();

		for ( int i = 0; i < m_motionStateInfos.Length; i++ )
		{
			MotionStateInfo currMotionState = m_motionStateInfos[i];

			currMotionState.m_aniMotionCtrl = m_aniMotionCtrl;
			currMotionState.PreLoadFx();
		}

		PlayRandomPlay();
	}

	void ProcAni()
	{
		// An index of -1 means nothing was ever started, because there is no controller or no
		// motion, so there is nothing to advance.
		if ( m_nNowPlayIndex != -1 )
		{
			if ( ( m_motionStateInfos[m_nNowPlayIndex].m_bPlayMotion ) &&
				 ( m_aniMotionCtrl.GetNowAniPlayRate() >= m_nPlayCountMax ) )
			{
				PlayRandomPlay();
			}

			m_motionStateInfos[m_nNowPlayIndex].ProcMotionStateInfo();
		}
	}

	void PlayAni( int nIndex )
	{
		if ( m_nNowPlayIndex != -1 )
		{
			m_motionStateInfos[m_nNowPlayIndex].StopMotionState();
		}

		m_nNowPlayIndex = nIndex;

		m_motionStateInfos[nIndex].StartPlayMotion();
	}

	void PlayRandomPlay()
	{
		if ( m_aniMotionCtrl == null )
		{
			return;
		}

		if ( m_motionStateInfos.Length == 0 )
		{
			return;
		}

		while ( true )
		{
			int nIndex = UnityEngine.Random.Range( 0 , m_motionStateInfos.Length );

			// Draws again while the pick equals the current motion, so two motions in a row always
			// differ. With a single motion the same index is accepted; without that check the loop
			// would never end.
			if ( ( nIndex == m_nNowPlayIndex ) &&
				 ( m_motionStateInfos.Length != 1 ) )
			{
				continue;
			}
			else
			{
				PlayAni( nIndex );
				break;
			}
		}

		m_nPlayCountMax = UnityEngine.Random.Range( 2 , 5 );
	}
}
