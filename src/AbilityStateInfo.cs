/*
 * Tracks how far a timed ability effect has run: updateEx, called each frame, adds frame time and
 * sets m_fStep to elapsed over life time, raising m_bDestory once time runs out.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

[System.Serializable]
public class AbilityStateInfo
{
	public E_ABILITY_TYPE	m_abilitType;		//어빌리티 타입
	public float			m_fLifeTime;		//유지시간
	public float			m_fNowTime;			//현재시간
	public float			m_fStep;			//현재스텝
	public float			m_fTickTime;		//틱타임
	public float			m_fApplyValue;		//어플라이드값
    public int              m_nBufferApplyValue;//어플라이드값
    public long             m_lBufferApplyValue;//어플라이드값
    public float            m_fBufferApplyValue;//어플라이드값

    public bool             m_bDestory = false;

	public void updateEx()
	{
        if( m_bDestory )
        {
            return;
        }

		// A life time of -1 marks an effect with no end, so its time and step never advance.
		if( m_fLifeTime == -1f )
		{
			return;
		}

		m_fNowTime+= Time.deltaTime;
		m_fStep = m_fNowTime/m_fLifeTime;
		if( m_fNowTime >= m_fLifeTime )
		{
			m_fStep = 1.0f;
			m_bDestory = true;
		}
	}

	
};
